/*
 * Checks the shooting range. A target split into numbered strike zones scores hits, shows a damage
 * number and plays a sound. The range game counts down, opens a curtain door, runs for its set
 * length and then shows the total. Targets come from a helper, and the game is started by the same
 * tag broadcast the buttons use.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;
using static DemoScene;

public class RangeTests : SceneTest
{
    static Target BuildTarget(Transform parent, int zones)
    {
        // The target is built inactive, so its components start up only at SetActive(true), once
        // the children and fields below are in place.
        var go = Make("Target", Vector3.zero, parent);
        go.SetActive(false);
        go.AddComponent<AudioSource>().clip = Clip("hit");
        Make("Damage Number Spawner", Vector3.up, go.transform).AddComponent<DamageNumberSpawner>().damageNumbePrefab = TextPrefab<TextMeshPro>("Damage Number");
        Make("Outline", Vector3.zero, go.transform).AddComponent<MeshRenderer>().material.color = Color.red;
        // Each zone is a child StrikeZone, numbered from 0.
        for (int i = 0; i < zones; i++) Make("Zone " + i, Vector3.zero, go.transform).AddComponent<StrikeZone>().zoneNumber = i;
        var target = go.AddComponent<Target>();
        target.maxPoints = 100f;
        target.scoreMultiplier = 2f;
        go.SetActive(true);
        return target;
    }

    [Fact]
    public void TargetScoresEachHitZoneItsShareAndShowsTheDamageNumber()
    {
        var target = BuildTarget(null, 4);
        Host.Frame();
        // Each zone is worth maxPoints / zones × scoreMultiplier, here 100 / 4 × 2 = 50.
        target.zones[0].OnShoot(Vector3.zero);
        Host.Run(1.1f);
        Assert.Equal(50f, target.GetPoints());
        var number = target.transform.Find("Damage Number Spawner").GetComponentInChildren<TextMeshPro>();
        Assert.Equal(("50", Color.red), (number.text, number.color));
        Assert.Equal(0.75f, target.GetComponent<AudioSource>().pitch);
        Assert.Single(Host.Log, "Playing hit");

        // Hitting every zone plus zone 1 again totals 200, the four zones once each, so a zone
        // counts only once.
        foreach (var zone in target.zones) zone.OnShoot(Vector3.zero);
        target.zones[1].OnShoot(Vector3.zero);
        Host.Run(1.1f);
        Assert.Equal(200f, target.GetPoints());
        // After the object is toggled off and on, shooting zone 0 must not leave it hit 1.1 s
        // later.
        target.gameObject.SetActive(false);
        target.gameObject.SetActive(true);
        target.zones[0].OnShoot(Vector3.zero);
        Host.Run(1.1f);
        Assert.False(target.zones[0].isHit);

        target = BuildTarget(null, 3);
        target.scoreMultiplier = 1f;
        Host.Frame();
        target.zones[2].OnShoot(Vector3.zero);
        Host.Run(1.1f);
        // 100 / 3 × 1 is 33.33, reported as 33.
        Assert.Equal(33f, target.GetPoints());
    }

    [Fact]
    public void ShootingRangeCountsDownRunsTheGameAndShowsTheTotal()
    {
        var range = Make("Range");
        range.SetActive(false);
        range.AddComponent<AudioSource>();
        var game = range.AddComponent<ShootingRange>();
        game.listeningTag = "range";
        game.gameLength = 8;
        game.smallBeep = Clip("small beep");
        game.bigBeep = Clip("big beep");
        var target = BuildTarget(Make("Targets", Vector3.zero, range.transform).transform, 4);
        var curtain = Make("Curtain", Vector3.zero, range.transform).AddComponent<Door>();
        var label = Make("Score Label", Vector3.zero, curtain.transform).AddComponent<TextMeshPro>();
        var display = Make("Score Display", Vector3.zero, curtain.transform).AddComponent<TextMeshPro>();
        range.SetActive(true);
        Host.Frame();
        Assert.Equal("Shooting Range", label.text);

        CustomEventSystem.BroadcastActivated("range");
        CustomEventSystem.BroadcastActivated("range");
        // Two broadcasts in a row still leave the countdown at its first step, 3.
        Assert.Equal(("Get Ready", "3"), (label.text, display.text));
        Host.Run(1f);
        Assert.Equal("2", display.text);
        // At 3.5 s the countdown is over and the curtain door has been told to open.
        Host.Run(2.5f);
        Assert.True(curtain.GetComponent<Animator>().GetBool("Open"));
        // Two zones hit give 2 × 25 × 2 = 100 points.
        target.zones[0].OnShoot(Vector3.zero);
        target.zones[1].OnShoot(Vector3.zero);
        // At 10.5 s, with the game 8 s long, the curtain has not closed; one second later it has
        // closed and shows the total.
        Host.Run(7f);
        Assert.False(curtain.GetComponent<Animator>().GetBool("Close"));
        CustomEventSystem.BroadcastActivated("range");
        Host.Run(1f);
        Assert.True(curtain.GetComponent<Animator>().GetBool("Close"));
        Assert.Equal(("Total Score:", "100"), (label.text, display.text));
        Assert.Equal(8, Host.Log.Count(l => l == "Playing big beep"));
        Assert.Equal(3, Host.Log.Count(l => l == "Playing small beep"));
    }
}
