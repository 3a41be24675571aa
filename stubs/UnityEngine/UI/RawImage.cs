// Stand-in for the Unity engine: RawImage, a UI texture; its texture is kept.
namespace UnityEngine.UI
{
    public class RawImage : MaskableGraphic
    {
        [SerializeField] private Texture m_Texture;

        public Texture texture
        {
            get { return m_Texture; }
            set { m_Texture = value; SetAllDirty(); }
        }
    }
}
