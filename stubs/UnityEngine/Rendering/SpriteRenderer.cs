// Stand-in for the Unity engine: SpriteRenderer. Keeps sprite, colour, flips, size and draw mode.
namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private bool m_FlipX;
        [SerializeField] private bool m_FlipY;
        [SerializeField] private Vector2 m_Size = Vector2.one;
        [SerializeField] private SpriteDrawMode m_DrawMode;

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

        /// <summary>The sprite's box (or the set size when tiled/sliced), in the object's own space.</summary>
        public override Bounds localBounds
        {
            get
            {
                if (m_DrawMode != SpriteDrawMode.Simple) return new Bounds(Vector3.zero, new Vector3(m_Size.x, m_Size.y, 0f));
                if (m_Sprite == null) return new Bounds(Vector3.zero, Vector3.zero);
                Bounds b = m_Sprite.bounds;
                Vector3 c = b.center;
                if (m_FlipX) c.x = -c.x;
                if (m_FlipY) c.y = -c.y;
                return new Bounds(c, b.size);
            }
            set { base.localBounds = value; }
        }
    }

    public enum SpriteDrawMode
    {
        Simple = 0,
        Sliced = 1,
        Tiled = 2
    }
}
