/*
 * Applies the configured master volume and target frame rate to the engine once, when the scene
 * starts.
 */
using UnityEngine;

public class GameSettings : MonoBehaviour
{
    public int targetFrameRate = 60;
    [Range(0, 1)]
    public float volume = 1;

    // Start is called before the first frame update
    void Start()
    {
        AudioListener.volume = volume;
        Application.targetFrameRate = targetFrameRate;
    }
}
