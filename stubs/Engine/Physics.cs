// Stands in for Unity's physics: colliders as unrotated world boxes and spheres, raycasts, rigidbodies
// moved each fixed step (no gravity, no solver), and trigger/collision messages when shapes meet.
namespace UnityEngine
{
    public enum ForceMode { Impulse }

    public struct LayerMask { }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
        public Rigidbody rigidbody => collider.attachedRigidbody;
        public Transform transform => rigidbody ? rigidbody.transform : collider.transform;
    }

    // What a collision message carries: the other object.
    public class Collision { public GameObject gameObject; }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        // World centre, half extents, and the radius when the shape is a sphere (else 0).
        internal abstract (Vector3 c, Vector3 h, float r) Shape();
        internal (Vector3 c, Vector3 h, float r) Box(Vector3 center, Vector3 extents)
        {
            var s = transform.lossyScale;
            return (transform.TransformPoint(center), new Vector3(Math.Abs(s.x * extents.x), Math.Abs(s.y * extents.y), Math.Abs(s.z * extents.z)), 0);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        internal override (Vector3 c, Vector3 h, float r) Shape() => Box(center, size / 2);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override (Vector3 c, Vector3 h, float r) Shape()
        {
            var s = transform.lossyScale;
            float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            return (transform.TransformPoint(center), new Vector3(r, r, r), r);
        }
    }

    // Taken as its bounding box.
    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f, height = 2;
        public int direction = 1;
        internal override (Vector3 c, Vector3 h, float r) Shape()
        {
            float l = Math.Max(height / 2, radius);
            // With the defaults (height 2, radius 0.5, along y) the box has half extents 0.5, 1,
            // 0.5 before scale, where Unity uses the rounded capsule.
            return Box(center, new Vector3(direction == 0 ? l : radius, direction == 1 ? l : radius, direction == 2 ? l : radius));
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1, drag;
        public bool isKinematic, useGravity = true;
        public Vector3 position { get => transform.position; set => transform.position = value; }

        // A kinematic body takes no forces.
        public void AddForce(Vector3 force, ForceMode mode)
        {
            // The change of velocity is always force / mass, as Unity's Impulse mode gives; the
            // mode argument is never read.
            if (!isKinematic) velocity += force / mass;
        }

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
        {
            var p = position;
            float fall = explosionRadius > 0 ? Math.Max(0, 1 - Vector3.Distance(p, explosionPosition) / explosionRadius) : 1;
            // The upwards modifier is added to the direction before normalizing, whereas Unity
            // moves the explosion centre down by it; the falloff is linear here, so a body 3 units
            // from a radius-6 blast gets half the force.
            AddForce((p - explosionPosition + Vector3.up * upwardsModifier).normalized * (explosionForce * fall), mode);
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        static readonly Dictionary<(Collider, Collider), bool> touching = new();

        static List<Collider> Live() =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.comps.OfType<Collider>()).Where(c => c.enabled).ToList();

        // A ray that starts inside a shape does not hit it.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            var d = direction.normalized;
            if (d.sqrMagnitude == 0) return false;
            foreach (var c in Live())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float t = Enter(c.Shape(), origin, d);
                if (t >= 0 && t <= maxDistance && (hitInfo.collider is null || t < hitInfo.distance))
                    hitInfo = new RaycastHit { collider = c, distance = t, point = origin + d * t };
            }
            return hitInfo.collider is not null;
        }

        static float Enter((Vector3 c, Vector3 h, float r) s, Vector3 o, Vector3 d)
        {
            if (s.r > 0)
            {
                var oc = o - s.c;
                float b = Vector3.Dot(oc, d), disc = b * b - Vector3.Dot(oc, oc) + s.r * s.r;
                return disc < 0 ? -1 : -b - MathF.Sqrt(disc);
            }
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float oi = Axis(o, i), di = Axis(d, i), lo = Axis(s.c, i) - Axis(s.h, i), hi = Axis(s.c, i) + Axis(s.h, i);
                if (di == 0) { if (oi < lo || oi > hi) return -1; continue; }
                float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far ? near : -1;
        }

        static float Axis(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;

        static bool Overlap((Vector3 c, Vector3 h, float r) a, (Vector3 c, Vector3 h, float r) b)
        {
            if (a.r > 0 && b.r > 0) return Vector3.Distance(a.c, b.c) <= a.r + b.r;
            if (b.r > 0) (a, b) = (b, a);
            if (a.r > 0)
            {
                var lo = b.c - b.h; var hi = b.c + b.h;
                var p = new Vector3(Math.Clamp(a.c.x, lo.x, hi.x), Math.Clamp(a.c.y, lo.y, hi.y), Math.Clamp(a.c.z, lo.z, hi.z));
                return Vector3.Distance(p, a.c) <= a.r;
            }
            var d = a.c - b.c;
            return Math.Abs(d.x) <= a.h.x + b.h.x && Math.Abs(d.y) <= a.h.y + b.h.y && Math.Abs(d.z) <= a.h.z + b.h.z;
        }

        internal static void Simulate(float dt)
        {
            foreach (var g in Engine.objects.ToArray())
                if (g.activeInHierarchy)
                    foreach (var rb in g.comps.OfType<Rigidbody>())
                        if (!rb.isKinematic)
                        {
                            rb.velocity *= Math.Max(0, 1 - rb.drag * dt);
                            rb.position += rb.velocity * dt;
                        }

            var cs = Live();
            var shapes = cs.ConvertAll(c => c.Shape());
            var bodies = cs.ConvertAll(c => c.attachedRigidbody);
            var now = new Dictionary<(Collider, Collider), bool>();
            var enters = new List<(Collider, Collider, bool)>();
            for (int i = 0; i < cs.Count; i++)
                for (int j = i + 1; j < cs.Count; j++)
                {
                    Collider a = cs[i], b = cs[j];
                    Rigidbody ra = bodies[i], rb = bodies[j];
                    if (a.gameObject == b.gameObject || ra && ra == rb || !Overlap(shapes[i], shapes[j])) continue;
                    // A trigger pair is reported even when neither collider has a rigidbody,
                    // unlike Unity, which needs a rigidbody on at least one side.
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger && !(ra && !ra.isKinematic) && !(rb && !rb.isKinematic)) continue;
                    now[(a, b)] = trigger;
                    if (!touching.ContainsKey((a, b)) && !touching.ContainsKey((b, a))) enters.Add((a, b, trigger));
                }
            // Exits are found only for trigger pairs: collision pairs that part get no
            // OnCollisionExit, and no Stay messages are sent at all, unlike Unity.
            var exits = touching.Where(p => p.Value && !now.ContainsKey(p.Key) && !now.ContainsKey((p.Key.Item2, p.Key.Item1))).Select(p => p.Key).ToList();
            touching.Clear();
            foreach (var p in now) touching[p.Key] = p.Value;

            foreach (var (a, b, trigger) in enters)
            {
                if (trigger) { Send(a, "OnTriggerEnter", b); Send(b, "OnTriggerEnter", a); }
                else { Send(a, "OnCollisionEnter", new Collision { gameObject = b.gameObject }); Send(b, "OnCollisionEnter", new Collision { gameObject = a.gameObject }); }
            }
            foreach (var (a, b) in exits) { Send(a, "OnTriggerExit", b); Send(b, "OnTriggerExit", a); }
        }

        // To the collider's object, and to its rigidbody's object when that is a parent.
        static void Send(Collider to, string message, object arg)
        {
            if (!to) return;
            to.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            var rb = to.attachedRigidbody;
            if (rb && rb.gameObject != to.gameObject) rb.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }

        internal static void Clear() => touching.Clear();
    }
}
