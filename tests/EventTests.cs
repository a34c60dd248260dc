/*
 * Checks the scene's event flow. A first-person player looking at an interactable sees its prompt,
 * and buttons broadcast a tag to listeners whose tag matches. A sliding door and an animator door
 * react to that broadcast or to direct calls. Each test builds its objects in code, advances the
 * host by frames or seconds, and asserts on transforms, animator flags, texts and the host log.
 */
using UnityEngine;
using Xunit;
using static DemoScene;

public class EventTests : SceneTest
{
    [Fact]
    public void LookingAtAnInteractableShowsItsPromptAndInteractReachesIt()
    {
        FPPlayer();
        // The button sits 5 units ahead at eye height on the Interactable layer; the far button
        // copies that layer 11 units behind, so distance is the only difference left between them.
        var button = Box("Button", new Vector3(0, 1.6f, 5), Vector3.one).AddComponent<WallButton>();
        button.gameObject.layer = LayerMask.NameToLayer("Interactable");
        button.buttonName = "Red Button";
        button.activationTag = "red";
        Box("Far Button", new Vector3(0, 1.6f, -11), Vector3.one).AddComponent<PlinthButton>().gameObject.layer = button.gameObject.layer;
        // A tenth of a second of running lets the prompt update before it is read.
        Host.Run(0.1f);
        var cursor = fp.uiCanvas.transform.Find("Cursor Message(Clone)").GetComponent<TMPro.TextMeshProUGUI>();
        Assert.Equal("Press E to push Red Button", cursor.text);
        input.Interact.Raise(1f);
        // With no listener subscribed, the broadcast only logs this message, which shows that
        // Interact reached the button.
        Assert.Contains("Activated object with tag: red. But nothing was subscribed!", Host.Log);

        Host.Log.Clear();
        // Turning 180 degrees faces the far button; the empty prompt and the silent log show it is
        // out of reach, even though it is on the same layer.
        input.Look.Raise(new Vector2(180, 0));
        Host.Frame();
        Assert.Equal("", cursor.text);
        input.Interact.Raise(1f);
        Assert.Empty(Host.Log);
    }

    [Fact]
    public void ButtonTagReachesEnabledListenersWhoseTagMatches()
    {
        var target = Make("Lamp");
        var button = Make("Button").AddComponent<WallButton>();
        button.activationTag = "lamp";
        var listener = Make("Switch").AddComponent<ActivationListener>();
        listener.listeningTag = "lamp";
        listener.gameObject.AddComponent<ToggleActiveOnActivate>().gameobjectToToggle = target;
        Host.Frame();

        // The first press toggles the lamp off, and the plinth press with the same tag toggles it
        // back on, so both button types drive the same broadcast.
        button.Interact(null);
        Assert.False(target.activeSelf);
        var plinth = Make("Plinth").AddComponent<PlinthButton>();
        plinth.activationTag = "lamp";
        plinth.Interact(null);
        Assert.True(target.activeSelf);

        // Neither the disabled press nor the press tagged "Lamp" may toggle the lamp, so tag
        // matching is case-sensitive and the lamp stays active.
        button.Disable();
        button.Interact(null);
        button.ReEnable();
        button.activationTag = "Lamp";
        button.Interact(null);
        Assert.True(target.activeSelf);

        button.activationTag = "lamp";
        // A disabled listener must not react, even when the tag matches.
        listener.enabled = false;
        button.Interact(null);
        Assert.True(target.activeSelf);
    }

    [Fact]
    public void SlidingDoorLiftsThreeUnitsAndLowersBackIgnoringTagsWhileMoving()
    {
        var door = Make("Door").AddComponent<SlidingDoor>();
        var panel = Make("Sliding Door", new Vector3(0, 1, 0), door.transform).transform;
        door.listeningTag = "door";
        door.slideSpeed = 10f;
        Host.Frame();

        // The cycle runs twice to show the door comes back to a state where it can lift again.
        for (int lift = 0; lift < 2; lift++)
        {
            CustomEventSystem.BroadcastActivated("door");
            Host.Frame();
            // This broadcast arrives one frame into the lift, while the panel is moving, and must
            // be ignored.
            CustomEventSystem.BroadcastActivated("door");
            // At slide speed 10 the 3-unit lift takes 0.3 s, so after half a second the panel
            // rests at local y 1 + 3 = 4.
            Host.Run(0.5f);
            Near(4f, panel.localPosition.y, 1e-4f);
            CustomEventSystem.BroadcastActivated("door");
            Host.Run(0.5f);
            Near(1f, panel.localPosition.y, 1e-4f);
        }
    }

    [Fact]
    public void AnimatorDoorSetsOneTriggerAndResetsTheOther()
    {
        var door = Make("Door").AddComponent<Door>();
        var animator = door.GetComponent<Animator>();
        Host.Frame();
        // Open must set Open and clear Close; Close does the reverse.
        door.Open();
        Assert.True(animator.GetBool("Open") && !animator.GetBool("Close"));
        door.Close();
        Assert.True(animator.GetBool("Close") && !animator.GetBool("Open"));
    }
}
