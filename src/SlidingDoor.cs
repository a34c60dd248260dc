/*
 * Toggles a child named Sliding Door between its position at start and 3 units above it whenever
 * listeningTag is broadcast. The door subscribes to the static event in Start and unsubscribes in
 * OnDestroy, so the event stops calling it once it is gone. A coroutine slides the door, and
 * activations that arrive while it runs are ignored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SlidingDoor : MonoBehaviour, IListenActivatable
{

    public string listeningTag;
    public Vector3 newDoorPosition;
    private bool open;
    private bool moving;
    private GameObject slidingDoor;
    public Vector3 startingPos;
    public float slideSpeed = 0.1f;

    // Start is called before the first frame update
    void Start()
    {
        slidingDoor = transform.Find("Sliding Door").gameObject;
        if(slidingDoor == null)
        {
            Debug.Log("No sliding door object found in door");
        }

        startingPos = slidingDoor.transform.localPosition;

        Subscribe();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnDestroy()
    {
        Unsubscribe();
    }

    public string GetListeningTag()
    {
        return listeningTag;
    }

    public void Subscribe()
    {
        CustomEventSystem.onActivated += OnActivated;
    }

    public void Unsubscribe()
    {
        CustomEventSystem.onActivated -= OnActivated;
    }

    public void OnActivated(string tag)
    {
        // The !moving guard means two MoveDoor coroutines never drive the door at once.
        if(tag == listeningTag && !moving)
        {
            if(open) {
                LowerDoor();
            }
            else {
                LiftDoor();
            }
        } 
    }

    void LiftDoor()
    {
        newDoorPosition = startingPos + new Vector3(0, 3, 0);
        open = true;
        StartCoroutine(MoveDoor());
    }

    void LowerDoor()
    {
        newDoorPosition = startingPos;
        open = false;
        StartCoroutine(MoveDoor());
    }

    IEnumerator MoveDoor()
    {
        moving = true;
        // Lerp starts from wherever the door is now; startingPos stays the closed position.
        Vector3 fromPos = slidingDoor.transform.localPosition;
        float counter = 0;
        while(Vector3.Distance(slidingDoor.transform.localPosition, newDoorPosition) > 0.01f)
        {
            // Lerp's t is counter / 100 and grows by slideSpeed each frame. At the default 0.1, t
            // reaches 1 after 1000 frames, about 16.7 seconds at 60 fps.
            slidingDoor.transform.localPosition = Vector3.Lerp(fromPos, newDoorPosition, counter / 100);
            counter += slideSpeed;
            yield return null;
        }
        
        // The loop stops within 0.01 units, so this snaps the door exactly onto its target.
        slidingDoor.transform.localPosition = newDoorPosition;
        moving = false;
        yield return null;
    }
}
