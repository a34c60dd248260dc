/*
 * Checks components that move or time objects: a waypoint follower, a platform that carries what
 * its trigger sensor holds, a platform shown and hidden by a tick timer, rotators, a rotation
 * copier, a timed mover and a self-destroying object. Each test sets public fields, advances the
 * host clock, and then compares positions, angles, active state or whether an object still exists.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static DemoScene;

public class MotionTests : SceneTest
{
    /// <summary>
    /// Adds a PathFollower moving at 2 units per second, with new waypoint objects placed at the
    /// given points in the given order.
    /// </summary>
    static PathFollower Path(GameObject go, bool loop, params Vector3[] points)
    {
        var path = go.AddComponent<PathFollower>();
        path.moveSpeed = 2f;
        path.loop = loop;
        path.waypoints.AddRange(points.Select(p => Make("Waypoint", p).transform));
        return path;
    }

    [Fact]
    public void PathFollowerVisitsTheWaypointsInOrderAndLoops()
    {
        var mover = Path(Make("Platform"), true, new Vector3(2, 0, 0), new Vector3(2, 0, 2));
        // The assertions below show that turning the platform leaves its world path unchanged.
        mover.transform.Rotate(new Vector3(0, 90, 0));
        var once = Path(Make("Lift", new Vector3(0, 0, -6)), false, new Vector3(2, 0, -6), new Vector3(2, 0, -3));
        once.moveSpeed = 3.5f;
        // At 2 units per second the platform reaches (1,0,0) at 0.5 s. At 1.5 s it has passed
        // (2,0,0) at 1 s and is halfway to (2,0,2). At 3 s it has reached (2,0,2) at 2 s and
        // looped back to (2,0,0), and 0.5 s later it is at (2,0,1) again.
        Host.Run(0.5f);
        Assert.Equal(new Vector3(1, 0, 0), mover.transform.position);
        Host.Run(1f);
        Assert.Equal(new Vector3(2, 0, 1), mover.transform.position);
        Host.Run(1.5f);
        Assert.Equal(new Vector3(2, 0, 0), mover.transform.position);
        Host.Run(0.5f);
        Assert.Equal(new Vector3(2, 0, 1), mover.transform.position);
        // Looping must leave the waypoint list as it was.
        Assert.Equal(2, mover.waypoints.Count);
        // The non-looping lift covers 2 + 3 = 5 units at 3.5 per second in about 1.43 s, then
        // stays on its last waypoint for the rest of the 3.5 s.
        Assert.Equal(new Vector3(2, 0, -3), once.transform.position);
    }

    [Fact]
    public void PlatformCarriesWhatItsSensorHolds()
    {
        var platform = Box("Platform", Vector3.zero, new Vector3(4, 1, 4));
        var stick = platform.AddComponent<PlatformStick>();
        // The sensor is a trigger box one unit above the platform; the rider and the crate start
        // inside it, and the bystander 5 units away does not.
        stick.sensor = Box("Sensor", Vector3.up, new Vector3(4, 1, 4), true, platform.transform).AddComponent<TriggerSensor>();
        Path(platform, true, new Vector3(10, 0, 0));
        var rider = Make("Rider", new Vector3(0, 1.5f, 0)).AddComponent<CharacterController>();
        var crate = Box("Crate", new Vector3(1, 1, 1), Vector3.one).AddComponent<Rigidbody>();
        crate.isKinematic = true;
        Make("Bystander", new Vector3(0, 1.5f, 5)).AddComponent<CharacterController>();
        // After one second at 2 units per second the platform is at x 2; the rider must keep its x
        // offset of 0 and the crate its offset of 1.
        Host.Run(1f);
        Near(platform.transform.position.x, rider.transform.position.x, 0.05f);
        Near(1f + platform.transform.position.x, crate.transform.position.x, 0.05f);
        Assert.Equal(2, stick.sensor.otherGameObjects.Count);
    }

    [Fact]
    public void DisappearingPlatformAlternatesByTicks()
    {
        var timer = Make("Timer");
        // The timer is kept inactive while its fields are set, so its start-up runs only after all
        // of them are in place.
        timer.SetActive(false);
        var ticker = timer.AddComponent<DissapearingPlatform>();
        ticker.platform = Make("Platform");
        (ticker.ticksPerSecond, ticker.solidTicks, ticker.transparentTicks) = (2f, 2f, 3f);
        (ticker.startSolid, ticker.playTickSound) = (true, true);
        (ticker.solidTickSound, ticker.transparentTickSound) = (Clip("tick"), Clip("tock"));
        timer.SetActive(true);
        // Cumulative times are 0.4, 0.6, 1.9, 2.1, 2.9 and 3.1 s. At 2 ticks per second each tick
        // is 0.5 s, so every check falls just before or just after a tick boundary.
        foreach (var (time, solid) in new[] { (0.4f, true), (0.2f, false), (1.3f, false), (0.2f, true), (0.8f, true), (0.2f, false) })
        {
            Host.Run(time);
            Assert.Equal(solid, ticker.platform.activeSelf);
        }
        Assert.Equal(4, Host.Log.Count(l => l.StartsWith("Playing tick")));
        Assert.Equal(3, Host.Log.Count(l => l.StartsWith("Playing tock")));
    }

    [Fact]
    public void RotatorSpinsAboutEachChosenPositiveAxis()
    {
        var rotators = new[] { Make("X").AddComponent<Rotator>(), Make("Y").AddComponent<Rotator>(), Make("Z").AddComponent<Rotator>() };
        (rotators[0].rotateX, rotators[1].rotateY, rotators[2].rotateZ) = (true, true, true);
        foreach (var r in rotators) r.rotationSpeed = 60f;
        // 60 degrees per second for 0.5 s gives 30 degrees about the chosen axis and none about
        // the other two.
        Host.Run(0.5f);
        for (int axis = 0; axis < 3; axis++)
            Near(0f, Vector3.Distance(new Vector3(axis == 0 ? 30 : 0, axis == 1 ? 30 : 0, axis == 2 ? 30 : 0), rotators[axis].transform.eulerAngles), 0.01f);
    }

    [Fact]
    public void ShareRotationCopiesTheChosenAxesOnly()
    {
        var share = Make("Follower").AddComponent<ShareRotation>();
        share.rotationtoShare = Make("Leader").transform;
        share.rotationtoShare.rotation = Quaternion.Euler(10, 20, 30);
        (share.shareY, share.shareZ) = (true, true);
        Host.Frame();
        // The leader is at (10,20,30) and only Y and Z are shared, so X stays 0.
        Assert.Equal(new Vector3(0, 20, 30), share.transform.eulerAngles);
    }

    [Fact]
    public void MoverRisesUntilItsDurationAndDestroyInTimeRemovesItsObject()
    {
        var mover = Make("Popup").AddComponent<Mover>();
        mover.transform.rotation = Quaternion.Euler(0, 0, 90);
        (mover.moveSpeed, mover.duration) = (2f, 1f);
        var timed = Make("Spark").AddComponent<DestroyInTime>();
        timed.timeTillDestroy = 0.5f;
        // 0.48 s at 2 units per second moves 0.96 along the mover's up, and the 90-degree roll
        // points that up along world -x.
        Host.Run(0.48f);
        Assert.True(timed != null);
        Near(0f, Vector3.Distance(mover.transform.up * 0.96f, mover.transform.position), 1e-3f);
        // Crossing 0.5 s removes the timed object; by 1.02 s, past the mover's 1 s duration, the
        // mover is gone too.
        Host.Run(0.04f);
        Assert.True(timed == null && mover != null);
        Host.Run(0.5f);
        Assert.True(mover == null);
    }
}
