// Stand-in for the Unity engine: minimal physics. Box and sphere colliders at their world positions (boxes as the
// axis-aligned bounds of the rotated box); once per frame, two colliders that start to overlap send
// OnTriggerEnter(Collider) to both objects (OnTriggerExit when they part); Physics.Raycast tests a ray against them.
// Only pairs where one side has a behaviour with OnTrigger* are tested; IgnoreLayerCollision is honoured.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unity's RaycastHit also exposes point, normal and distance. Here the distance is internal,
    /// and only collider and transform are public.
    /// </summary>
    public struct RaycastHit
    {
        internal Collider m_Collider;
        internal float m_Distance;
        public Collider collider { get { return m_Collider; } }
        public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
    }

    internal struct Bounds
    {
        public Vector3 center, extents;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }
        public bool Intersects(Bounds o)
        {
            Vector3 a = min, b = max, c = o.min, d = o.max;
            return a.x <= d.x && b.x >= c.x && a.y <= d.y && b.y >= c.y && a.z <= d.z && b.z >= c.z;
        }
    }

    public class Collider : Component
    {
        public Collider() { Physics.s_Colliders.Add(this); }
        public bool enabled { get; set; } = true;
        internal virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
        internal bool Live { get { return !m_Destroyed && enabled && m_GameObject != null && m_GameObject.activeInHierarchy; } }
        internal virtual bool Sphere(out Vector3 c, out float r) { c = Vector3.zero; r = 0f; return false; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;
        internal override Bounds bounds
        {
            get
            {
                Transform t = transform;
                Vector3 e = Vector3.Scale(size * 0.5f, t.lossyScale);
                Vector3 ax = t.rotation * new Vector3(e.x, 0, 0), ay = t.rotation * new Vector3(0, e.y, 0), az = t.rotation * new Vector3(0, 0, e.z);
                Vector3 ext = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
                return new Bounds { center = t.TransformPoint(center), extents = ext };
            }
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public float radius { get; set; } = 0.5f;
        internal override bool Sphere(out Vector3 c, out float r)
        {
            Vector3 s = transform.lossyScale;
            c = transform.TransformPoint(center);
            r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            return true;
        }
        internal override Bounds bounds { get { Sphere(out Vector3 c, out float r); return new Bounds(c, Vector3.one * (2f * r)); } }
    }

    public static class Physics
    {
        internal static readonly List<Collider> s_Colliders = new List<Collider>();
        static readonly HashSet<(int, int)> s_Ignored = new HashSet<(int, int)>();
        static HashSet<(Collider, Collider)> s_Touching = new HashSet<(Collider, Collider)>();
        const int IgnoreRaycastLayer = 2;

        /// <summary>
        /// Unity's IgnoreLayerCollision takes a third argument that can turn the ignoring off
        /// again. Here a layer pair, once added, stays ignored.
        /// </summary>
        public static void IgnoreLayerCollision(int layer1, int layer2) { s_Ignored.Add((Math.Min(layer1, layer2), Math.Max(layer1, layer2))); }
        static bool Ignored(int layer1, int layer2) { return s_Ignored.Contains((Math.Min(layer1, layer2), Math.Max(layer1, layer2))); }

        static bool Overlap(Collider a, Collider b)
        {
            bool sa = a.Sphere(out Vector3 ca, out float ra), sb = b.Sphere(out Vector3 cb, out float rb);
            if (sa && sb) return (ca - cb).sqrMagnitude <= (ra + rb) * (ra + rb);
            if (sa || sb)
            {
                Vector3 c = sa ? ca : cb; float r = sa ? ra : rb;
                Bounds box = sa ? b.bounds : a.bounds;
                Vector3 mn = box.min, mx = box.max;
                Vector3 p = new Vector3(Mathf.Clamp(c.x, mn.x, mx.x), Mathf.Clamp(c.y, mn.y, mx.y), Mathf.Clamp(c.z, mn.z, mx.z));
                return (p - c).sqrMagnitude <= r * r;
            }
            // Two boxes are compared by their world axis-aligned bounds, so a rotated box overlaps
            // more than the oriented box that Unity's physics would test.
            return a.bounds.Intersects(b.bounds);
        }

        static bool HasTriggerReceiver(GameObject g)
        {
            foreach (Component c in g.m_Components)
                if (c is MonoBehaviour mb && !mb.m_Destroyed &&
                    (Engine.FindMethod(mb.GetType(), "OnTriggerEnter", 1) != null || Engine.FindMethod(mb.GetType(), "OnTriggerExit", 1) != null)) return true;
            return false;
        }

        // Once a frame: OnTriggerEnter to both sides of each pair that starts to overlap, OnTriggerExit when it ends.
        internal static void Step()
        {
            // Unlike Unity, a pair sends trigger messages without any isTrigger flag or Rigidbody,
            // and OnTriggerStay is never sent.
            s_Colliders.RemoveAll(c => c.m_Destroyed);
            List<Collider> live = s_Colliders.FindAll(c => c.Live);
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            List<Collider> receivers = live.FindAll(c => HasTriggerReceiver(c.gameObject));
            foreach (Collider a in receivers)
                foreach (Collider b in live)
                {
                    if (a == b || a.gameObject == b.gameObject) continue;
                    var key = a.GetHashCode() < b.GetHashCode() ? (a, b) : (b, a);
                    if (now.Contains(key) || Ignored(a.gameObject.layer, b.gameObject.layer)) continue;
                    if (Overlap(a, b)) now.Add(key);
                }
            HashSet<(Collider, Collider)> before = s_Touching;
            s_Touching = now;
            foreach (var p in now)
                if (!before.Contains(p)) { Send(p.Item1, "OnTriggerEnter", p.Item2); Send(p.Item2, "OnTriggerEnter", p.Item1); }
            foreach (var p in before)
                if (!now.Contains(p)) { Send(p.Item1, "OnTriggerExit", p.Item2); Send(p.Item2, "OnTriggerExit", p.Item1); }
        }

        static void Send(Collider to, string message, Collider other)
        {
            if (to.m_Destroyed || to.gameObject == null || to.gameObject.m_Destroyed) return;
            // Disabled behaviours get no message here, whereas Unity also sends trigger messages
            // to disabled MonoBehaviours.
            foreach (Component c in to.gameObject.m_Components.ToArray())
                if (c is MonoBehaviour mb && !mb.m_Destroyed && mb.enabled) Engine.Call(mb, message, other);
        }

        static bool Intersect(Ray ray, Collider c, out float dist)
        {
            dist = 0f;
            Vector3 o = ray.origin, d = ray.direction;
            if (c.Sphere(out Vector3 sc, out float r))
            {
                Vector3 m = o - sc;
                float b = Vector3.Dot(m, d), cc = Vector3.Dot(m, m) - r * r;
                if (cc > 0f && b > 0f) return false;
                float disc = b * b - cc;
                if (disc < 0f) return false;
                // A ray starting inside the sphere hits at distance 0, and the box test below does
                // the same, whereas Unity's raycast does not detect colliders that contain its
                // origin.
                dist = Math.Max(0f, -b - (float)Math.Sqrt(disc));
                return true;
            }
            Bounds bx = c.bounds;
            Vector3 mn = bx.min, mx = bx.max;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f) { if (o[i] < mn[i] || o[i] > mx[i]) return false; continue; }
                float t1 = (mn[i] - o[i]) / d[i], t2 = (mx[i] - o[i]) / d[i];
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                tmin = Math.Max(tmin, t1); tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            if (tmax < 0f) return false;
            dist = Math.Max(0f, tmin);
            return true;
        }

        // The nearest live collider the ray meets whose object passes the test, and how far along the ray.
        internal static Collider Nearest(Ray ray, Predicate<GameObject> accept, out float distance)
        {
            Collider best = null;
            distance = float.PositiveInfinity;
            s_Colliders.RemoveAll(c => c.m_Destroyed);
            foreach (Collider c in s_Colliders)
                if (c.Live && Intersect(ray, c, out float t) && t < distance && accept(c.gameObject)) { best = c; distance = t; }
            return best;
        }

        // The nearest live collider the ray meets within distance (objects on layer 2, "Ignore Raycast", are skipped).
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            hitInfo = default(RaycastHit);
            Collider c = Nearest(ray, g => g.layer != IgnoreRaycastLayer, out float t);
            if (c == null || t > distance) return false;
            hitInfo = new RaycastHit { m_Collider = c, m_Distance = t };
            return true;
        }
    }
}
