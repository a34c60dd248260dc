/*
 * Scores a target from its registered StrikeZones. In a frame where active is set, each hit zone
 * adds an equal share of the scaled maximum and is cleared. The running total is then rounded and
 * capped, and a nonzero total plays a pitched hit sound and spawns a damage number in the
 * outline's colour. A second later the target is active again. Points accumulate until ResetPoints
 * is called, and GetPoints reads them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Target: MonoBehaviour
{
    private float totalPoints;
    public float maxPoints;
    public float scoreMultiplier;
    private bool active;
    private bool toggling;
    public List<StrikeZone> zones;
    private DamageNumberSpawner damageNumberSpawner;
    private Color color;
    private AudioSource hitSound;

    // Start is called before the first frame update
    void Start()
    {
        totalPoints = 0f;
        maxPoints *= scoreMultiplier;
        active = true;
        hitSound = gameObject.GetComponent<AudioSource>();
        damageNumberSpawner = transform.Find("Damage Number Spawner").GetComponent<DamageNumberSpawner>();
        color = transform.Find("Outline").GetComponent<MeshRenderer>().material.color;
        
    }

    // Update is called once per frame
    void Update()
    {
        if(active)
        {
            foreach(StrikeZone zone in zones)
            {
                if(zone.isHit)
                {
                    // Start has already scaled maxPoints by scoreMultiplier. With maxPoints 100,
                    // multiplier 2 and 4 zones, maxPoints becomes 200 and each hit adds 200 / 4 =
                    // 50, capped at 200.
                    totalPoints += maxPoints / zones.Count;
                    zone.isHit = false;
                }
            }
            totalPoints = Mathf.RoundToInt(totalPoints);
            if(totalPoints > maxPoints)
            {
                totalPoints = maxPoints;
            }
            if(totalPoints > 0)
            {   PlaySound(totalPoints / maxPoints * 3);
                damageNumberSpawner.Spawn(totalPoints, color);
            }
            active = false;
        }
        else if(!toggling)
        {
            toggling = true;
            StartCoroutine(ToggleInTime(1f));
        }
    }

    void OnDisable()
    {
        StopAllCoroutines();
        toggling = false;
    }

    public void RegisterZone(StrikeZone zone)
    {
        zones.Add(zone);
    }

    public float GetPoints()
    {
        return totalPoints;
    }

    public void ResetPoints()
    {
        totalPoints = 0;
    }

    public void PlaySound(float pitch)
    {
        hitSound.pitch = pitch;
        hitSound.Play();
    }

    IEnumerator ToggleInTime(float time)
    {
        yield return new WaitForSeconds(time);
        active = !active;
        toggling = false;
        yield return null;
    }
}
