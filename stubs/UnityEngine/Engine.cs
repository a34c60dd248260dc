// Stand-in for Unity written for this project: time, logging, cursor, audio, animator, camera and
// renderers. Nothing is drawn or heard: sounds are logged by their clip's name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float timeScale = 1f;
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            deltaTime = dt * timeScale;
            time += deltaTime;
            frameCount++;
        }

        internal static void Reset()
        {
            deltaTime = time = 0f;
            timeScale = 1f;
            frameCount = 0;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Host.Log.Add("" + message);
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Host.Errors.Add("" + message);
            Console.Error.WriteLine(message);
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f) { }
    }

    public static class Gizmos
    {
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1f;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            // isPlaying stays true once Play has run, unlike Unity, where it turns false when the
            // clip ends.
            isPlaying = true;
            Debug.Log("Playing " + (clip == null ? "no clip" : clip.name));
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f) =>
            Debug.Log("Playing " + (clip == null ? "no clip" : clip.name) + " at " + position);
    }

    /// <summary>Keeps its parameters; a trigger reads as a bool, as in Unity.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool b) && b;
        /// <summary>
        /// A trigger set here stays true until ResetTrigger, unlike Unity, where a transition that
        /// uses the trigger resets it.
        /// </summary>
        public void SetTrigger(string name) => bools[name] = true;
        public void ResetTrigger(string name) => bools[name] = false;
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float f) ? f : 0f;
    }

    public class Camera : Behaviour { }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class MeshRenderer : Renderer
    {
        public Material material = new Material();
    }

    public class LineRenderer : Renderer
    {
        public float startWidth = 1f;
        public Vector3[] positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];
    }
}
