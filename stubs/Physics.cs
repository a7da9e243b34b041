// Stand-in for Unity's 3D physics, plain: Rigidbody, colliders as world-space axis-aligned boxes,
// trigger and collision messages, Physics queries and LayerMask.
//
// Layer names and which layers collide are the project's settings: the host sets them at start
// (example/ProjectSettings.cs). Here only layer 0 has a name, "Default", and every pair of layers
// collides until Physics.IgnoreLayerCollision turns it off.
// Queries (Raycast, OverlapBox, OverlapSphere) take only their mask, as in Unity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        /// <summary>The layers' names by number, as the project's Tags and Layers settings give them; the host fills them.</summary>
        public static readonly string[] names = new string[32];
        static LayerMask() { names[0] = "Default"; }
        public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64
    }

    /// <summary>Moves its object by velocity each frame, with gravity when useGravity; a kinematic body stays put.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true, isKinematic;
        public RigidbodyConstraints constraints;
        public Rigidbody() { Physics.bodies.Add(this); }
    }

    public abstract class Collider : Component
    {
        static int count;
        internal readonly int id = ++count;
        public bool enabled = true;
        public bool isTrigger;
        protected Collider() { Physics.colliders.Add(this); }
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        internal bool Live => enabled && !destroyed && gameObject.activeInHierarchy;
        internal abstract Box WorldBox();
        // A box of that local centre and size, turned with the object, as the world box around it.
        private protected Box Oriented(Vector3 localCenter, Vector3 size)
        {
            Vector3 s = transform.lossyScale, half = new Vector3(Math.Abs(s.x * size.x), Math.Abs(s.y * size.y), Math.Abs(s.z * size.z)) / 2;
            Quaternion r = transform.rotation;
            Vector3 e = Box.Abs(r * new Vector3(half.x, 0, 0)) + Box.Abs(r * new Vector3(0, half.y, 0)) + Box.Abs(r * new Vector3(0, 0, half.z));
            Vector3 c = transform.TransformPoint(localCenter);
            return new Box { min = c - e, max = c + e };
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        internal override Box WorldBox() => Oriented(center, size);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override Box WorldBox()
        {
            Vector3 s = transform.lossyScale, c = transform.TransformPoint(center);
            float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            return new Box { min = c - Vector3.one * r, max = c + Vector3.one * r };
        }
    }

    internal struct Box
    {
        public Vector3 min, max;
        public Vector3 center => (min + max) / 2;
        public static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
        // Touching counts, so a body resting on the ground stays in contact with it.
        public bool Touches(Box o) => Within(min.x, max.x, o.min.x, o.max.x) && Within(min.y, max.y, o.min.y, o.max.y) && Within(min.z, max.z, o.min.z, o.max.z);
        static bool Within(float a0, float a1, float b0, float b1) => a0 <= b1 + 1e-3f && b0 <= a1 + 1e-3f;
    }

    /// <summary>What OnCollisionEnter/Stay/Exit receive: the other collider's object.</summary>
    public class Collision
    {
        readonly Collider other;
        public GameObject gameObject => other.gameObject;
        internal Collision(Collider other) { this.other = other; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
    }

    public struct Ray { }

    /// <summary>
    /// Runs before Update each frame (as Unity's physics step does), and not while time is stopped:
    /// moves the bodies, sets them back on top of the ground, then sends the trigger and collision
    /// messages of the pairs that touch.
    /// </summary>
    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        internal static readonly List<Collider> colliders = new List<Collider>();
        // Touching pairs by collider ids (lower first): the two colliders and whether it is a trigger pair.
        static Dictionary<(int, int), (Collider a, Collider b, bool trigger)> contacts = new Dictionary<(int, int), (Collider, Collider, bool)>();
        // Which layers collide, a bit a layer: every pair, until the project's settings turn some off.
        static readonly int[] matrix = Enumerable.Repeat(~0, 32).ToArray();

        static Physics() { Engine.BeforeUpdate += Step; }

        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            matrix[layer1] &= ~(1 << layer2); matrix[layer2] &= ~(1 << layer1);
        }
        static bool Collides(int a, int b) => (matrix[a] & (1 << b)) != 0;

        static void Step()
        {
            float dt = Time.deltaTime;
            if (dt <= 0f) return;
            bodies.RemoveAll(b => b.destroyed);
            colliders.RemoveAll(c => c.destroyed);
            var live = colliders.Where(c => c.Live).ToList();
            var rb = live.ToDictionary(c => c, c => c.attachedRigidbody, ReferenceEqualityComparer.Instance);

            foreach (var b in bodies.ToList())
            {
                if (b.destroyed || b.isKinematic || !b.gameObject.activeInHierarchy) continue;
                var k = b.constraints;
                Vector3 v = b.velocity + (b.useGravity ? gravity * dt : Vector3.zero);
                if ((k & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
                if ((k & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
                if ((k & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
                b.velocity = v;
                b.transform.position += v * dt;
                if ((k & RigidbodyConstraints.FreezePositionY) != 0) continue;
                // A solid collider of the body that sank into a solid one without a body (the
                // ground), less than half its height deep or from above it this frame (a fast
                // fall), is set back on top and stops falling.
                float lift = 0f;
                foreach (var c in live.Where(c => !c.isTrigger && rb[c] == b))
                {
                    Box box = c.WorldBox();
                    foreach (var s in live)
                    {
                        if (s.isTrigger || rb[s] != null || !Collides(c.gameObject.layer, s.gameObject.layer)) continue;
                        Box g = s.WorldBox();
                        if (box.Touches(g) && box.min.y < g.max.y && (box.center.y >= g.max.y || box.min.y - v.y * dt >= g.max.y - 1e-3f))
                            lift = Math.Max(lift, g.max.y - box.min.y);
                    }
                }
                if (lift > 0f)
                {
                    b.transform.position += new Vector3(0, lift, 0);
                    if (b.velocity.y < 0f) b.velocity = new Vector3(b.velocity.x, 0f, b.velocity.z);
                }
            }

            // Pairs that touch now: at least one has a body, not the same body, layers that collide.
            var boxes = live.Select(c => c.WorldBox()).ToList();
            var now = new Dictionary<(int, int), (Collider a, Collider b, bool trigger)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i], c = live[j];
                    Rigidbody ra = rb[a], rc = rb[c];
                    if (a.gameObject == c.gameObject || (ra == null && rc == null) || (ra != null && ra == rc)) continue;
                    if (!Collides(a.gameObject.layer, c.gameObject.layer) || !boxes[i].Touches(boxes[j])) continue;
                    if (a.id > c.id) (a, c) = (c, a);
                    now[(a.id, c.id)] = (a, c, a.isTrigger || c.isTrigger);
                }
            var before = contacts;
            contacts = now;
            // A pair that stops touching (or changes kind) gets Exit; one whose collider went away simply stops.
            foreach (var p in before)
                if ((!now.TryGetValue(p.Key, out var n) || n.trigger != p.Value.trigger) && p.Value.a.Live && p.Value.b.Live)
                    Send(p.Value, "Exit");
            foreach (var p in now)
                Send(p.Value, before.TryGetValue(p.Key, out var o) && o.trigger == p.Value.trigger ? "Stay" : "Enter");
        }

        static void Send((Collider a, Collider b, bool trigger) pair, string phase)
        {
            Message(pair.a, pair.b, pair.trigger, phase);
            Message(pair.b, pair.a, pair.trigger, phase);
        }
        // By name to the receiver's scripts, if it is still there (an earlier message may have put it away).
        static void Message(Collider to, Collider other, bool trigger, string phase)
        {
            if (!to.Live) return;
            if (trigger) Engine.SendMessage(to.gameObject, "OnTrigger" + phase, other);
            else Engine.SendMessage(to.gameObject, "OnCollision" + phase, new Collision(other));
        }

        static IEnumerable<Collider> InMask(int layerMask)
        {
            colliders.RemoveAll(c => c.destroyed);
            return colliders.Where(c => c.Live && (layerMask & (1 << c.gameObject.layer)) != 0).ToList();
        }

        /// <summary>The nearest box the ray enters within maxDistance; a box the ray starts in is not hit.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            float best = float.PositiveInfinity;
            foreach (var c in InMask(layerMask))
            {
                Box b = c.WorldBox();
                float t0 = float.NegativeInfinity, t1 = float.PositiveInfinity;
                if (!Slab(origin.x, d.x, b.min.x, b.max.x, ref t0, ref t1) || !Slab(origin.y, d.y, b.min.y, b.max.y, ref t0, ref t1)
                    || !Slab(origin.z, d.z, b.min.z, b.max.z, ref t0, ref t1)) continue;
                if (t0 <= t1 && t0 >= 0f && t0 <= maxDistance && t0 < best)
                {
                    best = t0;
                    hitInfo = new RaycastHit { point = origin + d * t0, collider = c };
                }
            }
            return hitInfo.collider != null;
        }
        static bool Slab(float o, float d, float min, float max, ref float t0, ref float t1)
        {
            if (Math.Abs(d) < 1e-9f) return o >= min && o <= max;
            float a = (min - o) / d, b = (max - o) / d;
            t0 = Math.Max(t0, Math.Min(a, b)); t1 = Math.Min(t1, Math.Max(a, b));
            return true;
        }

        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask)
        {
            Vector3 e = Box.Abs(orientation * new Vector3(halfExtents.x, 0, 0)) + Box.Abs(orientation * new Vector3(0, halfExtents.y, 0))
                + Box.Abs(orientation * new Vector3(0, 0, halfExtents.z));
            var q = new Box { min = center - e, max = center + e };
            return InMask(layerMask).Where(c => c.WorldBox().Touches(q)).ToArray();
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
            => InMask(layerMask).Where(c =>
            {
                Box b = c.WorldBox();
                Vector3 p = new Vector3(Mathf.Clamp(position.x, b.min.x, b.max.x), Mathf.Clamp(position.y, b.min.y, b.max.y), Mathf.Clamp(position.z, b.min.z, b.max.z));
                return (p - position).sqrMagnitude <= radius * radius;
            }).ToArray();
    }
}
