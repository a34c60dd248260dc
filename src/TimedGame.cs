/*
 * Runs a timed challenge driven by activation events. The start tag spawns a timer text under the
 * player canvas, disables the start button and counts time up each frame. The end tag, or leaving
 * gameArea after the first second, stops the count and flashes the timer before destroying it and
 * re-enabling the button. Leaving the area also plays a sound and broadcasts "Left Area" to other
 * listeners.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TimedGame : MonoBehaviour, IListenActivatable
{
    public GameObject playerUICanvas;
    public GameObject timerUIPrefab;
    public TriggerSensor gameArea;
    public AudioClip areaLeftSound;

    public string startEventTag;
    public string endEventTag;
    public WallButton startButton;

    private GameObject timerObject;
    private TextMeshProUGUI timerTextComponent;
    private float time;
    private bool isTiming;
    private bool gameActive;
    
    void Update()
    {
        if(gameActive)
        {
        time += Time.deltaTime;
        timerTextComponent.text = time.ToString("F2");
        // The time > 1f test means gameArea not being triggered during the first second never ends
        // the game.
        if(!gameArea.triggered && time > 1f)
        {
            EndGame();
            AudioSource.PlayClipAtPoint(areaLeftSound, transform.position);
            CustomEventSystem.BroadcastActivated("Left Area");
        }
        }
    }

    /// <summary>
    /// Because the subscription follows enable and disable, a disabled challenge ignores both tags.
    /// </summary>
    private void OnEnable() { Subscribe(); }
    private void OnDisable() { Unsubscribe(); }

    public void StartGame()
    {
        time = 0;
        if(timerObject != null)
        {
            Destroy(timerObject);
            timerTextComponent = null;
        }
        timerObject = Instantiate(timerUIPrefab, playerUICanvas.transform);
        timerTextComponent = timerObject.GetComponent<TextMeshProUGUI>();
        StartTimer();
        startButton.Disable();
        gameActive = true;
    }

    public void EndGame()
    {
        StopTimer();
        gameActive = false;
        StartCoroutine(FlashTimer(10, 0.2f));
    }

    public void StartTimer()
    {
        isTiming = true;
    }

    public void StopTimer()
    {
        isTiming = false;
    }

    IEnumerator FlashTimer(int flashes, float flashTime)
    {
        // The loop runs flashes times, each pass hidden then shown for flashTime. EndGame's 10
        // and 0.2 give 10 passes, about 4 seconds.
        for(int i = 0; i < flashes; i++)
        {
            timerObject.SetActive(false);
            yield return new WaitForSeconds(flashTime);
            timerObject.SetActive(true);
            yield return new WaitForSeconds(flashTime);

        }        
        Destroy(timerObject);
        startButton.ReEnable();
    }

    public void Subscribe()
    {
        CustomEventSystem.onActivated += OnActivated;
    }

    public string GetListeningTag()
    {
        return "Timed Game";
    }

    public void OnActivated(string tag)
    {
        // The !gameActive check stops a repeated start tag from restarting a game that is already
        // running, and the gameActive check lets only a running game end.
        if(tag == startEventTag && !gameActive)
        {
            StartGame();
        }

        if(tag == endEventTag && gameActive)
        {
            EndGame();
        }
    }

    public void Unsubscribe()
    {
        CustomEventSystem.onActivated -= OnActivated;

    }

}
