// Stand-in for the Unity engine: Rigidbody2D and the 2D joints. State is kept; the stand-in runs no physics
// simulation, so a body moves only when told to (MovePosition, position, rotation).
namespace UnityEngine
{
    public sealed class Rigidbody2D : Component
    {
        [SerializeField] private RigidbodyType2D m_BodyType = RigidbodyType2D.Dynamic;
        [SerializeField] private bool m_Simulated = true;

        public RigidbodyType2D bodyType
        {
            get { return m_BodyType; }
            set { m_BodyType = value; }
        }

        public bool simulated
        {
            get { return m_Simulated; }
            set { m_Simulated = value; }
        }

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        /// <summary>The body's angle around z, in degrees.</summary>
        public float rotation
        {
            get { return transform.eulerAngles.z; }
            set
            {
                Vector3 e = transform.eulerAngles;
                transform.eulerAngles = new Vector3(e.x, e.y, value);
            }
        }

        public void MovePosition(Vector2 position)
        {
            this.position = position;
        }

        public void MoveRotation(float angle)
        {
            rotation = angle;
        }
    }

    public enum RigidbodyType2D
    {
        Dynamic = 0,
        Kinematic = 1,
        Static = 2
    }

    public sealed class HingeJoint2D : Behaviour
    {
    }
}
