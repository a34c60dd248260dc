using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test builds its scene in code on a fresh stand-in scene, and fails if a script threw.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected SceneTest() { Host.Reset(); }

    public virtual void Dispose() { Assert.Empty(Host.Errors); }

    protected static GameObject Make(string name, Vector3 position = default, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        go.SetActive(active);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = position;
        return go;
    }

    protected static T Add<T>(string name, Vector3 position = default, Transform parent = null) where T : Component =>
        Make(name, position, parent).AddComponent<T>();

    protected static GameObject Box(string name, Vector3 position, Vector3 size, bool trigger = false)
    {
        var go = Make(name, position);
        var box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return go;
    }
}
