using UnityEngine;

/// <summary>
/// Used to set the player's respawn location
/// </summary>
public class Checkpoint : MonoBehaviour, ICollectable
{
    /// <summary>
    /// sfx to play when collected
    /// </summary>
    public AudioClip collectSound;
    /// <summary>
    /// The object that determines the upright position of the player
    /// </summary>
    /// <remarks>
    /// If left empty, checkpoint will use its own transform
    /// </remarks>
    public Transform overrideRespawnPoint;
    
    /// <summary>
    /// Represents the player's IRespawnable script
    /// </summary>
    private IRespawnable respawnableObject;
    
    /// <inheritdoc/>
    public string GetTag()
    {
        return "Checkpoint";
    }
    
    /// <inheritdoc/>
    public void OnCollect()
    {
        PlaySound(collectSound);
        Destroy(gameObject);
    }
    
    /// <summary>
    /// Processes trigger collider entry
    /// Behavior:
    /// - When colliding with object tagged as Player, sets player's respawn point
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            respawnableObject = other.gameObject.GetComponent<IRespawnable>();
            if (respawnableObject != null)
            {
                if (overrideRespawnPoint != null)
                {
                    respawnableObject.SetRespawn(overrideRespawnPoint);
                }
                else
                {
                    respawnableObject.SetRespawn(transform);
                }
            }


        }
    }
    
    /// <summary>
    /// Plays a sound at object's current location
    /// </summary>
    void PlaySound(AudioClip clip)
    {
        if (clip != null)
        {
            AudioSource.PlayClipAtPoint(clip, transform.position, 0.33f);
        }
    }
}
