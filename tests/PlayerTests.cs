/*
 * Checks the player movement and camera scripts: the first-person controller driven through its
 * input actions, the kinematic motor, mouse look, the Cinemachine free-look add-on and the
 * rigidbody jump. Tests feed input either by raising the controller's actions or by calling
 * handlers with a built callback context. They then run the host and compare positions,
 * velocities, angles, animator flags, time scale and cursor state. The first-person tests start
 * from the base class's floor-and-player setup, while the motor tests build a bare motor body
 * themselves.
 */
using Cinemachine;
using UnityEngine;
using Xunit;
using static DemoScene;

public class PlayerTests : SceneTest
{
    /// <summary>
    /// The player's origin is at y 1 while it stands on the floor, so this is the height above
    /// standing.
    /// </summary>
    float height => fp.transform.position.y - 1f;

    [Fact]
    public void FPPlayerWalksAlongItsFacingSprintsAndLooks()
    {
        FPPlayer();
        // Forward input for 0.5 s covers 6 units, a walking speed of 12 units per second.
        input.Movement.Raise(new Vector2(0, 1));
        Host.Run(0.5f);
        Near(6f, fp.transform.position.z);
        Near(0f, height);
        var animator = fp.transform.Find("Character Model").GetComponent<Animator>();
        Assert.True(animator.GetBool("Running") && animator.GetBool("Grounded") && !animator.GetBool("Jumping"));

        input.Sprint.Raise(1f);
        // Sprinting doubles that: another 12 units in 0.5 s takes z from 6 to 18.
        Host.Run(0.5f);
        Near(18f, fp.transform.position.z);

        input.Sprint.End();
        // Yaw 90 turns the player to face +x, so walking on adds 6 to x while z stays 18. Pitch
        // 200 is past the limit and ends clamped at 270, that is -90.
        input.Look.Raise(new Vector2(90, 200));
        Host.Run(0.5f);
        Near(6f, fp.transform.position.x);
        Near(18f, fp.transform.position.z);
        Near(270f, fp.playerCamera.transform.localRotation.eulerAngles.x);

        input.Movement.Raise(Vector2.zero);
        Host.Frame();
        Assert.False(animator.GetBool("Running"));
    }

    [Fact]
    public void FPJumpRisesJumpHeightAndAllowsOneMoreJumpInTheAir()
    {
        FPPlayer();
        input.Jump.Raise(1f);
        float peak = 0f;
        // Tracks the highest point reached over 40 frames of the ground jump.
        for (int i = 0; i < 40; i++, Host.Frame()) peak = System.Math.Max(peak, height);
        Near(3f, peak, 0.15f);

        // A second press while airborne uses the one extra jump and gives a strong upward
        // velocity.
        input.Jump.Raise(1f);
        Assert.True(fp.velocity.y > 7f);
        Host.Frame();
        float rising = fp.velocity.y;
        // A third press in the air must leave the velocity exactly as it was, because no jumps
        // remain.
        input.Jump.Raise(1f);
        Assert.Equal(rising, fp.velocity.y);
        Host.Run(3f);
        Near(0f, height);
    }

    [Fact]
    public void FPWallRefillsJumpsAndAJumpPushesOffIt()
    {
        FPPlayer();
        // Two jumps use up the ground jump and the air jump before the wall appears.
        input.Jump.Raise(1f);
        Host.Run(0.4f);
        input.Jump.Raise(1f);
        Host.Run(0.2f);
        // The wall spans x 0.3 to 1.3 and y -1 to 7, right beside the airborne player.
        Box("Wall", new Vector3(0.8f, 3, 0), new Vector3(1, 8, 10));
        Host.Frame();
        // One frame of wall contact must refill the jumps; the jump then pushes up and hard
        // towards -x, away from the wall.
        input.Jump.Raise(1f);
        Assert.True(fp.velocity.y > 3f);
        Assert.True(fp.velocity.x < -30f);
        Host.Run(0.1f);
        Assert.True(fp.transform.position.x < -1f);
    }

    [Fact]
    public void FPPauseStopsTimeFreesTheCursorAndIgnoresInput()
    {
        FPPlayer();
        var pauseMessage = fp.uiCanvas.transform.Find("Pause Message(Clone)").gameObject;
        Assert.False(pauseMessage.activeSelf);
        input.Pause.Raise(1f);
        Assert.True(pauseMessage.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.True(Cursor.visible);

        // Movement, look and jump sent while paused must all be ignored; the position and facing
        // checks after unpausing show that none of them took effect.
        input.Movement.Raise(new Vector2(0, 1));
        input.Look.Raise(new Vector2(90, 0));
        input.Jump.Raise(1f);
        input.Pause.Raise(1f);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.False(Cursor.visible || pauseMessage.activeSelf);
        Host.Run(0.5f);
        Assert.Equal(Vector3.up, fp.transform.position);
        Assert.Equal(Vector3.forward, fp.transform.forward);
    }

    KinematicPlayerMotor Motor(Vector3 position)
    {
        // Layer 2 is Unity's built-in Ignore Raycast layer.
        var body = new GameObject("Motor") { layer = 2 };
        body.transform.position = position;
        var motor = body.AddComponent<KinematicPlayerMotor>();
        motor.controller = body.AddComponent<CharacterController>();
        // The feet sit one unit below the body's origin.
        motor.feetTransform = Make("Feet", new Vector3(0, -1, 0), body.transform).transform;
        return motor;
    }

    [Fact]
    public void KinematicMotorMovesSprintsAndJumpsToJumpHeightUnderItsGravity()
    {
        Floor();
        var motor = Motor(new Vector3(0, 1, 0));
        motor.gravityMultiplier = 2f;
        // The move vector has length 5, yet the distance matches the first-person walk of 6 units
        // in 0.5 s.
        motor.OnMoveInput(Input(new Vector2(0, 5)));
        Host.Run(0.5f);
        Near(6f, motor.transform.position.z);
        Assert.True(motor.isRunning && motor.isGrounded);
        motor.OnSprintInput(Input(1f));
        Host.Run(0.5f);
        Near(18f, motor.transform.position.z);

        motor.OnMoveInput(Input(Vector2.zero));
        // Even with doubled gravity the jump must peak within 0.5 of 3 units and land again within
        // the 60 frames.
        motor.OnJumpInput(Input(1f));
        float start = motor.transform.position.y, peak = 0f;
        for (int i = 0; i < 60; i++, Host.Frame()) peak = System.Math.Max(peak, motor.transform.position.y - start);
        Near(3f, peak, 0.5f);
        Assert.True(motor.isGrounded);
    }

    [Fact]
    public void KinematicMotorGivesMaxJumpsInTheAirAndEachPressOneJump()
    {
        // The motor starts 50 units up with no floor, so every jump is taken in the air.
        var motor = Motor(new Vector3(0, 50, 0));
        Host.Frame();
        for (int press = 0; press < 3; press++)
        {
            motor.OnJumpInput(Input(1f));
            float before = motor.transform.position.y;
            Host.Run(0.1f);
            // The first two presses raise the motor over the next 0.1 s; the third does not.
            Assert.Equal(press < 2, motor.transform.position.y > before);
            Host.Run(1f);
            Assert.True(motor.isAirborne);
            // Releasing between presses makes each press count as a new one.
            motor.OnJumpInput(Input(0f));
        }
    }

    [Fact]
    public void PlayerLookTurnsThePivotAndClampsPitch()
    {
        var look = Make("Look").AddComponent<PlayerLook>();
        look.pivot = Make("Pivot").transform;
        look.mouseSensitivity = 100f;
        look.lockCursor = true;
        // With sensitivity 100, input (3,4) over 0.5 s turns yaw by 30 and pitch by -40, which is
        // 20 degrees per second per input unit; positive y input gives negative pitch.
        look.OnLook(Input(new Vector2(3, 4)));
        Host.Run(0.5f);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Near(30f, look.rotation.y);
        Near(-40f, look.rotation.x);
        Near(30f, look.pivot.eulerAngles.y);
        // Two more seconds would take pitch to -200, but it stops at the -90 clamp.
        Host.Run(2f);
        Near(-90f, look.rotation.x);

        var inverted = Make("Inverted").AddComponent<PlayerLook>();
        inverted.pivot = look.pivot;
        inverted.mouseSensitivity = 100f;
        // Inverting both axes flips the sign of both results.
        inverted.invertX = inverted.invertY = true;
        inverted.OnLook(Input(new Vector2(3, 4)));
        Host.Run(0.5f);
        Near(-30f, inverted.rotation.y);
        Near(40f, inverted.rotation.x);
    }

    [Fact]
    public void FreeLookAddsLookInputToTheCameraAxes()
    {
        var addon = Make("Free Look").AddComponent<FreeLookAddon>();
        var freeLook = addon.GetComponent<CinemachineFreeLook>();
        Host.Frame();
        // Input (3,4) adds 0.004 per unit to each axis: 0.012 to X and 0.016 to Y.
        addon.OnLook(Input(new Vector2(3, 4)));
        Near(0.012f, freeLook.m_XAxis.Value, 1e-4f);
        Near(0.016f, freeLook.m_YAxis.Value, 1e-4f);
        addon.invertY = true;
        // With Y inverted the same input subtracts 0.016, which brings Y back to 0.
        addon.OnLook(Input(new Vector2(3, 4)));
        Near(0f, freeLook.m_YAxis.Value, 1e-4f);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
    }

    [Fact]
    public void RigidbodyJumpGivesNumberOfJumpsPerTouchOfTheGround()
    {
        Floor();
        var body = Box("Body", new Vector3(0, 0.5f, 0), Vector3.one);
        var jump = body.AddComponent<PlayerJump>();
        jump.jumpingRigidbody = body.AddComponent<Rigidbody>();
        jump.footSensor = Box("Foot", new Vector3(0, -0.5f, 0), new Vector3(0.8f, 0.2f, 0.8f), true, body.transform).AddComponent<TriggerSensor>();
        // A tenth of a second lets the foot sensor register the floor before any jump.
        Host.Run(0.1f);

        // Only the Started phase jumps; a Performed callback leaves the vertical velocity at 0.
        jump.OnJump(Input(1f, UnityEngine.InputSystem.InputActionPhase.Performed));
        Assert.Equal(0f, jump.jumpingRigidbody.velocity.y, 1);
        jump.OnJump(Input(1f, UnityEngine.InputSystem.InputActionPhase.Started));
        Assert.Equal(10f, jump.jumpingRigidbody.velocity.y, 1);
        Host.Frame();
        // A second press one frame after the jump must not reset the velocity to 10.
        jump.OnJump(Input(1f, UnityEngine.InputSystem.InputActionPhase.Started));
        Assert.True(jump.jumpingRigidbody.velocity.y < 10f);
        // Once the body has landed, touching the ground gives the jump back.
        Host.Run(2.5f);
        Near(0.5f, body.transform.position.y);
        jump.OnJump(Input(1f, UnityEngine.InputSystem.InputActionPhase.Started));
        Assert.True(jump.jumpingRigidbody.velocity.y > 9f);
    }
}
