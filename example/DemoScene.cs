using TMPro;
using UnityEngine;

/// <summary>
/// Builds the parts of a scene in code as a Unity scene would hold them. Prefabs are templates,
/// clips are blank, and an object whose scripts need their fields set is built inactive and then
/// switched on, as a scene loads.
/// </summary>
public static class DemoScene
{
    public static GameObject Make(string name, Vector3 position = default, Transform parent = null)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = position;
        return go;
    }

    public static GameObject Prefab(string name) => Host.Template(new GameObject(name));

    public static GameObject Box(string name, Vector3 position, Vector3 size, bool trigger = false, Transform parent = null)
    {
        var go = Make(name, position, parent);
        var box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return go;
    }

    public static GameObject Floor() => Box("Floor", new Vector3(0, -0.5f, 0), new Vector3(40, 1, 40));

    public static AudioClip Clip(string name) => new AudioClip { name = name };

    public static GameObject TextPrefab<T>(string name, string text = "") where T : TMP_Text
    {
        var go = Prefab(name);
        go.AddComponent<RectTransform>();
        go.AddComponent<T>().text = text;
        return go;
    }

    /// <summary>The FP player with the layout FPPlayerController expects, and its modules.</summary>
    public static FPPlayerController Player(Vector3 position)
    {
        var player = new GameObject("Player") { tag = "Player", layer = 2 };
        player.SetActive(false);
        player.transform.position = position;
        player.AddComponent<CharacterController>().radius = 0.3f;
        Make("Ground Sensor", new Vector3(0, -0.9f, 0), player.transform);
        Make("Mid Sensor", Vector3.zero, player.transform);
        Make("FP Camera", new Vector3(0, 0.6f, 0), player.transform).AddComponent<Camera>();
        Make("FP UI", Vector3.zero, player.transform);
        Make("Character Model", Vector3.zero, player.transform).AddComponent<Animator>();
        var controller = player.AddComponent<FPPlayerController>();
        controller.pauseMessagePrefab = TextPrefab<TextMeshProUGUI>("Pause Message", "Paused");
        player.AddComponent<FPInteractionsModule>().cursorMessagePrefab = TextPrefab<TextMeshProUGUI>("Cursor Message");
        var reticle = Prefab("Reticle");
        reticle.AddComponent<RectTransform>();
        player.AddComponent<FPShooterModule>().reticlePrefab = reticle;
        player.AddComponent<FPCollectModule>();
        player.AddComponent<PlayerRespawn>();
        player.SetActive(true);
        return controller;
    }

    /// <summary>A pistol template with its animator, shot sound, muzzle, bullet and pickup item.</summary>
    public static Pistol PistolPrefab()
    {
        var go = Prefab("Pistol");
        go.AddComponent<Animator>();
        go.AddComponent<AudioSource>().clip = Clip("pistol shot");
        Make("MuzzlePosition", new Vector3(0, 0, 0.3f), go.transform);
        var bullet = Prefab("Bullet");
        bullet.AddComponent<Bullet>().impactParticleEffect = Prefab("Impact Effect");
        var pistol = go.AddComponent<Pistol>();
        pistol.pistolBulletPrefab = bullet;
        pistol.muzzleEffectPrefab = Prefab("Muzzle Flash");
        pistol.unaimedAccuracyMultiplier = 2f;
        pistol.itemVersionPrefab = Host.Template(PistolItem(Vector3.zero, pistol).gameObject);
        return pistol;
    }

    /// <summary>A pickup on the Interactable layer that equips the given pistol.</summary>
    public static PistolItem PistolItem(Vector3 position, Pistol pistol)
    {
        var go = Box("Pistol Pickup", position, new Vector3(0.5f, 0.5f, 0.5f));
        go.layer = LayerMask.NameToLayer("Interactable");
        var item = go.AddComponent<PistolItem>();
        item.pistolPrefab = pistol.gameObject;
        return item;
    }
}
