// Stand-in for Unity written for this project: objects, components, scripts and transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        internal bool destroyed;

        internal virtual bool Alive => !destroyed;
        public virtual string name { get => objectName; set => objectName = value; }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || !o.Alive;
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && IsNull(this);
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Unity puts the namespace-qualified type name in the parentheses, as in
        /// UnityEngine.GameObject; this stub uses only the short type name.
        /// </summary>
        public override string ToString() => name + " (" + GetType().Name + ")";

        public static GameObject Instantiate(GameObject original) => Host.Clone(original, null, false, default, default);
        public static GameObject Instantiate(GameObject original, Transform parent) => Host.Clone(original, parent, false, default, default);
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) => Host.Clone(original, null, true, position, rotation);

        /// <summary>host: the components of a type on every live object.</summary>
        public static T[] FindObjectsOfType<T>() => Host.objects.Where(o => o.Live).SelectMany(o => o.GetComponents<T>()).ToArray();

        /// <summary>Takes effect at the end of the frame, or t seconds of scaled time later.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj) Host.destroyQueue.Add((obj, Time.time + t));
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal bool active = true, template;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; internal set; }

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Host.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool IsTemplate => template || (transform.parent != null && transform.parent.gameObject.IsTemplate);
        internal bool Live => Alive && activeInHierarchy && !IsTemplate;

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Host.Refresh(this);
        }

        /// <summary>
        /// Any string is simply compared here, whereas Unity reports an error when the tag is not
        /// defined in the project's tag list.
        /// </summary>
        public bool CompareTag(string t) => tag == t;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!r.m_Type0.IsAbstract && GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            var c = Host.Attach(this, type);
            if (c is Transform t) Host.ReplaceTransform(this, t);
            if (c is MonoBehaviour) Host.Refresh(this);
            return c;
        }

        internal Component GetComponent(Type type) => components.FirstOrDefault(c => c.Alive && type.IsInstanceOfType(c));
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault(c => ((Component)(object)c).Alive);
        public T[] GetComponents<T>() => components.OfType<T>().Where(c => ((Component)(object)c).Alive).ToArray();
        public bool TryGetComponent<T>(out T component) => (component = GetComponent<T>()) != null;
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            if (activeInHierarchy) found.AddRange(GetComponents<T>());
            foreach (var child in transform.children) found.AddRange(child.gameObject.GetComponentsInChildren<T>());
            return found.ToArray();
        }

        /// <summary>Calls the named method on every script of this object, as Unity's Animator events do.</summary>
        public void SendMessage(string methodName)
        {
            foreach (var b in components.OfType<MonoBehaviour>().ToArray()) Host.Send(b, methodName);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal override bool Alive => !destroyed && gameObject != null && !gameObject.destroyed;
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public bool CompareTag(string t) => gameObject.CompareTag(t);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public bool TryGetComponent<T>(out T component) => gameObject.TryGetComponent(out component);
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public void SendMessage(string methodName) => gameObject.SendMessage(methodName);
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true;
        public bool enabled
        {
            get => isEnabled;
            set { if (isEnabled == value) return; isEnabled = value; if (this is MonoBehaviour) Host.Refresh(gameObject); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, onEnabled;
        internal readonly List<Coroutine> routines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { routine = routine };
            routines.Add(c);
            Host.Step(this, c);
            return c;
        }

        public void StopAllCoroutines() => routines.Clear();
    }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal int frame;
        internal float until;
    }

    public sealed class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent { get => parentTransform; set => SetParent(value); }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 p = position;
            Quaternion r = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays) SetPositionAndRotation(p, r);
            Host.Refresh(gameObject);
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 up => rotation * Vector3.up;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 forward => rotation * Vector3.forward;

        public void SetPositionAndRotation(Vector3 p, Quaternion r)
        {
            rotation = r;
            position = p;
        }

        /// <summary>A direct child by name, or null.</summary>
        public Transform Find(string childName) => children.FirstOrDefault(c => c.Alive && c.name == childName);

        public void Translate(Vector3 translation) => position += rotation * translation;
        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class SpaceAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
