// Stand-in for the SVG Importer library: base of the components that change an SVGRenderer's layers.
using UnityEngine;

namespace SVGImporter
{
    /// <summary>
    /// While enabled, hooks PrepareForRendering into the renderer on the same object and asks it to
    /// update; when disabled, unhooks it and updates the renderer again.
    /// </summary>
    public abstract class SVGModifier : MonoBehaviour, ISVGModify
    {
        [SerializeField] protected bool m_manualUpdate;

        protected ISVGRenderer svgRenderer;

        /// <summary>When set, the renderer rebuilds every frame so the change is pushed.</summary>
        public bool manualUpdate
        {
            get { return m_manualUpdate; }
            set { m_manualUpdate = value; }
        }

        protected virtual void OnEnable()
        {
            svgRenderer = GetComponent<ISVGRenderer>();
            if (svgRenderer == null) return;
            svgRenderer.AddModifier(this);
            svgRenderer.OnPrepareForRendering += PrepareForRendering;
            svgRenderer.UpdateRenderer();
        }

        protected virtual void OnDisable()
        {
            if (svgRenderer == null) return;
            svgRenderer.OnPrepareForRendering -= PrepareForRendering;
            svgRenderer.RemoveModifier(this);
            svgRenderer.UpdateRenderer();
        }

        protected virtual void LateUpdate()
        {
            if (m_manualUpdate && svgRenderer != null)
                svgRenderer.UpdateRenderer();
        }

        protected abstract void PrepareForRendering(SVGLayer[] layers, SVGAsset svgAsset, bool force);
    }
}
