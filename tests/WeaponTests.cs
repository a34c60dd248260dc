/*
 * Checks the weapons. A pistol item is picked up, and the shooter module passes aim, shoot, reload
 * and drop input to it; inventory limits and weapon switching are also covered. Further tests
 * check pistol firing driven by animation events, bullet travel with penetration, a vase pushed by
 * a hit, the grapple gun's dart and rope, and an arrow that sticks. A nested dummy counts shots
 * and damage, so each test can see which objects a bullet reached.
 */
using UnityEngine;
using Xunit;
using static DemoScene;

public class WeaponTests : SceneTest
{
    /// <summary>A scene's own shootable target that takes damage.</summary>
    class Dummy : MonoBehaviour, IShootable, IDamageable
    {
        /// <summary>
        /// Shots counts every OnShoot call and damage sums every onDamage call, so a sensor hit can
        /// be told apart from a damaging one.
        /// </summary>
        public int shots;
        public float damage;
        public void OnShoot(Vector3 pointOfImpact) => shots++;
        public void onDamage(float d) => damage += d;
    }

    FPShooterModule shooter => fp.GetComponent<FPShooterModule>();

    /// <summary>
    /// Builds the dart and the gun as prefabs. The dart has a body, a 0.2-unit box and a
    /// rope-anchor child. The gun has a disabled line renderer and a muzzle point 0.6 ahead.
    /// </summary>
    static GameObject GrappleGunPrefab()
    {
        var dart = Prefab("Dart");
        dart.AddComponent<Rigidbody>();
        dart.AddComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 0.2f);
        dart.AddComponent<GrappleDart>();
        Make("Rope Anchor", Vector3.zero, dart.transform);
        var gun = Prefab("Grapple Gun");
        gun.AddComponent<LineRenderer>().enabled = false;
        Make("Muzzle Point", new Vector3(0, 0, 0.6f), gun.transform);
        var grapple = gun.AddComponent<GrappleGun>();
        grapple.dartPrefab = dart;
        grapple.launchForce = 50f;
        grapple.ropeLength = 5f;
        grapple.pullSpeed = 10f;
        return gun;
    }

    [Fact]
    public void PistolItemEquipsACopyAndTheShooterPassesInputToIt()
    {
        FPPlayer();
        var pistol = PistolPrefab();
        pistol.unaimedAccuracyMultiplier = 3f;
        // The item sits 3 units ahead at eye height, within interaction reach.
        var item = PistolItem(new Vector3(0, 1.6f, 3), pistol);
        Host.Frame();
        // Interacting picks the item up: the item is removed and an equipped copy hangs from the
        // camera.
        input.Interact.Raise(1f);
        Host.Frame();
        Assert.True(item == null);
        Assert.Equal(fp.playerCamera.transform, shooter.equipped.transform.parent);
        Assert.IsType<Pistol>(shooter.equippedControls);
        var reticle = fp.uiCanvas.transform.Find("Reticle(Clone)");
        // With unaimedAccuracyMultiplier 3 the reticle is 30 across; after the drop it is back at
        // 20.
        Assert.Equal(new Vector2(30, 30), reticle.GetComponent<RectTransform>().sizeDelta);

        var animator = shooter.equipped.GetComponent<Animator>();
        // Aiming hides the reticle and sets Aiming, and releasing Aim reverses both.
        input.Aim.Raise(1f);
        Assert.False(reticle.gameObject.activeSelf);
        Assert.True(animator.GetBool("Aiming"));
        input.Aim.End();
        Assert.True(reticle.gameObject.activeSelf && !animator.GetBool("Aiming"));
        input.Shoot.Raise(1f);
        input.Reload.Raise(1f);
        Assert.True(animator.GetBool("Fire") && animator.GetBool("Reload"));

        // The second Drop has nothing to drop, and exactly one pistol item is left in the scene:
        // the dropped one.
        input.Drop.Raise(1f);
        input.Drop.Raise(1f);
        Host.Frame();
        Assert.Empty(shooter.inventory);
        Assert.True(shooter.equipped == null);
        Assert.Equal(new Vector2(20, 20), reticle.GetComponent<RectTransform>().sizeDelta);
        Assert.Single(Object.FindObjectsOfType<PistolItem>());
    }

    [Fact]
    public void EquipPastTheLimitDropsTheHeldWeaponAndSwitchingWraps()
    {
        FPPlayer();
        var grapple = GrappleGunPrefab();
        // Equipping holds the newest weapon, so the pistol is the one equipped here.
        shooter.Equip(grapple);
        shooter.Equip(PistolPrefab().gameObject);
        Host.Frame();
        // Next wraps from the pistol in slot 1 to the grapple in slot 0, and Previous goes back to
        // slot 1.
        shooter.NextWeapon();
        Assert.IsType<GrappleGun>(shooter.equippedControls);
        shooter.PreviousWeapon();
        Assert.IsType<Pistol>(shooter.equippedControls);
        Assert.Equal(2, shooter.inventory.Count);
        Assert.True(shooter.inventory[1].activeSelf && !shooter.inventory[0].activeSelf);

        // Equipping a third weapon with both slots full drops the held pistol, which comes back as
        // an item.
        shooter.Equip(grapple);
        Host.Frame();
        Assert.Empty(Object.FindObjectsOfType<Pistol>());
        Assert.Single(Object.FindObjectsOfType<PistolItem>());
    }

    [Fact]
    public void PistolFiresOnItsAnimationEventsAndReloadsAtZero()
    {
        var template = PistolPrefab();
        // With two rounds, the second shot empties the magazine.
        template.maxRounds = 2;
        template.unaimedAccuracyMultiplier = 5f;
        var pistol = Object.Instantiate(template.gameObject, new Vector3(0, 2, 0), Quaternion.Euler(0, 90, 0));
        var animator = pistol.GetComponent<Animator>();
        var muzzle = pistol.transform.Find("MuzzlePosition");
        Host.Frame();

        pistol.GetComponent<Pistol>().OnTriggerDown();
        Assert.True(animator.GetBool("Fire"));
        // The shot happens on the OnFire animation event, not on trigger down. The bullet starts
        // at the muzzle, pointing within the spread of the muzzle's forward.
        pistol.SendMessage("OnFire");
        var bullet = Assert.Single(Object.FindObjectsOfType<Bullet>());
        Assert.Equal(muzzle.position, bullet.transform.position);
        Assert.InRange(Vector3.Distance(muzzle.forward, bullet.transform.forward), 0f, 0.1f);
        pistol.SendMessage("DoneFire");
        Assert.False(animator.GetBool("Fire"));
        pistol.GetComponent<Pistol>().OnTriggerDown();
        // Firing the last round sets Reload.
        pistol.SendMessage("OnFire");
        Assert.True(animator.GetBool("Reload"));
        pistol.SendMessage("DoneFire");
        // While reloading, the trigger is ignored until DoneReload.
        pistol.GetComponent<Pistol>().OnTriggerDown();
        Assert.False(animator.GetBool("Fire"));
        pistol.SendMessage("DoneReload");
        pistol.GetComponent<Pistol>().OnTriggerDown();
        Assert.True(animator.GetBool("Fire") && !animator.GetBool("Reload"));
    }

    Bullet FireBullet(float maxRange, int penetration)
    {
        var bullet = Make("Bullet").AddComponent<Bullet>();
        bullet.impactParticleEffect = Prefab("Impact");
        // The test treats 100 as the speed and 25 as the damage per hit.
        bullet.Fire(maxRange, 100f, penetration, 25f);
        return bullet;
    }

    [Fact]
    public void BulletHitsShootablesAndSensorsUntilPenetrationIsSpent()
    {
        // Targets sit at z 3, 6 (the sensor), 9 and 12 along the bullet's +z path.
        var first = Box("Target A", new Vector3(0, 0, 3), Vector3.one).AddComponent<Dummy>();
        var sensor = Box("Sensor", new Vector3(0, 0, 6), Vector3.one, true).AddComponent<Dummy>();
        sensor.gameObject.layer = LayerMask.NameToLayer("Sensor");
        var second = Box("Target B", new Vector3(0, 0, 9), Vector3.one).AddComponent<Dummy>();
        var third = Box("Target C", new Vector3(0, 0, 12), Vector3.one).AddComponent<Dummy>();
        first.tag = second.tag = third.tag = "Shootable";
        sensor.tag = "Sensor";
        var bullet = FireBullet(50f, 2);
        // One frame at 100 units per second moves the bullet 2 units.
        Host.Frame();
        Near(2f, bullet.transform.position.z);
        Host.Run(0.2f);
        Assert.True(bullet == null);
        // Penetration 2 is spent on A and B. The sensor is shot but takes no damage and uses no
        // penetration, and C is never reached.
        Assert.Equal((1, 25f), (first.shots, first.damage));
        Assert.Equal((1, 0f), (sensor.shots, sensor.damage));
        Assert.Equal((1, 25f), (second.shots, second.damage));
        Assert.Equal(0, third.shots);
        // Only the two damaging hits leave an impact effect.
        Assert.Equal(2, System.Array.FindAll(Object.FindObjectsOfType<Transform>(), t => t.name == "Impact(Clone)").Length);

        Box("Wall", new Vector3(0, 0, -2), Vector3.one);
        bullet = FireBullet(50f, 5);
        // Turned to face the untagged wall behind it, the bullet stops there whatever its
        // penetration.
        bullet.transform.Rotate(new Vector3(0, 180, 0));
        Host.Run(0.06f);
        Assert.True(bullet == null);

        // With range 10, 0.08 s at 100 units per second leaves the bullet alive at z 8; it is gone
        // after the next 2-unit frame.
        bullet = FireBullet(10f, 5);
        bullet.transform.position = new Vector3(5, 0, 0);
        Host.Run(0.08f);
        Assert.True(bullet != null);
        Assert.Equal(new Vector3(5, 0, 8), bullet.transform.position);
        Host.Frame();
        Assert.True(bullet == null);

        // Target D spans z 2.1 to 3.1, the thin wall 3.1 to 3.3 and the sensor 3.2 to 4.2, so the
        // sensor starts inside the wall's depth; D and the sensor must each register exactly one
        // shot.
        sensor.transform.position = new Vector3(10, 0, 3.7f);
        Box("Thin Wall", new Vector3(10, 0, 3.2f), new Vector3(1, 1, 0.2f));
        var near = Box("Target D", new Vector3(10, 0, 2.6f), Vector3.one).AddComponent<Dummy>();
        near.tag = "Shootable";
        bullet = FireBullet(50f, 5);
        bullet.transform.position = new Vector3(10, 0, 0);
        Host.Run(0.04f);
        Assert.Equal((1, 1), (near.shots, sensor.shots));
    }

    [Fact]
    public void VaseIsPushedAwayFromTheImpact()
    {
        Floor();
        var vase = Box("Vase", new Vector3(0, 0.5f, 0), Vector3.one).AddComponent<Vase>();
        Host.Frame();
        // Start-up tags the vase as Shootable.
        Assert.Equal("Shootable", vase.tag);
        // The impact point is behind the vase at z -1, so the push goes towards +z.
        vase.OnShoot(new Vector3(0, 0.5f, -1));
        Host.Frame();
        Assert.True(vase.GetComponent<Rigidbody>().velocity.z > 10f);
        Assert.True(vase.transform.position.z > 0.1f);
    }

    [Fact]
    public void GrappleDartSticksAndTheRopePullsThePlayerUntilTriggerUp()
    {
        FPPlayer();
        // The wall's near face is at z 9.5, so a dart with a 0.2 box stops with its centre 0.1 in
        // front, at 9.4.
        Box("Wall", new Vector3(0, 2, 10), new Vector3(10, 10, 1));
        shooter.Equip(GrappleGunPrefab());
        Host.Frame();
        input.Shoot.Raise(1f);
        Host.Run(0.5f);
        var dart = Assert.Single(Object.FindObjectsOfType<GrappleDart>());
        var line = shooter.equipped.GetComponent<LineRenderer>();
        // While the dart is out, the rope runs from the dart's anchor to the muzzle.
        Assert.True(line.enabled);
        Assert.Equal(dart.ropeAnchorPoint.position, line.GetPosition(0));
        Assert.Equal(shooter.equipped.transform.Find("Muzzle Point").position, line.GetPosition(1));
        Near(9.4f, dart.transform.position.z, 0.01f);
        Vector3 stuckAt = dart.transform.position;
        // The dart stays fixed while the rope pulls the player forward.
        Host.Run(1f);
        Assert.Equal(stuckAt, dart.transform.position);
        Assert.True(fp.transform.position.z > 0.2f);

        // Releasing the trigger removes the dart and the rope, and the player stops being pulled.
        input.Shoot.End();
        Host.Frame();
        Assert.True(dart == null);
        Assert.False(line.enabled);
        float z = fp.transform.position.z;
        Host.Run(0.5f);
        Near(z, fp.transform.position.z, 0.01f);
    }

    [Fact]
    public void StickFreezesTheTargetOnTheFirstNonProjectileCollision()
    {
        Floor();
        // A box tagged Projectile sits under the falling arrow; landing on it must not freeze the
        // arrow.
        var ledge = Box("Other Arrow", new Vector3(0, 1, 0), Vector3.one);
        ledge.tag = "Projectile";
        var arrow = Box("Arrow", new Vector3(0, 3, 0), Vector3.one).AddComponent<Stick>();
        arrow.targetRigidbody = arrow.gameObject.AddComponent<Rigidbody>();
        Host.Run(1f);
        Assert.False(arrow.targetRigidbody.isKinematic);
        // With the ledge gone, the arrow falls to the floor and freezes, and the floor's name
        // appears in the log.
        ledge.SetActive(false);
        Host.Run(1f);
        Assert.True(arrow.targetRigidbody.isKinematic);
        Assert.Contains("Floor", Host.Log);
    }
}
