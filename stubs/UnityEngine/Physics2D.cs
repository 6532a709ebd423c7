// Stand-in for UnityEngine's 2D physics queries: box and circle colliders tested geometrically; no rigid-body simulation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        [SerializeField] int m_Mask;

        public int value { get { return m_Mask; } set { m_Mask = value; } }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { return new LayerMask { m_Mask = intVal }; }

        /// <summary>The project's layers: a name not met before gets the next free user layer (8 and up).</summary>
        public static int NameToLayer(string layerName)
        {
            // Unity returns -1 for any name not set up in the project's layers. This stub instead
            // registers an unknown name as a new layer, so GetMask sets a bit for it rather than
            // skipping it.
            int i = names.IndexOf(layerName);
            if (i >= 0 && layerName != "") return i;
            while (names.Count < 8) names.Add("");
            if (names.Count >= 32) return -1;
            names.Add(layerName);
            return names.Count - 1;
        }

        public static string LayerToName(int layer) { return layer >= 0 && layer < names.Count ? names[layer] : ""; }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
            {
                int l = NameToLayer(n);
                if (l >= 0) mask |= 1 << l;
            }
            return mask;
        }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        public bool isTrigger;
        public bool usedByEffector;

        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

        internal Vector2 WorldCenter { get { return transform.TransformPoint(offset); } }

        public virtual Bounds bounds { get { return new Bounds(WorldCenter, Vector3.zero); } }

        internal bool Queryable(int layerMask)
        {
            return enabledFlag && !destroyed && gameObject.activeInHierarchy && ((1 << gameObject.layer) & layerMask) != 0;
        }

        public bool OverlapPoint(Vector2 point) { return Distance(point) <= 0; }

        /// <summary>Signed distance from the point to the shape (negative inside).</summary>
        internal virtual float Distance(Vector2 point) { return (point - WorldCenter).magnitude; }

        internal virtual Vector2 ClosestPoint(Vector2 point) { return WorldCenter; }

        internal virtual bool OverlapsBox(Vector2 center, Vector2 size, float angle)
        {
            return Geometry.PointInBox(WorldCenter, center, size, angle);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        /// <summary>
        /// Stored only. Unity grows the box by edgeRadius with rounded corners, but bounds,
        /// Distance and the overlap tests here use the bare size.
        /// </summary>
        public float edgeRadius;
        public bool autoTiling;

        internal Vector2 WorldSize
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Vector2(size.x * Mathf.Abs(s.x), size.y * Mathf.Abs(s.y));
            }
        }

        internal float Angle { get { return transform.eulerAngles.z; } }

        public override Bounds bounds
        {
            get
            {
                Vector2 half = WorldSize * 0.5f;
                float a = Angle * Mathf.Deg2Rad, c = Mathf.Abs(Mathf.Cos(a)), s = Mathf.Abs(Mathf.Sin(a));
                Vector2 ext = new Vector2(half.x * c + half.y * s, half.x * s + half.y * c);
                return new Bounds(WorldCenter, new Vector3(ext.x * 2, ext.y * 2, 0));
            }
        }

        internal override float Distance(Vector2 point)
        {
            Vector2 local = Geometry.Rotate(point - WorldCenter, -Angle);
            Vector2 half = WorldSize * 0.5f;
            Vector2 d = new Vector2(Mathf.Abs(local.x) - half.x, Mathf.Abs(local.y) - half.y);
            Vector2 outside = new Vector2(Mathf.Max(d.x, 0), Mathf.Max(d.y, 0));
            return outside.magnitude + Mathf.Min(Mathf.Max(d.x, d.y), 0);
        }

        internal override Vector2 ClosestPoint(Vector2 point)
        {
            Vector2 local = Geometry.Rotate(point - WorldCenter, -Angle);
            Vector2 half = WorldSize * 0.5f;
            local = new Vector2(Mathf.Clamp(local.x, -half.x, half.x), Mathf.Clamp(local.y, -half.y, half.y));
            return WorldCenter + Geometry.Rotate(local, Angle);
        }

        internal override bool OverlapsBox(Vector2 center, Vector2 boxSize, float angle)
        {
            return Geometry.BoxesOverlap(WorldCenter, WorldSize, Angle, center, boxSize, angle);
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
            }
        }

        public override Bounds bounds
        {
            get { float r = WorldRadius; return new Bounds(WorldCenter, new Vector3(r * 2, r * 2, 0)); }
        }

        internal override float Distance(Vector2 point) { return (point - WorldCenter).magnitude - WorldRadius; }

        internal override Vector2 ClosestPoint(Vector2 point)
        {
            Vector2 d = point - WorldCenter;
            return d.magnitude <= WorldRadius ? point : WorldCenter + d.normalized * WorldRadius;
        }

        internal override bool OverlapsBox(Vector2 center, Vector2 size, float angle)
        {
            Vector2 local = Geometry.Rotate(WorldCenter - center, -angle);
            Vector2 half = size * 0.5f;
            Vector2 nearest = new Vector2(Mathf.Clamp(local.x, -half.x, half.x), Mathf.Clamp(local.y, -half.y, half.y));
            return (local - nearest).magnitude <= WorldRadius;
        }
    }

    public enum RigidbodyType2D
    {
        Dynamic,
        Kinematic,
        Static
    }

    /// <summary>Holds its values only: nothing is simulated.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1f;
        public bool isKinematic;
        public bool simulated = true;
        public RigidbodyType2D bodyType;

        public Vector2 position { get { return transform.position; } set { transform.position = value; } }

        /// <summary>
        /// Unity moves the body during the next physics step; here the transform jumps at once.
        /// </summary>
        public void MovePosition(Vector2 p) { transform.position = p; }
        /// <summary>
        /// Unity applies the force to the body's velocity in later physics steps. Here it is
        /// dropped and velocity is unchanged.
        /// </summary>
        public void AddForce(Vector2 force) { }
    }

    /// <summary>3D collider, present for scripts that only declare trigger callbacks; never queried.</summary>
    public class Collider : Behaviour
    {
        public bool isTrigger;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public float distance { get; internal set; }
        public float fraction { get; internal set; }
        public Vector2 centroid { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public Rigidbody2D rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }

        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    static class Geometry
    {
        internal static Vector2 Rotate(Vector2 v, float degrees)
        {
            float a = degrees * Mathf.Deg2Rad, c = Mathf.Cos(a), s = Mathf.Sin(a);
            return new Vector2(v.x * c - v.y * s, v.x * s + v.y * c);
        }

        internal static bool PointInBox(Vector2 p, Vector2 center, Vector2 size, float angle)
        {
            Vector2 local = Rotate(p - center, -angle);
            return Mathf.Abs(local.x) <= size.x * 0.5f && Mathf.Abs(local.y) <= size.y * 0.5f;
        }

        /// <summary>Separating-axis test of two oriented boxes.</summary>
        internal static bool BoxesOverlap(Vector2 c1, Vector2 s1, float a1, Vector2 c2, Vector2 s2, float a2)
        {
            Vector2[] axes = { Rotate(Vector2.right, a1), Rotate(Vector2.up, a1), Rotate(Vector2.right, a2), Rotate(Vector2.up, a2) };
            Vector2 d = c2 - c1;
            foreach (Vector2 axis in axes)
            {
                float r1 = Project(s1, a1, axis), r2 = Project(s2, a2, axis);
                if (Mathf.Abs(Vector2.Dot(d, axis)) > r1 + r2) return false;
            }
            return true;
        }

        static float Project(Vector2 size, float angle, Vector2 axis)
        {
            Vector2 ux = Rotate(Vector2.right, angle) * (size.x * 0.5f), uy = Rotate(Vector2.up, angle) * (size.y * 0.5f);
            return Mathf.Abs(Vector2.Dot(ux, axis)) + Mathf.Abs(Vector2.Dot(uy, axis));
        }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public const int AllLayers = ~0;
        public const int IgnoreRaycastLayer = 1 << 2;

        public static bool queriesHitTriggers { get; set; } = true;
        public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);

        static IEnumerable<Collider2D> Colliders(int layerMask)
        {
            foreach (Object o in Engine.FindObjects(typeof(Collider2D), false))
            {
                Collider2D c = (Collider2D)o;
                if (c.Queryable(layerMask) && (queriesHitTriggers || !c.isTrigger)) yield return c;
            }
        }

        static RaycastHit2D Hit(Collider2D c, Vector2 origin, float distance, float fraction)
        {
            // Unity reports the point on the collider's surface and the outward surface normal.
            // Here point is the collider's point nearest the sample position, which for a sample
            // inside the shape is that position itself, and the normal is then the zero vector.
            Vector2 p = c.ClosestPoint(origin);
            Vector2 n = (origin - p).normalized;
            return new RaycastHit2D { collider = c, point = p, normal = n, distance = distance, fraction = fraction, centroid = origin };
        }

        /// <summary>Sweeps a shape test from origin along direction; a zero distance is an overlap test.</summary>
        static RaycastHit2D[] Sweep(Vector2 origin, Vector2 direction, float distance, int layerMask, Func<Collider2D, Vector2, bool> overlaps)
        {
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            // Unity casts the shape continuously and over any distance. Here an infinite distance
            // becomes 1000 units, and each collider is tested only at sample points 0.05 apart,
            // spread wider once 2000 samples are reached (0.5 apart for 1000 units). A thin
            // collider between samples can therefore be missed, and the reported distance is that
            // of the first overlapping sample rather than the exact contact.
            if (float.IsInfinity(distance)) distance = 1000f;
            Vector2 dir = direction.normalized;
            int steps = distance <= 0 || dir == Vector2.zero ? 0 : Mathf.Clamp(Mathf.CeilToInt(distance / 0.05f), 1, 2000);
            foreach (Collider2D c in Colliders(layerMask))
            {
                for (int i = 0; i <= steps; i++)
                {
                    float d = steps == 0 ? 0 : distance * i / steps;
                    Vector2 at = origin + dir * d;
                    if (overlaps(c, at))
                    {
                        hits.Add(Hit(c, at, d, distance > 0 ? d / distance : 0));
                        break;
                    }
                }
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        public static RaycastHit2D[] BoxCastAll(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Sweep(origin, direction, distance, layerMask, (c, at) => c.OverlapsBox(at, size, angle));
        }

        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit2D[] hits = BoxCastAll(origin, size, angle, direction, distance, layerMask);
            return hits.Length > 0 ? hits[0] : new RaycastHit2D();
        }

        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Sweep(origin, direction, distance, layerMask, (c, at) => c.Distance(at) <= radius);
        }

        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit2D[] hits = CircleCastAll(origin, radius, direction, distance, layerMask);
            return hits.Length > 0 ? hits[0] : new RaycastHit2D();
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Sweep(origin, direction, distance, layerMask, (c, at) => c.Distance(at) <= 0);
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit2D[] hits = RaycastAll(origin, direction, distance, layerMask);
            return hits.Length > 0 ? hits[0] : new RaycastHit2D();
        }

        public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers)
        {
            return RaycastAll(start, end - start, (end - start).magnitude, layerMask);
        }

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit2D[] hits = LinecastAll(start, end, layerMask);
            return hits.Length > 0 ? hits[0] : new RaycastHit2D();
        }

        public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers)
        {
            Collider2D[] all = OverlapPointAll(point, layerMask);
            return all.Length > 0 ? all[0] : null;
        }

        /// <summary>Colliders containing the point, the last created first (drawn on top).</summary>
        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = DefaultRaycastLayers)
        {
            List<Collider2D> list = new List<Collider2D>();
            foreach (Collider2D c in Colliders(layerMask))
            {
                if (c.Distance(point) <= 0) list.Add(c);
            }
            list.Reverse();
            return list.ToArray();
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            List<Collider2D> list = new List<Collider2D>();
            foreach (Collider2D c in Colliders(layerMask))
            {
                if (c.Distance(point) <= radius) list.Add(c);
            }
            return list.ToArray();
        }
    }
}
