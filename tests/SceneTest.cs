using System;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test builds its scene in code (with the example's DemoScene parts) on a fresh stand-in
/// scene, and fails if a script threw.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected SceneTest() { Host.Reset(); }

    public virtual void Dispose() { Assert.Empty(Host.Errors); }

    protected static void Near(float expected, float actual, float tolerance = 0.05f) =>
        Assert.InRange(actual, expected - tolerance, expected + tolerance);

    protected static InputAction.CallbackContext Input(object value, InputActionPhase phase = InputActionPhase.Performed) =>
        new InputAction.CallbackContext(value, phase);

    protected FPPlayerController fp;
    protected FPSControls.PlayerActions input => fp.inputControls.Player;

    /// <summary>A floor and the FP player standing on it at the origin, after its first frame.</summary>
    protected void FPPlayer()
    {
        DemoScene.Floor();
        fp = DemoScene.Player(new Vector3(0, 1, 0));
        Host.Frame();
    }
}
