// Stand-in for the Unity engine: plain physics with no physics engine. Bodies move by their
// velocity and fall, colliders are boxes around their objects, a falling body stops on a solid
// collider beneath it and at the side of a solid collider that it moves into, and pairs that start
// to overlap get OnTriggerEnter or OnCollisionEnter.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Impulse }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1;
        public bool isKinematic;

        /// <summary>A force is scaled by the frame time and the mass, an impulse by the mass.</summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (!isKinematic) velocity += (mode == ForceMode.Impulse ? force : force * Engine.frameTime) / mass;
        }

        public void AddTorque(Vector3 torque)
        {
            // Torque is divided by the mass here, where Unity divides it by the body's inertia
            // tensor.
            if (!isKinematic) angularVelocity += torque * Engine.frameTime / mass;
        }
    }

    public abstract class Collider : Component
    {
        static int count;
        internal int id = ++count;
        internal Vector3 min, max;

        public bool isTrigger;
        public bool enabled = true;

        internal Rigidbody attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                    if (t.gameObject.GetComponent<Rigidbody>() is Rigidbody rb) return rb;
                return null;
            }
        }

        /// <summary>A copy is a collider of its own, with an id of its own.</summary>
        internal override Component CloneFor(GameObject owner)
        {
            var c = (Collider)base.CloneFor(owner);
            c.id = ++count;
            return c;
        }

        internal abstract Vector3 HalfSize(Vector3 scale);
        internal abstract Vector3 Center { get; }

        internal void UpdateBounds()
        {
            Vector3 scale = transform.lossyScale, half = HalfSize(new Vector3(Math.Abs(scale.x), Math.Abs(scale.y), Math.Abs(scale.z)));
            Vector3 c = transform.position + Vector3.Scale(Center, scale);
            min = c - half;
            max = c + half;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Vector3 Center => center;
        internal override Vector3 HalfSize(Vector3 scale) => Vector3.Scale(size, scale) / 2;
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override Vector3 Center => center;
        internal override Vector3 HalfSize(Vector3 scale)
        {
            float r = radius * Math.Max(scale.x, Math.Max(scale.y, scale.z));
            return new Vector3(r, r, r);
        }
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    public static class Physics
    {
        const float gravity = -9.81f, touch = 1e-4f, landing = 0.05f;
        static readonly bool[,] ignoredLayers = new bool[32, 32];
        static readonly HashSet<(Collider, Collider)> ignoredPairs = new HashSet<(Collider, Collider)>();
        static HashSet<(int, int)> touching = new HashSet<(int, int)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            ignoredLayers[layer1, layer2] = ignoredLayers[layer2, layer1] = ignore;
        }

        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
        {
            if (ignore) ignoredPairs.Add((collider1, collider2));
            else ignoredPairs.Remove((collider1, collider2));
        }

        /// <summary>The colliders, triggers too, whose box the sphere touches.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            var hits = new List<Collider>();
            foreach (var c in Active())
            {
                c.UpdateBounds();
                // A sphere collider is tested by its box here, so a point near a box corner can
                // count as a hit outside the sphere that Unity would test.
                float dx = Math.Max(c.min.x - position.x, Math.Max(0, position.x - c.max.x));
                float dy = Math.Max(c.min.y - position.y, Math.Max(0, position.y - c.max.y));
                float dz = Math.Max(c.min.z - position.z, Math.Max(0, position.z - c.max.z));
                if (dx * dx + dy * dy + dz * dz <= radius * radius) hits.Add(c);
            }
            return hits.ToArray();
        }

        static List<Collider> Active() =>
            Engine.components.OfType<Collider>().Where(c => c.enabled && !c.destroyed && c.gameObject.activeInHierarchy).ToList();

        internal static void Clear()
        {
            ignoredPairs.Clear();
            touching.Clear();
        }

        static bool Ignored(Collider a, Collider b) =>
            ignoredLayers[a.gameObject.layer, b.gameObject.layer] || ignoredPairs.Contains((a, b)) || ignoredPairs.Contains((b, a));

        internal static void Simulate()
        {
            float dt = Engine.frameTime;
            var colliders = Active();
            var bodies = Engine.components.OfType<Rigidbody>().Where(b => !b.isKinematic && b.gameObject.activeInHierarchy).ToList();
            var bottoms = new Dictionary<Rigidbody, float>();
            var before = new Dictionary<Collider, (Vector3, Vector3)>();
            foreach (var c in colliders.Where(c => !c.isTrigger))
            {
                c.UpdateBounds();
                before[c] = (c.min, c.max);
                if (c.attachedRigidbody is Rigidbody rb)
                    bottoms[rb] = bottoms.TryGetValue(rb, out var y) ? Math.Min(y, c.min.y) : c.min.y;
            }
            foreach (var b in bodies)
            {
                // Every active non-kinematic body falls, as this stub has no useGravity to turn
                // that off the way Unity's Rigidbody can.
                b.velocity.y += gravity * dt;
                b.transform.position += b.velocity * dt;
            }

            // Pairs of solid colliders that touch, each both ways round.
            var solids = Pairs(colliders).Where(p => !p.Item1.isTrigger && !p.Item2.isTrigger && !Ignored(p.Item1, p.Item2))
                .SelectMany(p => new[] { p, (p.Item2, p.Item1) }).ToList();

            // A falling body whose bottom was above a solid collider's top, or whose centre is, comes
            // to rest on it.
            foreach (var (lower, upper) in solids)
            {
                var rb = upper.attachedRigidbody;
                if (rb == null || rb.isKinematic || rb == lower.attachedRigidbody || rb.velocity.y > 0) continue;
                bool above = bottoms.TryGetValue(rb, out var was) && was >= lower.max.y - landing;
                if (!above && (upper.min.y + upper.max.y) / 2 < lower.max.y) continue;
                rb.transform.position += new Vector3(0, lower.max.y - upper.min.y, 0);
                // Only the vertical speed stops, and the sideways speed is kept with no friction,
                // so a body that lands while sliding slides on, where Unity's default friction
                // slows it.
                rb.velocity.y = 0;
                upper.UpdateBounds();
            }

            // A body that moves into the side of a solid with no moving body of its own, such as a
            // wall, is put back at the face that it came through and stops going into it.
            foreach (var (solid, mover) in solids)
            {
                var rb = mover.attachedRigidbody;
                // A body is not pushed sideways out of another non-kinematic body here, so the two
                // can pass into each other side by side, where Unity separates them.
                if (rb == null || rb.isKinematic || solid.attachedRigidbody is Rigidbody own && !own.isKinematic) continue;
                Vector3 lo = mover.max - solid.min, hi = solid.max - mover.min;
                if (Math.Min(lo.x, hi.x) <= touch || Math.Min(lo.y, hi.y) <= touch || Math.Min(lo.z, hi.z) <= touch) continue;
                var (wasMin, wasMax) = before[mover];
                float x = wasMax.x <= solid.min.x + touch ? -lo.x : wasMin.x >= solid.max.x - touch ? hi.x : 0;
                float z = wasMax.z <= solid.min.z + touch ? -lo.z : wasMin.z >= solid.max.z - touch ? hi.z : 0;
                if (x == 0 && z == 0) continue;
                var push = z == 0 || x != 0 && Math.Abs(x) < Math.Abs(z) ? new Vector3(x, 0, 0) : new Vector3(0, 0, z);
                rb.transform.position += push;
                if (push.x * rb.velocity.x < 0) rb.velocity.x = 0;
                if (push.z * rb.velocity.z < 0) rb.velocity.z = 0;
                mover.UpdateBounds();
            }

            var now = new HashSet<(int, int)>();
            foreach (var (a, b) in Pairs(colliders))
            {
                Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                bool trigger = a.isTrigger || b.isTrigger;
                if ((ra != null && ra == rb) || Ignored(a, b)) continue;
                if (trigger ? ra == null && rb == null : (ra == null || ra.isKinematic) && (rb == null || rb.isKinematic)) continue;
                var key = a.id < b.id ? (a.id, b.id) : (b.id, a.id);
                now.Add(key);
                if (touching.Contains(key) || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) continue;
                if (trigger)
                {
                    Engine.SendToObject(a.gameObject, "OnTriggerEnter", b);
                    Engine.SendToObject(b.gameObject, "OnTriggerEnter", a);
                }
                else
                {
                    Engine.SendToObject(a.gameObject, "OnCollisionEnter", new Collision { gameObject = rb?.gameObject ?? b.gameObject });
                    Engine.SendToObject(b.gameObject, "OnCollisionEnter", new Collision { gameObject = ra?.gameObject ?? a.gameObject });
                }
            }
            // Only the Enter messages are sent, and no Stay or Exit message follows while a pair
            // stays together or after it parts, as Unity would send.
            touching = now;
        }

        /// <summary>Pairs of boxes that overlap or touch, found by sorting on x.</summary>
        static List<(Collider, Collider)> Pairs(List<Collider> colliders)
        {
            foreach (var c in colliders) c.UpdateBounds();
            var sorted = colliders.OrderBy(c => c.min.x).ThenBy(c => c.id).ToList();
            var pairs = new List<(Collider, Collider)>();
            for (int i = 0; i < sorted.Count; i++)
            {
                var a = sorted[i];
                for (int j = i + 1; j < sorted.Count && sorted[j].min.x <= a.max.x + touch; j++)
                {
                    var b = sorted[j];
                    if (a.gameObject != b.gameObject &&
                        b.min.y <= a.max.y + touch && a.min.y <= b.max.y + touch &&
                        b.min.z <= a.max.z + touch && a.min.z <= b.max.z + touch)
                        pairs.Add((a, b));
                }
            }
            return pairs;
        }
    }
}
