// Stand-in for the SVG Importer library: the component that shows an SVGAsset, like a SpriteRenderer.
// It keeps the asset, colour and sorting state and runs its modifiers; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SVGImporter
{
    /// <summary>
    /// Shows a vector graphic. Setting a different asset raises onVectorGraphicsChanged and
    /// rebuilds the layers through the modifiers.
    /// </summary>
    [ExecuteInEditMode]
    [DisallowMultipleComponent]
    [RequireComponent(typeof(MeshRenderer))]
    public class SVGRenderer : MonoBehaviour, ISVGRenderer
    {
        [SerializeField] protected SVGAsset m_vectorGraphics;
        [SerializeField] protected Color m_color = Color.white;
        [SerializeField] protected int m_sortingOrder;
        [SerializeField] protected int m_sortingLayerID;
        [SerializeField] protected string m_sortingLayerName = "Default";

        [NonSerialized] private MeshRenderer m_meshRenderer;
        private readonly List<ISVGModify> m_modifiers = new List<ISVGModify>();
        private SVGLayer[] m_layers = new SVGLayer[0];
        private int m_lastFrameChanged;

        /// <summary>Raised with the new asset when a different asset is set.</summary>
        public Action<SVGAsset> onVectorGraphicsChanged;

        public Action<SVGLayer[], SVGAsset, bool> OnPrepareForRendering { get; set; }

        public SVGAsset vectorGraphics
        {
            get { return m_vectorGraphics; }
            set
            {
                if (ReferenceEquals(m_vectorGraphics, value)) return;
                m_vectorGraphics = value;
                UpdateRenderer();
                if (onVectorGraphicsChanged != null) onVectorGraphicsChanged(value);
            }
        }

        public Color color
        {
            get { return m_color; }
            set { m_color = value; }
        }

        public int sortingOrder
        {
            get { return m_sortingOrder; }
            set
            {
                m_sortingOrder = value;
                SyncMeshRenderer();
            }
        }

        public int sortingLayerID
        {
            get { return m_sortingLayerID; }
            set
            {
                m_sortingLayerID = value;
                m_sortingLayerName = SortingLayer.IDToName(value) ?? "Default";
                SyncMeshRenderer();
            }
        }

        public string sortingLayerName
        {
            get { return m_sortingLayerName; }
            set
            {
                m_sortingLayerName = value;
                m_sortingLayerID = SortingLayer.NameToID(value);
                SyncMeshRenderer();
            }
        }

        /// <summary>
        /// The MeshRenderer on the same object that would draw the mesh (added when missing). It
        /// carries this renderer's sorting and the asset's bounds; hiding it hides the graphic.
        /// </summary>
        public MeshRenderer meshRenderer
        {
            get
            {
                if (m_meshRenderer == null)
                {
                    m_meshRenderer = GetComponent<MeshRenderer>();
                    if (m_meshRenderer == null && gameObject != null) m_meshRenderer = gameObject.AddComponent<MeshRenderer>();
                    SyncMeshRenderer();
                }
                return m_meshRenderer;
            }
        }

        public int lastFrameChanged
        {
            get { return m_lastFrameChanged; }
        }

        public List<ISVGModify> modifiers
        {
            get { return m_modifiers; }
        }

        public void AddModifier(ISVGModify modifier)
        {
            if (modifier != null && !m_modifiers.Contains(modifier)) m_modifiers.Add(modifier);
        }

        public void RemoveModifier(ISVGModify modifier)
        {
            m_modifiers.Remove(modifier);
        }

        /// <summary>
        /// Copies the asset's layers and hands them to the modifiers.
        /// </summary>
        public void UpdateRenderer()
        {
            m_layers = m_vectorGraphics != null ? m_vectorGraphics.CloneLayers() : new SVGLayer[0];
            Action<SVGLayer[], SVGAsset, bool> prepare = OnPrepareForRendering;
            if (prepare != null) prepare(m_layers, m_vectorGraphics, true);
            m_lastFrameChanged = Time.frameCount;
            SyncMeshRenderer();
        }

        private void SyncMeshRenderer()
        {
            if (m_meshRenderer == null) return;
            m_meshRenderer.sortingOrder = m_sortingOrder;
            m_meshRenderer.sortingLayerID = m_sortingLayerID;
            m_meshRenderer.localBounds = m_vectorGraphics != null ? m_vectorGraphics.bounds : new Bounds(Vector3.zero, Vector3.zero);
        }

        protected virtual void OnEnable()
        {
            if (meshRenderer != null) meshRenderer.enabled = true;
            UpdateRenderer();
        }

        protected virtual void OnDisable()
        {
            if (m_meshRenderer != null) m_meshRenderer.enabled = false;
        }
    }
}
