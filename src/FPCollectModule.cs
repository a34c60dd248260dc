using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Manages what the player is currently collecting
/// </summary>
public class FPCollectModule : MonoBehaviour
{
    private ICollectable latestCollectable;
    private List<string> collected;

    // Start is called before the first frame update
    void Start()
    {
        collected = new List<string>();
    }

    /// <summary>
    /// Called when player enters collider that has an ICollectable script
    /// Behavior:
    /// - Calls the collectable script's OnCollect action
    /// </summary>
    /// <param name="other">
    /// accesses the ICollectable interface on the collider
    /// </param>
    void OnTriggerEnter(Collider other)
    {
        latestCollectable = other.gameObject.GetComponent<ICollectable>();
        if (latestCollectable != null)
        {
            collected.Add(latestCollectable.GetTag());
            latestCollectable.OnCollect();
        }
    }
    
    // Update is called once per frame
    void Update()
    {
    
    }
}
