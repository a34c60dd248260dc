using UnityEngine;
using Xunit;

public class EventTests : SceneTest
{
    [Fact]
    public void ButtonTagReachesListenerWhichTogglesItsTarget()
    {
        var target = Make("Lamp");
        var button = Add<PlinthButton>("Button");
        button.activationTag = "lamp";
        var listener = Make("Switch", active: false);
        listener.AddComponent<ActivationListener>().listeningTag = "lamp";
        listener.AddComponent<ToggleActiveOnActivate>().gameobjectToToggle = target;
        listener.SetActive(true);
        Host.Frame();

        button.Interact(null);
        Assert.False(target.activeSelf);
        button.Interact(null);
        Assert.True(target.activeSelf);

        button.activationTag = "other";
        button.Interact(null);
        Assert.True(target.activeSelf);
    }
}
