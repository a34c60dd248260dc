/*
 * Destroys its game object timeTillDestroy seconds after the object starts.
 */
using UnityEngine;

public class DestroyInTime : MonoBehaviour
{
    public float timeTillDestroy = 1.0f;

    // Start is called before the first frame update
    void Start()
    {
        Destroy(gameObject, timeTillDestroy);
    }

}
