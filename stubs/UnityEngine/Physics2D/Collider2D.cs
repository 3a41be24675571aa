// Stand-in for the Unity engine: the 2D colliders. Each gives its shape in world space (under its transform's
// position, rotation and scale); the stand-in's Physics2D queries test those shapes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        [SerializeField] private Vector2 m_Offset;
        [SerializeField] private bool m_IsTrigger;

        public Vector2 offset
        {
            get { return m_Offset; }
            set { m_Offset = value; }
        }

        public bool isTrigger
        {
            get { return m_IsTrigger; }
            set { m_IsTrigger = value; }
        }

        public Rigidbody2D attachedRigidbody
        {
            get { return gameObject != null ? GetComponentInParent<Rigidbody2D>() : null; }
        }

        /// <summary>The world-space box around the collider's shape.</summary>
        public Bounds bounds
        {
            get
            {
                Shape2D s = WorldShape();
                float z = transform.position.z;
                return new Bounds(new Vector3((s.Min.x + s.Max.x) * 0.5f, (s.Min.y + s.Max.y) * 0.5f, z), new Vector3(s.Max.x - s.Min.x, s.Max.y - s.Min.y, 0f));
            }
        }

        /// <summary>True if the world point lies inside the collider's shape.</summary>
        public bool OverlapPoint(Vector2 point)
        {
            return WorldShape().Contains(point);
        }

        /// <summary>The collider's shape in world space.</summary>
        internal abstract Shape2D WorldShape();

        internal Vector2 ToWorld(Vector2 local)
        {
            Vector3 p = transform.TransformPoint(new Vector3(local.x, local.y, 0f));
            return new Vector2(p.x, p.y);
        }

        internal Vector2[] ToWorld(IList<Vector2> local, Vector2 shift)
        {
            Vector2[] result = new Vector2[local.Count];
            for (int i = 0; i < result.Length; i++) result[i] = ToWorld(local[i] + shift);
            return result;
        }

        internal float WorldScale
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
            }
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        [SerializeField] private Vector2 m_Size = Vector2.one;

        public Vector2 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }

        internal override Shape2D WorldShape()
        {
            Vector2 h = m_Size * 0.5f;
            Vector2 o = offset;
            Vector2[] corners =
            {
                ToWorld(new Vector2(o.x - h.x, o.y - h.y)),
                ToWorld(new Vector2(o.x + h.x, o.y - h.y)),
                ToWorld(new Vector2(o.x + h.x, o.y + h.y)),
                ToWorld(new Vector2(o.x - h.x, o.y + h.y))
            };
            return Shape2D.Polygons(new[] { corners }, 0f);
        }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        /// <summary>
        /// This stub exposes no radius property, so the radius stays at its serialized value, 0.5
        /// by default. Unity's CircleCollider2D has a settable radius.
        /// </summary>
        [SerializeField] private float m_Radius = 0.5f;

        internal override Shape2D WorldShape()
        {
            return Shape2D.Circle(ToWorld(offset), m_Radius * WorldScale);
        }
    }

    public sealed class PolygonCollider2D : Collider2D
    {
        [SerializeField] private List<Vector2[]> m_Paths = new List<Vector2[]>
        {
            new[] { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) }
        };

        /// <summary>The first path's points, in the object's own space.</summary>
        public Vector2[] points
        {
            get { return m_Paths.Count > 0 ? (Vector2[])m_Paths[0].Clone() : new Vector2[0]; }
            set { SetPath(0, value); }
        }

        public int pathCount
        {
            get { return m_Paths.Count; }
            set
            {
                while (m_Paths.Count < value) m_Paths.Add(new Vector2[0]);
                if (m_Paths.Count > value) m_Paths.RemoveRange(value, m_Paths.Count - value);
            }
        }

        public Vector2[] GetPath(int index)
        {
            if (index < 0 || index >= m_Paths.Count) throw new ArgumentOutOfRangeException("index", "Path " + index + " does not exist.");
            return (Vector2[])m_Paths[index].Clone();
        }

        public void SetPath(int index, Vector2[] points)
        {
            if (index < 0) throw new ArgumentOutOfRangeException("index");
            if (index >= m_Paths.Count) pathCount = index + 1;
            m_Paths[index] = points == null ? new Vector2[0] : (Vector2[])points.Clone();
        }

        internal override Shape2D WorldShape()
        {
            List<Vector2[]> world = new List<Vector2[]>();
            foreach (Vector2[] p in m_Paths)
            {
                if (p.Length > 0) world.Add(ToWorld(p, offset));
            }
            return Shape2D.Polygons(world.ToArray(), 0f);
        }
    }

    public sealed class EdgeCollider2D : Collider2D
    {
        [SerializeField] private Vector2[] m_Points = { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };
        [SerializeField] private float m_EdgeRadius;

        /// <summary>The line's points, in the object's own space.</summary>
        public Vector2[] points
        {
            get { return (Vector2[])m_Points.Clone(); }
            set
            {
                if (value == null || value.Length < 2) return;
                m_Points = (Vector2[])value.Clone();
            }
        }

        public float edgeRadius
        {
            get { return m_EdgeRadius; }
            set { m_EdgeRadius = value; }
        }

        internal override Shape2D WorldShape()
        {
            return Shape2D.Line(ToWorld(m_Points, offset), m_EdgeRadius * WorldScale);
        }
    }
}
