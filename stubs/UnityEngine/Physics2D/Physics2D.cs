// Stand-in for the Unity engine: Physics2D queries. They test the world-space shapes of the enabled colliders
// on active, live objects (layer mask and depth range as the engine applies them). Results come in order of
// distance along the ray; colliders hit at the same distance keep the order of the scene's objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics2D
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        public static bool queriesHitTriggers { get; set; } = true;

        public static bool queriesStartInColliders { get; set; } = true;

        /// <summary>The colliders a query may hit: enabled, on live active objects, in the mask and depth range.</summary>
        private static IEnumerable<Collider2D> Candidates(int layerMask, float minDepth, float maxDepth)
        {
            foreach (Object o in Engine.FindObjects(typeof(Collider2D), false))
            {
                Collider2D c = (Collider2D)o;
                if (!c.enabled || c.gameObject == null || !c.gameObject.activeInHierarchy) continue;
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (c.isTrigger && !queriesHitTriggers) continue;
                float z = c.transform.position.z;
                if (z < minDepth || z > maxDepth) continue;
                yield return c;
            }
        }

        private static RaycastHit2D MakeHit(Collider2D c, Vector2 point, Vector2 normal, float distance, float fraction)
        {
            RaycastHit2D hit = new RaycastHit2D();
            hit.m_Collider = c;
            hit.m_Point = point;
            hit.m_Normal = normal;
            hit.m_Centroid = point;
            hit.m_Distance = distance;
            hit.m_Fraction = fraction;
            return hit;
        }

        private static RaycastHit2D[] Sorted(List<RaycastHit2D> hits)
        {
            // OrderBy is a stable sort: equal distances keep the scene order.
            return hits.OrderBy(h => h.distance).ToArray();
        }

        // --- Raycast ---------------------------------------------------------------------

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            return Raycast(origin, direction, float.PositiveInfinity, DefaultRaycastLayers, float.NegativeInfinity, float.PositiveInfinity);
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask, float minDepth, float maxDepth)
        {
            RaycastHit2D[] all = RaycastAll(origin, direction, distance, layerMask, minDepth, maxDepth);
            return all.Length > 0 ? all[0] : new RaycastHit2D();
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            return RaycastAll(origin, direction, distance, layerMask, float.NegativeInfinity, float.PositiveInfinity);
        }

        /// <summary>Every collider along the ray; a zero direction gives the colliders that contain the origin.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask, float minDepth, float maxDepth)
        {
            bool still = direction.sqrMagnitude < 1e-12f;
            Vector2 dir = still ? Vector2.zero : direction.normalized;
            float max = still ? 0f : (distance < 0f ? 0f : distance);
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            foreach (Collider2D c in Candidates(layerMask, minDepth, maxDepth))
            {
                Shape2D shape = c.WorldShape();
                float d;
                Vector2 normal;
                if (!shape.Raycast(origin, dir, max, out d, out normal)) continue;
                if (d == 0f && !queriesStartInColliders) continue;
                float fraction = float.IsInfinity(max) || max == 0f ? 0f : d / max;
                hits.Add(MakeHit(c, origin + dir * d, normal, d, fraction));
            }
            return Sorted(hits);
        }

        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask, float minDepth)
        {
            return OverlapPointAll(point, layerMask, minDepth, float.PositiveInfinity);
        }

        /// <summary>The colliders whose shape contains the point, in scene order.</summary>
        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask, float minDepth, float maxDepth)
        {
            return Candidates(layerMask, minDepth, maxDepth).Where(c => c.WorldShape().Contains(point)).ToArray();
        }

        // --- BoxCast ---------------------------------------------------------------------

        public static RaycastHit2D[] BoxCastAll(Vector2 origin, Vector2 size, float angle, Vector2 direction)
        {
            return BoxCastAll(origin, size, angle, direction, float.PositiveInfinity, DefaultRaycastLayers, float.NegativeInfinity, float.PositiveInfinity);
        }

        /// <summary>Every collider that the box (centre, size, angle in degrees) touches as it moves along the direction.</summary>
        public static RaycastHit2D[] BoxCastAll(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask, float minDepth, float maxDepth)
        {
            bool still = direction.sqrMagnitude < 1e-12f;
            Vector2 dir = still ? Vector2.zero : direction.normalized;
            float max = still ? 0f : distance;
            if (float.IsInfinity(max)) max = 100000f;
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            foreach (Collider2D c in Candidates(layerMask, minDepth, maxDepth))
            {
                Shape2D shape = c.WorldShape();
                if (!shape.OverlapsPolygon(SweptBox(origin, size, angle, dir * max))) continue;
                // The first touch along the way, found by halving the travelled distance.
                float lo = 0f, hi = max;
                if (!shape.OverlapsPolygon(Box(origin, size, angle)))
                {
                    for (int i = 0; i < 24; i++)
                    {
                        float mid = (lo + hi) * 0.5f;
                        if (shape.OverlapsPolygon(SweptBox(origin, size, angle, dir * mid))) hi = mid;
                        else lo = mid;
                    }
                }
                else hi = 0f;
                // Unlike Unity, whose box casts report the contact point and the surface normal
                // there, the hit here takes the collider's centroid as its point and its centroid,
                // and the reversed cast direction as its normal.
                hits.Add(MakeHit(c, shape.Centroid, -dir, hi, max > 0f ? hi / max : 0f));
            }
            return Sorted(hits);
        }

        private static Vector2[] Box(Vector2 center, Vector2 size, float angle)
        {
            float rad = angle * Mathf.Deg2Rad;
            Vector2 ax = new Vector2(Mathf.Cos(rad), Mathf.Sin(rad)) * (size.x * 0.5f);
            Vector2 ay = new Vector2(-Mathf.Sin(rad), Mathf.Cos(rad)) * (size.y * 0.5f);
            return new[] { center - ax - ay, center + ax - ay, center + ax + ay, center - ax + ay };
        }

        /// <summary>The area the box covers while it moves by the offset (the hull of its start and end).</summary>
        private static Vector2[] SweptBox(Vector2 center, Vector2 size, float angle, Vector2 offset)
        {
            Vector2[] a = Box(center, size, angle);
            if (offset.sqrMagnitude < 1e-12f) return a;
            List<Vector2> pts = new List<Vector2>(a);
            foreach (Vector2 v in a) pts.Add(v + offset);
            return ConvexHull(pts);
        }

        private static Vector2[] ConvexHull(List<Vector2> pts)
        {
            List<Vector2> p = pts.OrderBy(v => v.x).ThenBy(v => v.y).ToList();
            List<Vector2> hull = new List<Vector2>();
            for (int pass = 0; pass < 2; pass++)
            {
                int start = hull.Count;
                foreach (Vector2 v in p)
                {
                    while (hull.Count >= start + 2 && Cross(hull[hull.Count - 2], hull[hull.Count - 1], v) <= 0f) hull.RemoveAt(hull.Count - 1);
                    hull.Add(v);
                }
                hull.RemoveAt(hull.Count - 1);
                p.Reverse();
            }
            return hull.ToArray();
        }

        private static float Cross(Vector2 o, Vector2 a, Vector2 b)
        {
            return (a.x - o.x) * (b.y - o.y) - (a.y - o.y) * (b.x - o.x);
        }

        /// <summary>The colliders a 3D ray passes through, each at the depth (z) of its object, nearest first.</summary>
        public static RaycastHit2D[] GetRayIntersectionAll(Ray ray, float distance, int layerMask)
        {
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            Vector3 d = ray.direction;
            foreach (Collider2D c in Candidates(layerMask, float.NegativeInfinity, float.PositiveInfinity))
            {
                float z = c.transform.position.z;
                float t;
                if (Mathf.Abs(d.z) < 1e-9f)
                {
                    if (Mathf.Abs(ray.origin.z - z) > 1e-4f) continue;
                    t = 0f;
                }
                else t = (z - ray.origin.z) / d.z;
                if (t < 0f || t > distance) continue;
                Vector3 p = ray.GetPoint(t);
                Vector2 p2 = new Vector2(p.x, p.y);
                if (!c.WorldShape().Contains(p2)) continue;
                hits.Add(MakeHit(c, p2, new Vector2(-d.x, -d.y), t, float.IsInfinity(distance) ? 0f : t / distance));
            }
            return Sorted(hits);
        }
    }
}
