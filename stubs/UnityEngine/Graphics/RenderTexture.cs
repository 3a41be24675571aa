// Stand-in for the Unity engine: RenderTexture, a render target that keeps its settings; nothing is drawn.
namespace UnityEngine
{
    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            SetSize(width, height);
            this.depth = depth;
            name = "";
        }

        /// <summary>The render target that ReadPixels reads from; null is the screen.</summary>
        public static RenderTexture active { get; set; }

        public int depth { get; set; }

        public int antiAliasing { get; set; } = 1;

        public RenderTextureFormat format { get; set; } = RenderTextureFormat.ARGB32;

        public bool autoGenerateMips { get; set; } = true;

        public bool useMipMap { get; set; }
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        Depth = 1,
        ARGBHalf = 2,
        Default = 7
    }
}
