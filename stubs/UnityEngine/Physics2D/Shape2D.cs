// Stand-in for the Unity engine: the geometry behind the 2D physics queries (polygons, circles and thin
// lines in world space: point inside, ray entry, overlap with a polygon).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal sealed class Shape2D
    {
        private enum Kind
        {
            Polygon,
            Circle,
            Line
        }

        private const float Epsilon = 1e-5f;

        private Kind kind;
        private Vector2[][] paths;
        private Vector2 center;
        private float radius;

        public Vector2 Min;
        public Vector2 Max;

        public static Shape2D Polygons(Vector2[][] paths, float radius)
        {
            Shape2D s = new Shape2D { kind = Kind.Polygon, paths = paths, radius = radius };
            s.ComputeBox();
            return s;
        }

        public static Shape2D Circle(Vector2 center, float radius)
        {
            Shape2D s = new Shape2D { kind = Kind.Circle, center = center, radius = radius };
            s.Min = center - new Vector2(radius, radius);
            s.Max = center + new Vector2(radius, radius);
            return s;
        }

        public static Shape2D Line(Vector2[] points, float radius)
        {
            Shape2D s = new Shape2D { kind = Kind.Line, paths = new[] { points }, radius = radius };
            s.ComputeBox();
            return s;
        }

        private void ComputeBox()
        {
            bool any = false;
            foreach (Vector2[] p in paths)
            {
                foreach (Vector2 v in p)
                {
                    if (!any)
                    {
                        Min = Max = v;
                        any = true;
                    }
                    Min = Vector2.Min(Min, v);
                    Max = Vector2.Max(Max, v);
                }
            }
            Min -= new Vector2(radius, radius);
            Max += new Vector2(radius, radius);
        }

        /// <summary>The shape's edges as segments (a polygon's closing edge included).</summary>
        private IEnumerable<KeyValuePair<Vector2, Vector2>> Edges()
        {
            foreach (Vector2[] p in paths)
            {
                int n = p.Length;
                int count = kind == Kind.Polygon ? n : n - 1;
                if (n == 1) yield return new KeyValuePair<Vector2, Vector2>(p[0], p[0]);
                for (int i = 0; i < count; i++) yield return new KeyValuePair<Vector2, Vector2>(p[i], p[(i + 1) % n]);
            }
        }

        public bool Contains(Vector2 point)
        {
            if (point.x < Min.x - Epsilon || point.y < Min.y - Epsilon || point.x > Max.x + Epsilon || point.y > Max.y + Epsilon) return false;
            switch (kind)
            {
                case Kind.Circle:
                    return (point - center).sqrMagnitude <= radius * radius + Epsilon;
                case Kind.Polygon:
                    foreach (Vector2[] p in paths)
                    {
                        if (InPolygon(p, point)) return true;
                    }
                    return radius > 0f && NearEdge(point, radius);
                default:
                    // A line is thin: only points within its radius (or on it) are inside.
                    return NearEdge(point, Mathf.Max(radius, Epsilon));
            }
        }

        private bool NearEdge(Vector2 point, float r)
        {
            foreach (KeyValuePair<Vector2, Vector2> e in Edges())
            {
                if (DistanceToSegment(point, e.Key, e.Value) <= r) return true;
            }
            return false;
        }

        private static bool InPolygon(Vector2[] poly, Vector2 p)
        {
            bool inside = false;
            for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
            {
                Vector2 a = poly[i], b = poly[j];
                if (DistanceToSegment(p, a, b) <= Epsilon) return true;
                if ((a.y > p.y) != (b.y > p.y) && p.x < (b.x - a.x) * (p.y - a.y) / (b.y - a.y) + a.x) inside = !inside;
            }
            return inside;
        }

        internal static float DistanceToSegment(Vector2 p, Vector2 a, Vector2 b)
        {
            Vector2 ab = b - a;
            float len2 = ab.sqrMagnitude;
            float t = len2 > 0f ? Mathf.Clamp01(Vector2.Dot(p - a, ab) / len2) : 0f;
            return (p - (a + ab * t)).magnitude;
        }

        private static float Cross(Vector2 a, Vector2 b)
        {
            return a.x * b.y - a.y * b.x;
        }

        /// <summary>Where a ray (origin, unit direction) first meets the segment, as a distance; false if it misses.</summary>
        private static bool RayVsSegment(Vector2 o, Vector2 d, Vector2 a, Vector2 b, out float t)
        {
            t = 0f;
            Vector2 e = b - a;
            float denom = Cross(d, e);
            if (Mathf.Abs(denom) < 1e-9f) return false;
            Vector2 ao = a - o;
            t = Cross(ao, e) / denom;
            float u = Cross(ao, d) / denom;
            return t >= 0f && u >= -Epsilon && u <= 1f + Epsilon;
        }

        /// <summary>The distance along the ray at which it first enters the shape (0 if it starts inside).</summary>
        public bool Raycast(Vector2 origin, Vector2 direction, float maxDistance, out float distance, out Vector2 normal)
        {
            distance = 0f;
            normal = -direction;
            if (Contains(origin)) return true;
            if (direction.sqrMagnitude < 1e-12f) return false;
            float best = float.PositiveInfinity;
            if (kind == Kind.Circle)
            {
                Vector2 m = origin - center;
                float b = Vector2.Dot(m, direction);
                float c = m.sqrMagnitude - radius * radius;
                float disc = b * b - c;
                if (c > 0f && b > 0f || disc < 0f) return false;
                best = Mathf.Max(0f, -b - Mathf.Sqrt(disc));
                normal = (origin + direction * best - center).normalized;
            }
            else
            {
                foreach (KeyValuePair<Vector2, Vector2> e in Edges())
                {
                    float t;
                    if (RayVsSegment(origin, direction, e.Key, e.Value, out t) && t < best)
                    {
                        best = t;
                        Vector2 edge = e.Value - e.Key;
                        normal = new Vector2(-edge.y, edge.x).normalized;
                        if (Vector2.Dot(normal, direction) > 0f) normal = -normal;
                    }
                }
            }
            if (float.IsPositiveInfinity(best) || best > maxDistance) return false;
            distance = best;
            return true;
        }

        /// <summary>True if the shape and a closed polygon share any point.</summary>
        public bool OverlapsPolygon(Vector2[] poly)
        {
            foreach (Vector2 v in poly)
            {
                if (Contains(v)) return true;
            }
            if (kind == Kind.Circle)
            {
                if (InPolygon(poly, center)) return true;
                for (int i = 0; i < poly.Length; i++)
                {
                    if (DistanceToSegment(center, poly[i], poly[(i + 1) % poly.Length]) <= radius) return true;
                }
                return false;
            }
            foreach (KeyValuePair<Vector2, Vector2> e in Edges())
            {
                if (InPolygon(poly, e.Key)) return true;
                for (int i = 0; i < poly.Length; i++)
                {
                    if (SegmentsIntersect(e.Key, e.Value, poly[i], poly[(i + 1) % poly.Length])) return true;
                }
            }
            return false;
        }

        private static bool SegmentsIntersect(Vector2 p1, Vector2 p2, Vector2 q1, Vector2 q2)
        {
            float d1 = Cross(q2 - q1, p1 - q1);
            float d2 = Cross(q2 - q1, p2 - q1);
            float d3 = Cross(p2 - p1, q1 - p1);
            float d4 = Cross(p2 - p1, q2 - p1);
            if ((d1 > 0f) != (d2 > 0f) && (d3 > 0f) != (d4 > 0f) && d1 != 0f && d2 != 0f && d3 != 0f && d4 != 0f) return true;
            return DistanceToSegment(p1, q1, q2) <= Epsilon || DistanceToSegment(p2, q1, q2) <= Epsilon
                || DistanceToSegment(q1, p1, p2) <= Epsilon || DistanceToSegment(q2, p1, p2) <= Epsilon;
        }

        public Vector2 Centroid
        {
            get { return kind == Kind.Circle ? center : (Min + Max) * 0.5f; }
        }
    }
}
