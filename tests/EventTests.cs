using UnityEngine;
using Xunit;
using static DemoScene;

public class EventTests : SceneTest
{
    [Fact]
    public void ButtonTagReachesListenerWhichTogglesItsTarget()
    {
        var target = Make("Lamp");
        var button = Make("Button").AddComponent<PlinthButton>();
        button.activationTag = "lamp";
        var listener = Make("Switch");
        listener.AddComponent<ActivationListener>().listeningTag = "lamp";
        listener.AddComponent<ToggleActiveOnActivate>().gameobjectToToggle = target;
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
