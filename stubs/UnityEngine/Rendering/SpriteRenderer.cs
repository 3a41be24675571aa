// Stand-in for the Unity engine: SpriteRenderer. Keeps sprite and colour.
namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private Color m_Color = Color.white;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        /// <summary>The sprite's box, in the object's own space.</summary>
        public override Bounds localBounds
        {
            get
            {
                if (m_Sprite == null) return new Bounds(Vector3.zero, Vector3.zero);
                return m_Sprite.bounds;
            }
            set { base.localBounds = value; }
        }
    }
}
