/*
 * A static hub for string-tagged events. Activators call BroadcastActivated with a tag, and every
 * subscribed listener receives every tag and filters for its own.
 */
using UnityEngine;

public class CustomEventSystem : MonoBehaviour
{
    public delegate void Activated(string tag);
    public static event Activated onActivated;

    public static void BroadcastActivated(string tag)
    {
        if(onActivated != null)
        {
            Debug.Log("Activated object with tag: " + tag + ". There were subscribers!");
            onActivated(tag);
        }
        else 
        {
            Debug.Log("Activated object with tag: " + tag + ". But nothing was subscribed!");
        }
    }

}
