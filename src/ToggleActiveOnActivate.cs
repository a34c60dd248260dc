/*
 * Each Activate call flips the active state of the referenced game object; getTag returns this
 * component's object name.
 */
using UnityEngine;

public class ToggleActiveOnActivate : MonoBehaviour, IActivatable
{
    public GameObject gameobjectToToggle;
    // Start is called before the first frame update
    void Start()
    {
    }

    public void Activate()
    {
        gameobjectToToggle.SetActive(!gameobjectToToggle.activeSelf);
    }

    public string getTag()
    {
        return name;
    }
}
