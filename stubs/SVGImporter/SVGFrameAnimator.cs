// Stand-in for the SVG Importer library: shows one of several SVGAssets on the SVGRenderer beside it.
using UnityEngine;

namespace SVGImporter
{
    /// <summary>
    /// Setting frameIndex shows that frame (rounded down, clamped to the frames) on the SVGRenderer
    /// of the same object.
    /// </summary>
    [ExecuteInEditMode]
    [RequireComponent(typeof(SVGRenderer))]
    public class SVGFrameAnimator : MonoBehaviour
    {
        public SVGAsset[] frames = new SVGAsset[0];

        [SerializeField] private float m_frameIndex;
        [SerializeField] private SVGRenderer m_svgRenderer;

        /// <summary>The frame shown; a fractional index shows the frame below it.</summary>
        public float frameIndex
        {
            get { return m_frameIndex; }
            set
            {
                m_frameIndex = value;
                ShowFrame();
            }
        }

        public SVGRenderer svgRenderer
        {
            get
            {
                if (m_svgRenderer == null) m_svgRenderer = GetComponent<SVGRenderer>();
                return m_svgRenderer;
            }
        }

        protected virtual void OnEnable()
        {
            ShowFrame();
        }

        private void ShowFrame()
        {
            if (frames == null || frames.Length == 0) return;
            SVGRenderer target = svgRenderer;
            if (target == null) return;
            int index = Mathf.Clamp(Mathf.FloorToInt(m_frameIndex), 0, frames.Length - 1);
            target.vectorGraphics = frames[index];
        }
    }
}
