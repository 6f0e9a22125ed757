// Stand-in for Unity's physics (Collider, BoxCollider, SphereCollider, Rigidbody, Physics, RaycastHit, Collision):
// not Unity's code, and kept plain. Raycasts and overlaps test enabled box and sphere colliders; each fixed step
// moves the non-kinematic rigidbodies by their velocity, sends the trigger messages for overlaps and
// OnCollisionEnter for solid contacts, and bounces a moving sphere off the solid collider it meets.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody rb = t.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }
        internal bool Live { get { return !destroyed && enabled && gameObject.activeInHierarchy && !gameObject.isAsset; } }
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
        /// <summary>The point of the collider nearest to p (p itself when inside).</summary>
        internal virtual Vector3 Closest(Vector3 p) { return transform.position; }
        internal virtual bool Raycast(Ray ray, float max, out float distance) { distance = 0; return false; }
    }

    public partial class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        Vector3 HalfExtents { get { Vector3 s = Vector3.Scale(transform.lossyScale, size) * 0.5f; return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); } }
        Vector3 WorldCenter { get { return transform.TransformPoint(center); } }

        public override Bounds bounds
        {
            get
            {
                Vector3 h = HalfExtents;
                Quaternion r = transform.rotation;
                Vector3 e = Vector3.zero;
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = r * new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z);
                    e = Vector3.Max(e, new Vector3(Math.Abs(corner.x), Math.Abs(corner.y), Math.Abs(corner.z)));
                }
                return new Bounds(WorldCenter, e * 2f);
            }
        }

        internal override Vector3 Closest(Vector3 p)
        {
            Quaternion r = transform.rotation;
            Vector3 h = HalfExtents, c = WorldCenter;
            Vector3 local = Quaternion.Inverse(r) * (p - c);
            local = new Vector3(Mathf.Clamp(local.x, -h.x, h.x), Mathf.Clamp(local.y, -h.y, h.y), Mathf.Clamp(local.z, -h.z, h.z));
            return c + r * local;
        }

        internal override bool Raycast(Ray ray, float max, out float distance)
        {
            Quaternion inv = Quaternion.Inverse(transform.rotation);
            Vector3 h = HalfExtents;
            Vector3 o = inv * (ray.origin - WorldCenter), d = inv * ray.direction;
            float tMin = 0f, tMax = max;
            distance = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < -h[i] || o[i] > h[i]) return false;
                    continue;
                }
                float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
                if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
                if (t1 > tMin) tMin = t1;
                tMax = Math.Min(tMax, t2);
                if (tMin > tMax) return false;
            }
            // A ray that starts inside the box hits at distance 0, because tMin starts at 0.
            // Unity's raycasts do not detect a collider whose inside holds the ray's origin.
            distance = tMin;
            return true;
        }
    }

    public partial class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        internal float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
        internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
        public override Bounds bounds { get { return new Bounds(WorldCenter, Vector3.one * WorldRadius * 2f); } }

        internal override Vector3 Closest(Vector3 p)
        {
            Vector3 c = WorldCenter, d = p - c;
            float r = WorldRadius;
            return d.sqrMagnitude <= r * r ? p : c + d.normalized * r;
        }

        internal override bool Raycast(Ray ray, float max, out float distance)
        {
            Vector3 oc = ray.origin - WorldCenter;
            float r = WorldRadius;
            float b = Vector3.Dot(oc, ray.direction), q = oc.sqrMagnitude - r * r;
            distance = 0f;
            float disc = b * b - q;
            if (disc < 0f) return false;
            float t = -b - (float)Math.Sqrt(disc);
            // A ray that starts inside the sphere is reported as a hit at distance 0 here, whereas
            // Unity's raycasts skip colliders that contain the ray's origin.
            if (t < 0f) t = 0f;
            if (t > max) return false;
            distance = t;
            return true;
        }
    }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public partial class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool isKinematic;
        public bool useGravity = true;
        public float drag;
        public float angularDrag = 0.05f;
        public float mass = 1f;
        public bool freezeRotation;

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            switch (mode)
            {
                case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic || freezeRotation) return;
            // Torque is divided by mass here, unlike Unity, which divides it by the body's inertia
            // tensor, so here a body's size and shape make no difference to its spin.
            angularVelocity += mode == ForceMode.Impulse || mode == ForceMode.VelocityChange ? torque / mass : torque / mass * Time.fixedDeltaTime;
        }
        /// <summary>A push away from the centre, fading to nothing at the radius.</summary>
        public void AddExplosionForce(float force, Vector3 explosionPosition, float radius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
        {
            Vector3 d = transform.position - explosionPosition;
            float dist = d.magnitude;
            if (radius > 0f && dist > radius) return;
            float fade = radius > 0f ? 1f - dist / radius : 1f;
            // upwardsModifier is ignored, unlike Unity, where it shifts the explosion point down
            // so the push gains lift.
            AddForce(d.normalized * force * fade, mode);
        }
    }

    public partial struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public partial class Collision
    {
        public Collider collider;
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public static partial class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        public const int DefaultRaycastLayers = ~(1 << 2);
        static readonly HashSet<long> ignored = new HashSet<long>();
        static HashSet<long> triggerPairs = new HashSet<long>(), contactPairs = new HashSet<long>();
        static readonly Dictionary<long, KeyValuePair<Collider, Collider>> pairColliders = new Dictionary<long, KeyValuePair<Collider, Collider>>();

        static long Key(Collider a, Collider b)
        {
            long x = a.GetInstanceID(), y = b.GetInstanceID();
            return x < y ? (x << 32) | y : (y << 32) | x;
        }
        internal static void Reset() { ignored.Clear(); triggerPairs.Clear(); contactPairs.Clear(); pairColliders.Clear(); }

        public static void IgnoreCollision(Collider a, Collider b, bool ignore = true)
        {
            if (a == null || b == null) return;
            if (ignore) ignored.Add(Key(a, b)); else ignored.Remove(Key(a, b));
        }

        static List<Collider> Colliders()
        {
            List<Collider> list = new List<Collider>();
            foreach (GameObject go in Engine.SceneObjects())
            {
                foreach (Component c in go.components)
                {
                    Collider col = c as Collider;
                    if (col != null && col.Live) list.Add(col);
                }
            }
            return list;
        }

        public static bool Raycast(Ray ray, out RaycastHit hit, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hit = new RaycastHit();
            float best = distance;
            bool found = false;
            foreach (Collider c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float d;
                if (c.Raycast(ray, best, out d) && (!found || d < best))
                {
                    best = d;
                    found = true;
                    hit = new RaycastHit { collider = c, point = ray.GetPoint(d) };
                }
            }
            return found;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = ~0)
        {
            List<Collider> list = new List<Collider>();
            foreach (Collider c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && (c.Closest(position) - position).sqrMagnitude <= radius * radius) list.Add(c);
            }
            return list.ToArray();
        }

        /// <summary>How far a sphere (centre, radius) sinks into the collider, and the way out.</summary>
        static bool Penetration(Vector3 centre, float radius, Collider other, out Vector3 normal, out float depth)
        {
            Vector3 p = other.Closest(centre);
            Vector3 d = centre - p;
            float dist = d.magnitude;
            normal = Vector3.zero;
            depth = 0f;
            if (dist >= radius) return false;
            if (dist > 1e-5f)
            {
                normal = d / dist;
                depth = radius - dist;
                return true;
            }
            // the centre is inside: leave by the nearest face of the box, or straight out of the sphere
            Bounds b = other.bounds;
            Vector3 lo = centre - b.min, hi = b.max - centre;
            float[] gaps = { lo.x, hi.x, lo.y, hi.y };
            Vector3[] ways = { Vector3.left, Vector3.right, Vector3.down, Vector3.up };
            int k = 0;
            for (int i = 1; i < 4; i++) if (gaps[i] < gaps[k]) k = i;
            normal = ways[k];
            depth = gaps[k] + radius;
            return true;
        }

        static bool Overlap(Collider a, Collider b)
        {
            SphereCollider sa = a as SphereCollider, sb = b as SphereCollider;
            Vector3 n;
            float depth;
            if (sa != null) return Penetration(sa.WorldCenter, sa.WorldRadius, b, out n, out depth);
            if (sb != null) return Penetration(sb.WorldCenter, sb.WorldRadius, a, out n, out depth);
            return a.bounds.Intersects(b.bounds);
        }

        /// <summary>One fixed step: move the bodies, bounce spheres off solid colliders, send the messages.</summary>
        internal static void Step(float dt)
        {
            List<Collider> all = Colliders();
            HashSet<long> contactsNow = new HashSet<long>();
            List<KeyValuePair<Collider, Collision>> enters = new List<KeyValuePair<Collider, Collision>>();
            foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>())
            {
                if (rb.isKinematic || rb.gameObject.isAsset) continue;
                if (rb.useGravity) rb.velocity += gravity * dt;
                if (rb.drag > 0f) rb.velocity *= Math.Max(0f, 1f - rb.drag * dt);
                if (rb.angularVelocity != Vector3.zero && !rb.freezeRotation)
                {
                    rb.transform.rotation = Quaternion.AngleAxis(rb.angularVelocity.magnitude * dt * Mathf.Rad2Deg, rb.angularVelocity) * rb.transform.rotation;
                    if (rb.angularDrag > 0f) rb.angularVelocity *= Math.Max(0f, 1f - rb.angularDrag * dt);
                }
                SphereCollider sphere = rb.GetComponent<SphereCollider>();
                Vector3 move = rb.velocity * dt;
                // A body without a live, solid sphere collider only moves by its velocity and
                // passes through every collider. It gets no contact response and no
                // OnCollisionEnter, while Unity would also collide boxes and other shapes.
                if (sphere == null || !sphere.Live || sphere.isTrigger)
                {
                    rb.transform.position += move;
                    continue;
                }
                // move in short steps so that a fast ball cannot pass through a thin wall
                float r = sphere.WorldRadius;
                int steps = Math.Max(1, (int)Math.Ceiling(move.magnitude / Math.Max(r * 0.5f, 1e-3f)));
                for (int s = 0; s < steps; s++)
                {
                    rb.transform.position += rb.velocity * (dt / steps);
                    foreach (Collider other in all)
                    {
                        if (other.isTrigger || other.attachedRigidbody == rb || !other.Live || !sphere.Live) continue;
                        long key = Key(sphere, other);
                        if (ignored.Contains(key)) continue;
                        Vector3 n;
                        float depth;
                        if (!Penetration(sphere.WorldCenter, r, other, out n, out depth)) continue;
                        rb.transform.position += n * depth;
                        // The velocity is mirrored at full speed, so every bounce is perfectly
                        // elastic. Unity's default physics material has zero bounciness and would
                        // instead stop the motion into the surface.
                        if (Vector3.Dot(rb.velocity, n) < 0f) rb.velocity = Vector3.Reflect(rb.velocity, n);
                        if (contactsNow.Add(key) && !contactPairs.Contains(key))
                        {
                            enters.Add(new KeyValuePair<Collider, Collision>(other, new Collision { collider = sphere }));
                            enters.Add(new KeyValuePair<Collider, Collision>(sphere, new Collision { collider = other }));
                        }
                    }
                }
            }
            // a contact lasts while the sphere still touches the collider
            foreach (long key in contactPairs)
            {
                KeyValuePair<Collider, Collider> pair;
                if (contactsNow.Contains(key) || !pairColliders.TryGetValue(key, out pair)) continue;
                if (pair.Key.Live && pair.Value.Live && Touching(pair.Key, pair.Value)) contactsNow.Add(key);
            }
            foreach (var e in enters) pairColliders[Key(e.Key, e.Value.collider)] = new KeyValuePair<Collider, Collider>(e.Key, e.Value.collider);
            contactPairs = contactsNow;
            // Only OnCollisionEnter is sent; Unity also sends OnCollisionStay and OnCollisionExit,
            // which no object here ever receives.
            foreach (var e in enters) Send(e.Key, "OnCollisionEnter", e.Value);
            Triggers(all);
        }

        static bool Touching(Collider a, Collider b)
        {
            SphereCollider s = a as SphereCollider ?? b as SphereCollider;
            Collider other = s == a ? b : a;
            if (s == null) return a.bounds.Intersects(b.bounds);
            Vector3 n;
            float depth;
            return Penetration(s.WorldCenter, s.WorldRadius * 1.05f, other, out n, out depth);
        }

        /// <summary>Enter, Stay and Exit for overlaps where one side is a trigger and one has a rigidbody.</summary>
        static void Triggers(List<Collider> all)
        {
            HashSet<long> now = new HashSet<long>();
            List<KeyValuePair<Collider, Collider>> enter = new List<KeyValuePair<Collider, Collider>>(), stay = new List<KeyValuePair<Collider, Collider>>();
            List<Collider> bodies = all.FindAll(c => c.attachedRigidbody != null);
            foreach (Collider a in bodies)
            {
                foreach (Collider b in all)
                {
                    if (a == b || !(a.isTrigger || b.isTrigger)) continue;
                    if (b.attachedRigidbody != null && b.GetInstanceID() < a.GetInstanceID()) continue;
                    if (a.attachedRigidbody == b.attachedRigidbody) continue;
                    long key = Key(a, b);
                    if (now.Contains(key) || !Overlap(a, b)) continue;
                    now.Add(key);
                    pairColliders[key] = new KeyValuePair<Collider, Collider>(a, b);
                    (triggerPairs.Contains(key) ? stay : enter).Add(new KeyValuePair<Collider, Collider>(a, b));
                }
            }
            List<KeyValuePair<Collider, Collider>> exit = new List<KeyValuePair<Collider, Collider>>();
            foreach (long key in triggerPairs)
            {
                KeyValuePair<Collider, Collider> pair;
                if (!now.Contains(key) && pairColliders.TryGetValue(key, out pair)) exit.Add(pair);
            }
            triggerPairs = now;
            foreach (var p in enter) Pair(p, "OnTriggerEnter");
            foreach (var p in stay) Pair(p, "OnTriggerStay");
            foreach (var p in exit) Pair(p, "OnTriggerExit");
        }

        static void Pair(KeyValuePair<Collider, Collider> p, string message)
        {
            if (!p.Key.destroyed && !p.Value.destroyed) Send(p.Key, message, p.Value);
            if (!p.Key.destroyed && !p.Value.destroyed) Send(p.Value, message, p.Key);
        }

        /// <summary>To the collider's object, and to its rigidbody's object when that is another.</summary>
        static void Send(Collider to, string message, object value)
        {
            Engine.Notify(to.gameObject, message, value);
            Rigidbody rb = to.attachedRigidbody;
            if (rb != null && rb.gameObject != to.gameObject) Engine.Notify(rb.gameObject, message, value);
        }
    }
}
