using UnityEngine;

/// <summary>
/// Coin object to be placed in the game scene
/// </summary>
public class Coin : MonoBehaviour, ICollectable
{

    /// <summary>
    /// The audio clip to play when collected
    /// </summary>
    public AudioClip coinCollectSound;
    
    /// <inheritdoc/>
    /// <returns>The tag of the coin's game object</returns>
    public string GetTag()
    {
        return gameObject.tag;
    }
    
    /// <summary>
    /// Plays the coin collect sound, then destroys the coin object
    /// </summary>
    public void OnCollect()
    {
        AudioSource.PlayClipAtPoint(coinCollectSound, gameObject.transform.position, 0.33f);
        Destroy(gameObject);
    }
}
