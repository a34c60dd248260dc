/*
 * A button that broadcasts its activationTag through CustomEventSystem whenever any source
 * interacts with it. GetName and GetVerb expose its name and verb, and getTag returns the tag it
 * broadcasts.
 */
using UnityEngine;

public class PlinthButton : MonoBehaviour, IInteractable, IActivatable
{
    public string activationTag;
    public string objectName = "button";
    public string verb = "push";

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Interact(GameObject source)
    {
        Activate();
    }

    public void Activate()
    {
        CustomEventSystem.BroadcastActivated(activationTag);
    }

    public string GetVerb()
    {
        return verb;
    }

    public string GetName()
    {
        return objectName;
    }

    public string getTag()
    {
        return activationTag;
    }
}
