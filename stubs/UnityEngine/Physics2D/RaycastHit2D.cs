// Stand-in for the Unity engine: RaycastHit2D, the result of a 2D physics query.
namespace UnityEngine
{
    public struct RaycastHit2D
    {
        internal Collider2D m_Collider;
        internal Vector2 m_Point;
        internal Vector2 m_Normal;
        internal Vector2 m_Centroid;
        internal float m_Distance;
        internal float m_Fraction;

        public Collider2D collider { get { return m_Collider; } }

        public Vector2 point
        {
            get { return m_Point; }
            set { m_Point = value; }
        }

        public float distance
        {
            get { return m_Distance; }
            set { m_Distance = value; }
        }

        public Rigidbody2D rigidbody
        {
            get { return m_Collider != null ? m_Collider.attachedRigidbody : null; }
        }

        /// <summary>The rigidbody's transform when the collider has one, else the collider's.</summary>
        public Transform transform
        {
            get
            {
                Rigidbody2D body = rigidbody;
                if (body != null) return body.transform;
                return m_Collider != null ? m_Collider.transform : null;
            }
        }
    }
}
