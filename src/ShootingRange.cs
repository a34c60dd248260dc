/*
 * Runs a timed shooting-range round that starts from CustomEventSystem.onActivated. A matching tag
 * starts Countdown, which beeps once per second and then calls BeginGame. BeginGame opens the
 * curtain and starts WaitTillEndofGame, which ticks timeRemaining down each second and then calls
 * EndGame to close the curtain and show the score. Meanwhile Update moves points from every Target
 * into score each frame. The gameInProgress flag covers the whole sequence, from countdown to
 * EndGame, so activations during it are ignored.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// Runs the toy shooting range game
/// </summary>
public class ShootingRange : MonoBehaviour, IListenActivatable
{
    public string listeningTag;
    /// <summary>
    /// Time that each round lasts
    /// </summary>
    public int gameLength = 30;
    /// <summary>
    /// The player's score
    /// </summary>
    public float score;
    /// <summary>
    /// Time remaining in round
    /// </summary>
    public int timeRemaining;
    /// <summary>
    /// Set at the start of Countdown rather than in BeginGame, so an activation during the
    /// countdown cannot start a second one.
    /// </summary>
    private bool gameInProgress;
    private Target[] targets;
    private Door curtain;
    private TextMeshPro curtainMessage;
    private TextMeshPro scoreDisplay;
    private AudioSource audioSource;

    public AudioClip smallBeep;
    public AudioClip bigBeep;
    // Start is called before the first frame update
    void Start()
    {
        Subscribe();
        targets = transform.Find("Targets").GetComponentsInChildren<Target>();
        curtain = transform.Find("Curtain").GetComponent<Door>();
        curtainMessage = curtain.gameObject.transform.Find("Score Label").GetComponent<TextMeshPro>();
        scoreDisplay = curtain.gameObject.transform.Find("Score Display").GetComponent<TextMeshPro>();
        scoreDisplay.text = "";
        curtainMessage.text = "Shooting Range";
        audioSource = gameObject.GetComponent<AudioSource>();
    }


    // Update is called once per frame
    void Update()
    {
        UpdateScore();
    }
    
    /// <summary>
    /// The handler is on a static event, so removing it here stops the event from calling into a
    /// destroyed range.
    /// </summary>
    private void OnDestroy()
    {
        Unsubscribe();
    }

    private void BeginGame()
    {
        // Update moves target points into score even between rounds, so zeroing here discards
        // anything scored before the curtain opened.
        score = 0;
        curtain.Open();
        timeRemaining = gameLength;
        StartCoroutine(WaitTillEndofGame());
    }

    private void UpdateScore()
    {
        foreach (Target target in targets)
        {
            // Points are read and then reset, so each hit counts once: a target holding 10 adds 10
            // this frame and 0 after that.
            score += target.GetPoints();
            target.ResetPoints();
        }
    }

    /// <summary>
    /// Stops the round, closes the curtain
    /// </summary>
    private void EndGame()
    {
        curtain.Close();
        curtainMessage.text = "Total Score:";
        scoreDisplay.text = "" + score;
        gameInProgress = false;
    }

    /// <summary>
    /// Counts down n seconds, then opens the curtains and begins the round
    /// </summary>
    IEnumerator Countdown(int n)
    {
        gameInProgress = true;
        curtainMessage.text = "Get Ready";
        scoreDisplay.text = "";
        // With n = 3 the display shows 3, 2 and 1, each with a big beep one second apart, and then
        // the round begins.
        while(n > 0)
        {
            scoreDisplay.text = n + "";
            n--;
            playBigBeep();
            yield return new WaitForSeconds(1);
        }
        BeginGame();
        scoreDisplay.text = "";
        curtainMessage.text = "";
        yield return null;
    }
    
    IEnumerator WaitTillEndofGame()
    {
        while (timeRemaining > 0)
        {
            // With gameLength 30 this gives 25 small beeps, then big beeps with 5, 4, 3, 2 and 1
            // seconds left.
            if (timeRemaining < 6) {
                playBigBeep();
            } else {
                playSmallBeep();
            }
            yield return new WaitForSeconds(1);
            timeRemaining--;
        }
        EndGame();
    }
    
    public string GetListeningTag()
    {
        return listeningTag;
    }
    
    public void OnActivated(string tag)
    {
        if (tag == listeningTag && !gameInProgress)
        {
            StartCoroutine(Countdown(3));
        }
    }

    public void playSmallBeep() {
        audioSource.clip = smallBeep;
        audioSource.Play();
    }

    public void playBigBeep() {
        audioSource.clip = bigBeep;
        audioSource.Play();
    }
    
    public void Subscribe()
    {
        CustomEventSystem.onActivated += OnActivated;
    }

    public void Unsubscribe()
    {
        CustomEventSystem.onActivated -= OnActivated;
    }
}
