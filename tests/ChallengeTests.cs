/*
 * Scene tests for the demo's challenge scripts. Each test builds objects with the shared helpers,
 * drives frames through Host, and checks the results through component state, the object hierarchy
 * and lines in Host.Log. The scripts under test are timers, trigger sensors, pickups and
 * respawning. Walk feeds forward movement input to the first-person player one frame at a time, so
 * several tests depend on how fast and how far that player moves.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;
using static DemoScene;

public class ChallengeTests : SceneTest
{
    /// <summary>Walks forward for the given time, or until something sends the player back.</summary>
    void Walk(float seconds)
    {
        input.Movement.Raise(new Vector2(0, 1));
        // z holds the previous frame's position, so the loop ends once z drops, as after a
        // respawn. The first check is against 0, so the player must start at a z of 0 or more. t
        // counts 0.02 per frame up to the given seconds.
        for (float z = 0, t = 0; t < seconds && fp.transform.position.z >= z; t += 0.02f)
        {
            z = fp.transform.position.z;
            Host.Frame();
        }
        // Input is set back to zero so that later Host.Run calls don't keep the player walking.
        input.Movement.Raise(Vector2.zero);
    }

    [Fact]
    public void TimedChallengeCountsUpUntilTheEndTagOrLeavingTheAreaThenFlashes()
    {
        FPPlayer();
        var area = Box("Area", new Vector3(0, 1, 0), new Vector3(6, 4, 6), true).AddComponent<TriggerSensor>();
        area.playerOnly = true;
        var button = Make("Start Button").AddComponent<WallButton>();
        button.activationTag = "go";
        var game = Make("Challenge").AddComponent<TimedGame>();
        (game.playerUICanvas, game.timerUIPrefab, game.gameArea, game.startButton) = (fp.uiCanvas, TextPrefab<TextMeshProUGUI>("Timer"), area, button);
        (game.startEventTag, game.endEventTag, game.areaLeftSound) = ("go", "stop", Clip("whistle"));
        Host.Frame();
        // This end tag comes before the button is pressed and must not stop anything: the timer
        // still reads 1.50 after 1.5 seconds of play.
        CustomEventSystem.BroadcastActivated("stop");

        button.Interact(null);
        Host.Run(1.5f);
        var timer = fp.uiCanvas.transform.Find("Timer(Clone)");
        Assert.Equal("1.50", timer.GetComponent<TextMeshProUGUI>().text);
        Assert.False(button.isEnabled);
        CustomEventSystem.BroadcastActivated("stop");
        Host.Run(0.1f);
        // Within 0.1 s of the end tag the timer is hidden, and its text stays frozen at 1.50
        // afterwards.
        Assert.False(timer.gameObject.activeSelf);
        Host.Run(0.2f);
        Assert.Equal("1.50", timer.GetComponent<TextMeshProUGUI>().text);
        // A second end tag after the round has ended. The timer must still exist 3.9 s after the
        // first one (0.1 + 0.2 + 3.6) and be gone by 4.1 s, when the button is usable again.
        CustomEventSystem.BroadcastActivated("stop");
        Host.Run(3.6f);
        Assert.True(timer != null);
        Host.Run(0.2f);
        Assert.True(timer == null);
        Assert.True(button.isEnabled);

        button.Interact(null);
        // The area is 6 units wide around the origin, so its far face is at z 3. The Left Area
        // event must be logged between 0.3 and 0.6 s after this walk.
        Walk(0.5f);
        Assert.False(button.isEnabled);
        Host.Run(0.3f);
        Assert.DoesNotContain("Activated object with tag: Left Area. There were subscribers!", Host.Log);
        Host.Run(0.3f);
        Assert.Contains("Activated object with tag: Left Area. There were subscribers!", Host.Log);
        Assert.Contains("Playing whistle at (0.00, 0.00, 0.00)", Host.Log);
    }

    [Fact]
    public void TriggerSensorTracksWhatIsInsideWhileItIsThere()
    {
        var sensor = Box("Sensor", Vector3.zero, new Vector3(2, 2, 2), true).AddComponent<TriggerSensor>();
        var any = Box("Any Sensor", new Vector3(10, 0, 0), new Vector3(2, 2, 2), true).AddComponent<TriggerSensor>();
        sensor.playerOnly = true;
        var player = Make("Player", new Vector3(0, 0, 5)).AddComponent<CharacterController>();
        player.tag = "Player";
        var crate = Make("Crate", Vector3.zero).AddComponent<CharacterController>();
        Host.Frame();
        Assert.False(sensor.triggered);
        // The crate also sits at the origin, so Move pushes the player out of it by 1 along -x.
        // The x axis ties with the others and comes first, and a tie pushes the negative way. The
        // player's box still overlaps the 2-unit sensor.
        player.Move(new Vector3(0, 0, -5));
        Host.Frame();
        Assert.True(sensor.triggered);
        Assert.Equal(new[] { player.gameObject }, sensor.otherGameObjects);
        player.Move(new Vector3(0, 0, 5));
        Host.Frame();
        Assert.False(sensor.triggered);
        Assert.Empty(sensor.otherGameObjects);

        crate.Move(new Vector3(10, 0, 0));
        Host.Frame();
        Assert.True(any.triggered);
        // Physics.Step sends no OnTriggerExit for a destroyed object, so this checks that the
        // sensor drops the crate anyway.
        Object.Destroy(crate.gameObject);
        Host.Run(0.1f);
        Assert.Empty(any.otherGameObjects);
    }

    [Fact]
    public void WalkingIntoCollectablesCollectsThem()
    {
        FPPlayer();
        var coin = Box("Coin", new Vector3(0, 1, 2), Vector3.one, true).AddComponent<Coin>();
        coin.coinCollectSound = Clip("coin");
        var goal = Box("Goal", new Vector3(0, 1, 4), Vector3.one, true).AddComponent<Goal>();
        var checkpoint = Box("Checkpoint", new Vector3(0, 1, 6), Vector3.one, true).AddComponent<Checkpoint>();
        Walk(0.6f);
        // The coin, goal and checkpoint sit at z 2, 4 and 6 on the walking line, and each must be
        // destroyed on contact within the 0.6 s walk.
        Assert.True(coin == null && goal == null && checkpoint == null);
        Assert.Contains("Playing coin at (0.00, 1.00, 2.00)", Host.Log);
        Assert.Contains("Activated object with tag: goal. But nothing was subscribed!", Host.Log);
    }

    [Fact]
    public void RespawnAreaSendsThePlayerBackToTheLastCheckpoint()
    {
        FPPlayer();
        var area = Box("Pit", new Vector3(0, 1, 4), Vector3.one, true).AddComponent<RespawnArea>();
        // Walk stops on the first backward frame, so z reads where the respawn put the player:
        // 0.24 with no checkpoint, and 2.24 after the checkpoint at z 2.
        Walk(1f);
        Near(0.24f, fp.transform.position.z);

        Box("Checkpoint", new Vector3(0, 1, 2), Vector3.one, true).AddComponent<Checkpoint>();
        Walk(1f);
        Near(2.24f, fp.transform.position.z);

        var flag = Box("Flag", new Vector3(0, 1, 3), Vector3.one, true).AddComponent<Checkpoint>();
        // The override point sends the player to the Ledge's x of -5 instead, and GetRespawn must
        // return that transform's position.
        flag.overrideRespawnPoint = Make("Ledge", new Vector3(-5, 1, 0)).transform;
        Walk(1f);
        Near(-5f, fp.transform.position.x);
        Near(0.24f, fp.transform.position.z);
        Assert.Equal(flag.overrideRespawnPoint.position, fp.GetComponent<PlayerRespawn>().GetRespawn().position);
    }
}
