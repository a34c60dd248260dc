/*
 * Tracks the objects inside a trigger collider, only those tagged Player when playerOnly is set,
 * and keeps triggered raised while any are tracked. Entering adds the object and sets the flag.
 * Leaving removes it and clears the flag once the list is empty. Update prunes entries whose
 * objects were destroyed, which Unity reports as equal to null, and clears the flag the same way.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class TriggerSensor : MonoBehaviour
{
    public bool playerOnly;
    public bool triggered;
    public List<GameObject> otherGameObjects;

    // Start is called before the first frame update
    void Start()
    {
        otherGameObjects = new List<GameObject>();
    }

    void Update()
    {
        // Walking backwards lets RemoveAt shift only entries that have already been checked.
        for(int i = otherGameObjects.Count - 1; i >= 0; i--)
        {
            if(otherGameObjects[i] == null)
            {
                otherGameObjects.RemoveAt(i);
                if(otherGameObjects.Count <= 0)
                {
                    ResetTrigger();
                }
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if(playerOnly)
        {
            if(other.gameObject.CompareTag("Player"))
            {
                triggered = true;
                otherGameObjects.Add(other.gameObject);
            }
        }
        else
        {
            triggered = true;
            otherGameObjects.Add(other.gameObject);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        otherGameObjects.Remove(other.gameObject);
        if (otherGameObjects.Count <= 0)
        {
            ResetTrigger();
        }
    }

    public void ResetTrigger()
    {
        triggered = false;
    }
}
