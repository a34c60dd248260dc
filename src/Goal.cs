/*
 * When collected, broadcasts goalTag, plays its sound and destroys itself. GetTag returns the
 * object's name, not goalTag.
 */
using UnityEngine;

public class Goal : MonoBehaviour, ICollectable {
    public string goalTag = "goal";
    public AudioClip goalCollectSound;

    public string GetTag() {
        return name;
    }

    public void OnCollect() {
         CustomEventSystem.BroadcastActivated(goalTag);
        // PlayClipAtPoint plays on its own temporary source, so the sound keeps playing after this
        // object is destroyed.
        AudioSource.PlayClipAtPoint(goalCollectSound, transform.position, 1f);
         Destroy(gameObject);
    }
}
