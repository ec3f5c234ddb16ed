// Stand-in for Unity's physics types (UnityEngine): Ray, RaycastHit, Physics queries, colliders, Collision and Rigidbody, with the plain box physics described below.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezePosition = 14,
        FreezeRotation = 112,
        FreezeAll = 126,
    }

    public struct Ray
    {
        Vector3 m_Origin;
        Vector3 m_Direction;

        public Ray(Vector3 origin, Vector3 direction) { m_Origin = origin; m_Direction = direction.normalized; }

        public Vector3 origin { get { return m_Origin; } set { m_Origin = value; } }
        public Vector3 direction { get { return m_Direction; } set { m_Direction = value.normalized; } }
        public override string ToString() { return "Origin: " + m_Origin + ", Dir: " + m_Direction; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        /// <summary>
        /// Always the collider's transform here, unlike Unity, which gives the transform of the
        /// collider's attached rigidbody when there is one.
        /// </summary>
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public class Collision
    {
        public Collider collider { get; set; }
        /// <summary>
        /// Always the collider's object here, unlike Unity, which gives the object of the other
        /// side's rigidbody when it has one.
        /// </summary>
        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
    }

    public abstract class Collider : Component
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

        // The world axis-aligned box around this collider.
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        protected Bounds WorldBoundsOfLocalBox(Vector3 localCenter, Vector3 localSize)
        {
            Vector3 e = localSize * 0.5f;
            Bounds b = new Bounds(transform.TransformPoint(localCenter), Vector3.zero);
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z);
                b.Encapsulate(transform.TransformPoint(localCenter + corner));
            }
            return b;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public override Bounds bounds { get { return WorldBoundsOfLocalBox(center, size); } }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public bool useGravity = true;
        public bool isKinematic;
        public bool freezeRotation;
        public RigidbodyConstraints constraints;

        bool m_Sleeping;

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }

        // Forces change the velocity at once, as one fixed step of Unity's would.
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            m_Sleeping = false;
            switch (mode)
            {
                case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                case ForceMode.VelocityChange: velocity += force; break;
            }
        }

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            AddExplosionForce(explosionForce, explosionPosition, explosionRadius, 0f, ForceMode.Force);
        }
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
        {
            Vector3 center = position;
            Vector3 from = explosionPosition - Vector3.up * upwardsModifier;
            Vector3 d = center - from;
            float dist = (center - explosionPosition).magnitude;
            if (explosionRadius > 0f && dist > explosionRadius) return;
            float falloff = explosionRadius > 0f ? 1f - dist / explosionRadius : 1f;
            Vector3 dir = d.sqrMagnitude > 0f ? d.normalized : Vector3.up;
            AddForce(dir * (explosionForce * falloff), mode);
        }
    }

    // Plain physics: each fixed step moves the rigidbodies by their velocity (with gravity where
    // used), then sends OnTriggerEnter/OnCollisionEnter once to both sides of each pair of enabled
    // colliders whose boxes begin to overlap, and the Exit messages when they part. Raycasts and
    // overlaps test the same boxes; a ray that starts inside a box does not hit it.
    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;

        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        static readonly HashSet<KeyValuePair<Collider, Collider>> s_touching = new HashSet<KeyValuePair<Collider, Collider>>();

        static IEnumerable<Collider> Live(int layerMask)
        {
            foreach (Object o in StandIn.Runtime.FindLive(typeof(Collider)))
            {
                Collider c = (Collider)o;
                if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0) yield return c;
            }
        }

        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            foreach (Object o in StandIn.Runtime.FindLive(typeof(Rigidbody)).ToArray())
            {
                Rigidbody rb = (Rigidbody)o;
                if (rb.isKinematic) continue;
                if (rb.useGravity) rb.velocity += gravity * dt;
                // Only velocity and gravity move a body here: constraints and freezeRotation are
                // ignored and overlapping solid boxes are never pushed apart, unlike Unity, which
                // keeps frozen axes fixed and separates colliding bodies.
                rb.position += rb.velocity * dt;
            }

            Collider[] colliders = Live(AllLayers).ToArray();
            HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (a.transform.IsChildOf(b.transform) || b.transform.IsChildOf(a.transform)) continue;
                    // Any two overlapping enabled colliders get the messages here, with or without
                    // rigidbodies, unlike Unity, which sends trigger messages only when one side
                    // has a rigidbody and collision messages only when one side has a
                    // non-kinematic one.
                    if (!a.bounds.Intersects(b.bounds)) continue;
                    KeyValuePair<Collider, Collider> pair = new KeyValuePair<Collider, Collider>(a, b);
                    KeyValuePair<Collider, Collider> back = new KeyValuePair<Collider, Collider>(b, a);
                    if (s_touching.Contains(back)) pair = back;
                    now.Add(pair);
                    if (!s_touching.Contains(pair)) Contact(pair.Key, pair.Value, "Enter");
                }
            foreach (KeyValuePair<Collider, Collider> pair in s_touching.ToArray())
                if (!now.Contains(pair) && pair.Key != null && pair.Value != null) Contact(pair.Key, pair.Value, "Exit");
            s_touching.Clear();
            s_touching.UnionWith(now);
        }

        static void Contact(Collider a, Collider b, string phase)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            Send(a, b, trigger, phase);
            Send(b, a, trigger, phase);
        }

        // To the scripts on the collider's object, and on its rigidbody's object when that is another.
        static void Send(Collider self, Collider other, bool trigger, string phase)
        {
            object arg = other;
            if (!trigger)
                arg = new Collision { collider = other };
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
            List<GameObject> targets = new List<GameObject> { self.gameObject };
            Rigidbody rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject) targets.Add(rb.gameObject);
            foreach (GameObject go in targets)
                foreach (Component c in go.GetComponents<Component>())
                    if (c is MonoBehaviour m && !m.destroyed && go.activeInHierarchy) StandIn.Runtime.Message(m, message, new object[] { arg });
        }

        static bool RayBox(Vector3 origin, Vector3 dir, Bounds box, out float distance)
        {
            distance = 0f;
            if (box.Contains(origin)) return false;
            float tmin = 0f, tmax = float.MaxValue;
            Vector3 lo = box.min, hi = box.max;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(dir[i]) < 1e-8f)
                {
                    if (origin[i] < lo[i] || origin[i] > hi[i]) return false;
                    continue;
                }
                float t1 = (lo[i] - origin[i]) / dir[i], t2 = (hi[i] - origin[i]) / dir[i];
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                tmin = Mathf.Max(tmin, t1);
                tmax = Mathf.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            distance = tmin;
            return true;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            RaycastHit[] hits = RaycastAll(origin, direction, maxDistance, layerMask);
            hitInfo = default(RaycastHit);
            if (hits.Length == 0) return false;
            hitInfo = hits[0];
            for (int i = 1; i < hits.Length; i++) if (hits[i].distance < hitInfo.distance) hitInfo = hits[i];
            return true;
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, DefaultRaycastLayers); }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance) { return RaycastAll(origin, direction, maxDistance, DefaultRaycastLayers); }
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            Vector3 dir = direction.normalized;
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider c in Live(layerMask))
            {
                float d;
                if (RayBox(origin, dir, c.bounds, out d) && d <= maxDistance)
                    hits.Add(new RaycastHit { collider = c, distance = d, point = origin + dir * d });
            }
            return hits.ToArray();
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            return Live(layerMask).Where(c => (c.bounds.ClosestPoint(position) - position).sqrMagnitude <= radius * radius).ToArray();
        }
    }
}
