/*
 * Builds one small test scene and drives it through a scripted play-through. The scene holds a
 * floor, the player, a trigger coin, a wall button, a sliding door, a pistol pickup and a wall to
 * shoot at; the button's activationTag and the door's listeningTag are both "front door". Main
 * raises input actions on the player's FPSControls, runs frames of 0.02 s between them, and prints
 * the state after each step.
 */
using System;
using TMPro;
using UnityEngine;
using static DemoScene;

/// <summary>
/// Plays the host's part: builds one small scene, runs frames with scripted input and prints what
/// the scripts did.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // Reset first, so objects, log lines and Time from any earlier run cannot leak into this
        // one.
        Host.Reset();
        Floor();
        var player = Player(new Vector3(0, 1, 0));
        var input = player.inputControls.Player;
        var ui = player.uiCanvas.transform;

        var coin = Box("Coin", new Vector3(0, 1, 3), Vector3.one, trigger: true).AddComponent<Coin>();
        coin.coinCollectSound = Clip("coin");
        var button = Box("Door Button", new Vector3(0, 1.6f, 8), Vector3.one).AddComponent<WallButton>();
        button.gameObject.layer = LayerMask.NameToLayer("Interactable");
        button.buttonName = "Door Button";
        button.activationTag = "front door";
        var door = Make("Door", new Vector3(4, 0, 8)).AddComponent<SlidingDoor>();
        Make("Sliding Door", new Vector3(0, 1, 0), door.transform);
        door.listeningTag = "front door";
        door.slideSpeed = 2f;
        PistolItem(new Vector3(-4, 1.6f, 3.6f), PistolPrefab());
        Box("Range Wall", new Vector3(-10, 1.6f, 3.6f), new Vector3(1, 4, 10));
        // One frame before any input, so each script has had its Start before an action reaches
        // it.
        Host.Frame();

        // Holds forward (0, 1) for 0.3 s, which is 15 frames of 0.02 s, toward the trigger coin at
        // z = 3, then gives 5 more frames with the stick released.
        input.Movement.Raise(new Vector2(0, 1));
        Host.Run(0.3f);
        input.Movement.Raise(Vector2.zero);
        Host.Run(0.1f);
        // A destroyed Unity object compares equal to null, so coin == null shows whether the coin
        // was collected and destroyed.
        Console.WriteLine($"Walked to z = {player.transform.position.z:F2}; coin gone: {coin == null}");
        var cursor = ui.Find("Cursor Message(Clone)").GetComponent<TextMeshProUGUI>();
        Console.WriteLine($"Cursor message: \"{cursor.text}\"");

        input.Interact.Raise(1f);
        // 1.5 s is 75 frames in which the door, at slideSpeed 2, can move its Sliding Door child
        // from its starting height of 1.
        Host.Run(1.5f);
        Console.WriteLine($"Door height after the button: {door.transform.Find("Sliding Door").localPosition.y:F2} (was 1.00)");

        input.Look.Raise(new Vector2(-90, 0));
        Host.Frame();
        Console.WriteLine($"Cursor message: \"{cursor.text}\"");
        input.Interact.Raise(1f);
        Host.Run(0.1f);
        var shooter = player.GetComponent<FPShooterModule>();
        var reticle = ui.Find("Reticle(Clone)").GetComponent<RectTransform>();
        Console.WriteLine($"Holding: {shooter.equippedControls.GetName()}, reticle size {reticle.sizeDelta}");

        input.Shoot.Raise(1f);
        var pistol = shooter.equipped;
        Console.WriteLine($"Shoot sets the pistol's Fire trigger: {pistol.GetComponent<Animator>().GetBool("Fire")}");
        // The Animator here only stores parameters and plays nothing, so OnFire and DoneFire are
        // sent directly, in that order.
        pistol.SendMessage("OnFire");
        pistol.SendMessage("DoneFire");
        input.Shoot.End();
        Host.Run(0.1f);
        // Log holds whole lines, so Contains is true only if some Debug.Log call wrote exactly
        // "Range Wall".
        Console.WriteLine($"The bullet hit the range wall: {Host.Log.Contains("Range Wall")}");

        input.Jump.Raise(1f);
        float peak = 0f;
        // 100 frames of 0.02 s give the jump 2 s; peak keeps the greatest height above the
        // starting y of 1.
        for (int frame = 0; frame < 100; frame++)
        {
            Host.Frame();
            peak = Math.Max(peak, player.transform.position.y - 1f);
        }
        Console.WriteLine($"Jump: the player rose {peak:F2} units and landed at {player.transform.position.y - 1f:F2}");

        input.Pause.Raise(1f);
        Host.Frame();
        var pauseMessage = ui.Find("Pause Message(Clone)");
        Console.WriteLine($"Pause: \"{pauseMessage.GetComponent<TextMeshProUGUI>().text}\" shown: {pauseMessage.gameObject.activeSelf}, " +
            $"time scale {Time.timeScale}, cursor {Cursor.lockState}");
    }
}
