// Stand-in for Unity written for this project: box physics. Every collider is an axis-aligned box
// (rotation and scale ignored); rigidbodies fall and slide, and contacts raise trigger and
// collision messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
    public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public struct LayerMask
    {
        int mask;
        static readonly Dictionary<string, int> layers = new Dictionary<string, int>();
        static LayerMask() { Reset(); }

        public int value { get => mask; set => mask = value; }
        public static implicit operator int(LayerMask m) => m.mask;
        public static implicit operator LayerMask(int i) => new LayerMask { mask = i };

        public static int NameToLayer(string layerName)
        {
            if (!layers.TryGetValue(layerName, out int layer))
                layers[layerName] = layer = Enumerable.Range(8, 24).First(n => !layers.ContainsValue(n));
            return layer;
        }

        public static int GetMask(params string[] layerNames) => layerNames.Aggregate(0, (m, n) => m | 1 << NameToLayer(n));

        internal static void Reset()
        {
            layers.Clear();
            foreach (var (n, i) in new[] { ("Default", 0), ("TransparentFX", 1), ("Ignore Raycast", 2), ("Water", 4), ("UI", 5) }) layers[n] = i;
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform => collider == null ? null : collider.transform;
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public abstract class Collider : Component
    {
        public bool isTrigger;
        internal abstract Vector3 Center { get; }
        internal abstract Vector3 Size { get; }
        internal Vector3 Min => Center - Size / 2f;
        internal Vector3 Max => Center + Size / 2f;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody>() is Rigidbody rb) return rb;
                return null;
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Vector3 Center => transform.position + center;
        internal override Vector3 Size => size;
    }

    public class CharacterController : Collider
    {
        public float height = 2f, radius = 0.5f;
        public Vector3 center;
        internal override Vector3 Center => transform.position + center;
        internal override Vector3 Size => new Vector3(radius * 2, height, radius * 2);

        /// <summary>Moves by motion, then out of any solid box it ended up in.</summary>
        public void Move(Vector3 motion)
        {
            transform.position += motion;
            // Unlike Unity's Move, which sweeps along the path, slides and returns CollisionFlags,
            // this one jumps the full motion first and only then pushes out of overlaps. A step
            // longer than a box is thick can therefore pass straight through it.
            foreach (var solid in Physics.Colliders().Where(c => !c.isTrigger && !Physics.SameBody(this, c)))
                transform.position += Physics.PushOut(this, solid);
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public bool useGravity = true, isKinematic;
        public RigidbodyConstraints constraints;
        internal Vector3 force;

        public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force)
        {
            if (mode == ForceMode.Impulse) velocity += f / mass;
            else if (mode == ForceMode.VelocityChange) velocity += f;
            else force += mode == ForceMode.Force ? f / mass : f;
        }

        /// <summary>Pushes away from the explosion, weaker with distance; a radius of 0 gives the full force.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
        {
            Vector3 away = transform.position - explosionPosition;
            if (explosionRadius > 0 && away.magnitude > explosionRadius) return;
            float scale = explosionRadius > 0 ? 1 - away.magnitude / explosionRadius : 1;
            // upwardsModifier is ignored here, while in Unity it tilts the push upward by moving
            // the explosion centre down. Falloff is linear: a body 3 units from an explosion of
            // radius 4 gets a quarter of the force.
            AddForce((away == Vector3.zero ? Vector3.up : away.normalized) * explosionForce * scale, mode);
        }

        internal void Step(float dt)
        {
            if (isKinematic) { force = Vector3.zero; return; }
            if (useGravity) velocity += Physics.gravity * dt;
            velocity += force * dt;
            force = Vector3.zero;
            for (int i = 0; i < 3; i++)
                if (((int)constraints & (2 << i)) != 0) velocity[i] = 0;
            transform.position += velocity * dt;
            var solids = Physics.Colliders().Where(c => !c.isTrigger).ToArray();
            foreach (var own in GetComponentsInChildren<Collider>().Where(c => !c.isTrigger && c.attachedRigidbody == this))
                foreach (var solid in solids.Where(c => !Physics.SameBody(own, c)))
                {
                    Vector3 push = Physics.PushOut(own, solid);
                    transform.position += push;
                    for (int i = 0; i < 3; i++)
                        if (push[i] != 0) velocity[i] = 0;
                }
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        const int DefaultRaycastLayers = ~(1 << 2);
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Reset()
        {
            gravity = new Vector3(0, -9.81f, 0);
            touching.Clear();
        }

        internal static Collider[] Colliders() => Object.FindObjectsOfType<Collider>();

        static bool Moves(Collider c) => c is CharacterController || c.attachedRigidbody != null;

        /// <summary>Same rigidbody, or one collider's object holds the other's.</summary>
        internal static bool SameBody(Collider a, Collider b)
        {
            if (a.attachedRigidbody != null && a.attachedRigidbody == b.attachedRigidbody) return true;
            for (var t = b.transform; t != null; t = t.parent) if (t == a.transform) return true;
            for (var t = a.transform; t != null; t = t.parent) if (t == b.transform) return true;
            return false;
        }

        /// <summary>The shortest move that takes box a out of box b, or zero where they don't overlap.</summary>
        internal static Vector3 PushOut(Collider a, Collider b)
        {
            Vector3 push = Vector3.zero, aMin = a.Min, aMax = a.Max, bMin = b.Min, bMax = b.Max;
            float best = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float up = bMax[i] - aMin[i], down = aMax[i] - bMin[i];
                if (up <= 1e-5f || down <= 1e-5f) return Vector3.zero;
                if (Math.Min(up, down) < best)
                {
                    best = Math.Min(up, down);
                    push = Vector3.zero;
                    push[i] = up < down ? up : -down;
                }
            }
            return push;
        }

        static bool Touch(Collider a, Collider b)
        {
            Vector3 aMin = a.Min, aMax = a.Max, bMin = b.Min, bMax = b.Max;
            for (int i = 0; i < 3; i++)
                if (aMin[i] > bMax[i] + 1e-3f || bMin[i] > aMax[i] + 1e-3f) return false;
            return true;
        }

        static IEnumerable<Collider> Query(int layerMask, QueryTriggerInteraction q) =>
            Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && !(c.isTrigger && q == QueryTriggerInteraction.Ignore));

        /// <summary>Where the ray enters the box, or -1; a box holding the origin is not hit.</summary>
        static float Enter(Collider c, Vector3 origin, Vector3 direction)
        {
            Vector3 min = c.Min, max = c.Max;
            float near = float.MinValue, far = float.MaxValue;
            bool inside = true;
            for (int i = 0; i < 3; i++)
            {
                inside &= origin[i] > min[i] && origin[i] < max[i];
                if (Math.Abs(direction[i]) < 1e-8f)
                {
                    if (origin[i] < min[i] || origin[i] > max[i]) return -1;
                    continue;
                }
                float t0 = (min[i] - origin[i]) / direction[i], t1 = (max[i] - origin[i]) / direction[i];
                near = Math.Max(near, Math.Min(t0, t1));
                far = Math.Min(far, Math.Max(t0, t1));
            }
            return inside || near > far || far <= 1e-6f ? -1 : Math.Max(near, 0);
        }

        /// <summary>Every hit, in no set order, as in Unity.</summary>
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            direction = direction.normalized;
            if (direction == Vector3.zero) return new RaycastHit[0];
            var hits = new List<RaycastHit>();
            foreach (var c in Query(layerMask, queryTriggerInteraction))
            {
                float d = Enter(c, origin, direction);
                if (d >= 0 && d <= maxDistance) hits.Add(new RaycastHit { collider = c, distance = d, point = origin + direction * d });
            }
            return hits.ToArray();
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            var hits = RaycastAll(origin, direction, maxDistance, layerMask, queryTriggerInteraction);
            hitInfo = hits.OrderBy(h => h.distance).FirstOrDefault();
            return hits.Length > 0;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal) =>
            Raycast(origin, direction, out _, maxDistance, layerMask, queryTriggerInteraction);

        public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            foreach (var c in Query(layerMask, queryTriggerInteraction))
            {
                Vector3 min = c.Min, max = c.Max, nearest = position;
                for (int i = 0; i < 3; i++) nearest[i] = Mathf.Clamp(position[i], min[i], max[i]);
                if (Vector3.Distance(nearest, position) <= radius) return true;
            }
            return false;
        }

        /// <summary>One physics step: rigidbodies move, then contacts that began or ended raise their messages.</summary>
        internal static void Step(float dt)
        {
            foreach (var rb in Object.FindObjectsOfType<Rigidbody>())
                rb.Step(dt);
            var colliders = Colliders();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if ((Moves(a) || Moves(b)) && !SameBody(a, b) && Touch(a, b)) now.Add((a, b));
                }
            foreach (var (a, b) in now.Where(p => !touching.Contains(p)).ToArray())
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Tell(a, "OnTriggerEnter", b);
                    Tell(b, "OnTriggerEnter", a);
                }
                else if (Dynamic(a) || Dynamic(b))
                {
                    Tell(a, "OnCollisionEnter", new Collision { collider = b });
                    Tell(b, "OnCollisionEnter", new Collision { collider = a });
                }
            }
            // Only trigger pairs get an exit message; OnCollisionExit and the Stay messages, which
            // Unity also sends, are never raised by this stub.
            foreach (var (a, b) in touching.Where(p => !now.Contains(p)).ToArray())
                if ((a.isTrigger || b.isTrigger) && a.gameObject.Live && b.gameObject.Live && a.Alive && b.Alive)
                {
                    Tell(a, "OnTriggerExit", b);
                    Tell(b, "OnTriggerExit", a);
                }
            touching = now;
        }

        static bool Dynamic(Collider c) => c.attachedRigidbody is Rigidbody rb && !rb.isKinematic;

        static void Tell(Collider c, string message, object arg)
        {
            if (!c.Alive) return;
            var receivers = new List<GameObject> { c.gameObject };
            if (c.attachedRigidbody is Rigidbody rb && rb.gameObject != c.gameObject) receivers.Add(rb.gameObject);
            foreach (var go in receivers)
                foreach (var b in go.GetComponents<MonoBehaviour>()) Host.Send(b, message, arg);
        }
    }
}
