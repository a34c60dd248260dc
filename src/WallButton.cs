using UnityEngine;

/// <summary>
/// A wall button that broadcasts its activationTag on interaction while isEnabled is set. Disable
/// and ReEnable toggle that flag; TimedGame uses them to lock its start button during a game.
/// GetName returns buttonName.
/// </summary>
public class WallButton : MonoBehaviour, IInteractable, IActivatable
{
    public string buttonName = "button";
    private readonly string verb = "push";
    public string activationTag;
    public bool isEnabled = true;

    public void Activate()
    {
        if(isEnabled)
        {
            CustomEventSystem.BroadcastActivated(activationTag);
        }
    }

    public string GetName()
    {
        return buttonName;
    }

    public string getTag()
    {
        return activationTag;
    }

    public string GetVerb()
    {
        return verb;
    }

    public void Disable()
    {
        isEnabled = false;
    }
    public void ReEnable()
    {
        isEnabled = true;
    }
    public void Interact(GameObject source)
    {
        Activate();
    }
}
