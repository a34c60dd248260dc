// Stand-in for Unity written for this project: the host's part of the engine. It keeps the scene,
// sends the scripts their messages, runs the frame loop and coroutines, and copies prefabs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(Object target, float due)> destroyQueue = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>host: every line Debug.Log wrote, and every error a message or coroutine threw.</summary>
        public static readonly List<string> Log = new List<string>(), Errors = new List<string>();

        /// <summary>host: marks an object as a prefab that Instantiate copies but the loop never runs.</summary>
        public static GameObject Template(GameObject go)
        {
            go.template = true;
            return go;
        }

        /// <summary>host: destroys everything and resets Time and the stand-in's statics.</summary>
        public static void Reset()
        {
            foreach (var go in objects.ToArray()) Destroy(go);
            objects.Clear();
            destroyQueue.Clear();
            Log.Clear();
            Errors.Clear();
            Time.Reset();
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            AudioListener.volume = 1f;
            Application.targetFrameRate = -1;
            LayerMask.Reset();
            Physics.Reset();
        }

        /// <summary>host: runs one frame of dt seconds (scaled by Time.timeScale).</summary>
        public static void Frame(float dt = 0.02f)
        {
            Time.Advance(dt);
            var live = Scripts();
            foreach (var b in live)
                if (!b.started && Running(b)) { b.started = true; Send(b, "Start"); }
            if (Time.deltaTime > 0f)
            {
                // FixedUpdate and the physics step run exactly once per frame, using that frame's
                // scaled time. Unity instead runs them in fixed steps of Time.fixedDeltaTime, zero
                // or more times a frame.
                Call(live, "FixedUpdate");
                Physics.Step(Time.deltaTime);
            }
            Call(live, "Update");
            foreach (var b in Scripts())
                foreach (var c in b.routines.ToArray())
                    if (c.frame < Time.frameCount && Time.time + 1e-4f >= c.until && b.routines.Contains(c)) Step(b, c);
            Call(Scripts(), "LateUpdate");
            for (var due = Due(); due.Length > 0; due = Due())
                foreach (var d in due) Destroy(d);
        }

        /// <summary>host: runs frames for the given seconds of unscaled time.</summary>
        public static void Run(float seconds, float dt = 0.02f)
        {
            for (int i = (int)Math.Round(seconds / dt); i > 0; i--) Frame(dt);
        }

        static Object[] Due()
        {
            var due = destroyQueue.Where(d => d.due <= Time.time + 1e-4f).ToArray();
            destroyQueue.RemoveAll(d => due.Contains(d));
            return due.Select(d => d.target).ToArray();
        }

        static MonoBehaviour[] Scripts() => Object.FindObjectsOfType<MonoBehaviour>();

        static bool Running(MonoBehaviour b) => b.Alive && b.enabled && b.gameObject.Live;

        static void Call(MonoBehaviour[] scripts, string message)
        {
            foreach (var b in scripts)
                if (b.started && Running(b)) Send(b, message);
        }

        /// <summary>Calls a message by name on one script, whatever its access; what it throws is logged.</summary>
        internal static void Send(MonoBehaviour b, string message, params object[] args)
        {
            var type = b.GetType();
            if (!methods.TryGetValue((type, message), out var m))
            {
                for (var t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(Members | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == message && x.GetParameters().Length <= 1);
                methods[(type, message)] = m;
            }
            if (m == null) return;
            try { m.Invoke(b, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }

        internal static void Step(MonoBehaviour b, Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Debug.LogError(e); more = false; }
            if (!more) { b.routines.Remove(c); return; }
            c.frame = Time.frameCount;
            // Any yielded value other than WaitForSeconds resumes on the next frame. In Unity,
            // WaitForFixedUpdate, WaitForEndOfFrame and a yielded coroutine each wait for their
            // own event.
            c.until = c.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0f;
        }

        internal static Component Attach(GameObject go, Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = go;
            foreach (var f in Serialized(type))
                if (f.GetValue(c) == null && f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                else if (f.GetValue(c) == null && typeof(IList).IsAssignableFrom(f.FieldType)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
            if (c is not Transform) go.components.Add(c);
            return c;
        }

        internal static void ReplaceTransform(GameObject go, Transform t)
        {
            var old = go.transform;
            t.localPosition = old.localPosition;
            t.localRotation = old.localRotation;
            t.parentTransform = old.parentTransform;
            old.parentTransform?.children.Remove(old);
            old.parentTransform?.children.Add(t);
            foreach (var child in old.children) { child.parentTransform = t; t.children.Add(child); }
            go.components[go.components.IndexOf(old)] = t;
            go.transform = t;
        }

        static IEnumerable<FieldInfo> Serialized(Type type)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(Members | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute))) yield return f;
        }

        /// <summary>Brings each script of an object and its children up to date: Awake once it is live, then OnEnable or OnDisable.</summary>
        internal static void Refresh(GameObject go)
        {
            if (go.destroyed) return;
            foreach (var b in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (b.destroyed) continue;
                if (go.Live && !b.awoken) { b.awoken = true; Send(b, "Awake"); }
                bool on = b.awoken && b.enabled && go.Live && b.Alive;
                if (on && !b.onEnabled) { b.onEnabled = true; Send(b, "OnEnable"); }
                else if (!on && b.onEnabled) { b.onEnabled = false; Send(b, "OnDisable"); }
                if (!go.Live) b.routines.Clear();
            }
            foreach (var child in go.transform.children.ToArray()) Refresh(child.gameObject);
        }

        static void Destroy(Object target)
        {
            if (target is GameObject go)
            {
                if (go.destroyed) return;
                foreach (var child in go.transform.children.ToArray()) Destroy(child.gameObject);
                foreach (var c in go.components.ToArray()) Destroy(c);
                go.destroyed = true;
                go.transform.parentTransform?.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (target is Component c && !c.destroyed && c.gameObject != null)
            {
                if (c is MonoBehaviour b)
                {
                    if (b.onEnabled) { b.onEnabled = false; Send(b, "OnDisable"); }
                    b.routines.Clear();
                    if (b.awoken) Send(b, "OnDestroy");
                }
                c.destroyed = true;
                if (c is not Transform) c.gameObject.components.Remove(c);
            }
            else if (target != null) target.destroyed = true;
        }

        /// <summary>Instantiate: copies the object and its children; references into the copy point at the copies.</summary>
        internal static GameObject Clone(GameObject original, Transform parent, bool placed, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            var copy = Copy(original, map);
            copy.name = original.name + "(Clone)";
            foreach (var pair in map.Where(p => p.Key is Component && p.Key is not Transform))
            {
                if (pair.Key is Behaviour b) ((Behaviour)pair.Value).isEnabled = b.isEnabled;
                foreach (var f in Serialized(pair.Key.GetType()))
                    f.SetValue(pair.Value, CopyValue(f.GetValue(pair.Key), map, f.GetValue(pair.Value)));
            }
            if (parent != null) copy.transform.SetParent(parent, false);
            if (placed) copy.transform.SetPositionAndRotation(position, rotation);
            Refresh(copy);
            return copy;
        }

        static GameObject Copy(GameObject original, Dictionary<Object, Object> map)
        {
            var go = new GameObject(original.name) { tag = original.tag, layer = original.layer, active = original.active };
            if (original.transform is RectTransform rect)
                ReplaceTransform(go, new RectTransform { gameObject = go, sizeDelta = rect.sizeDelta });
            go.transform.localPosition = original.transform.localPosition;
            go.transform.localRotation = original.transform.localRotation;
            map[original] = go;
            map[original.transform] = go.transform;
            foreach (var c in original.components.Where(c => c is not Transform && c.Alive))
                map[c] = Attach(go, c.GetType());
            foreach (var child in original.transform.children.Where(c => c.Alive))
            {
                var copy = Copy(child.gameObject, map);
                copy.transform.parentTransform = go.transform;
                go.transform.children.Add(copy.transform);
            }
            return go;
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, object fresh)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var copy) ? copy : o;
                case string or ValueType: return value;
                case Array a:
                    var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) array.SetValue(CopyValue(a.GetValue(i), map, null), i);
                    return array;
                case IList list:
                    var newList = (IList)Activator.CreateInstance(list.GetType());
                    foreach (var item in list) newList.Add(CopyValue(item, map, null));
                    return newList;
                // A field holding a plain class that is not a Unity object, array or list keeps
                // the value the new component built for itself. Unity's Instantiate instead copies
                // the fields of a serializable class.
                default: return fresh;
            }
        }
    }
}
