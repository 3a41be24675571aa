// Stand-in for the Unity engine: Renderer, the base of the drawing components. It keeps its state
// (enabled, sorting, materials, bounds); nothing is drawn.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private int m_SortingLayerID;
        [SerializeField] private int m_SortingOrder;
        [SerializeField] private Material[] m_Materials = new Material[0];
        [SerializeField] private Bounds m_LocalBounds;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public int sortingOrder
        {
            get { return m_SortingOrder; }
            set { m_SortingOrder = value; }
        }

        public int sortingLayerID
        {
            get { return m_SortingLayerID; }
            set { m_SortingLayerID = value; }
        }

        /// <summary>True while the renderer is drawn: enabled on an active object.</summary>
        public bool isVisible
        {
            get { return m_Enabled && gameObject != null && gameObject.activeInHierarchy; }
        }

        /// <summary>The bounds of what is drawn, in the object's own space (set by the host for plain renderers).</summary>
        public virtual Bounds localBounds
        {
            get { return m_LocalBounds; }
            set { m_LocalBounds = value; }
        }

        /// <summary>The world-space box around the drawn shape (the local bounds under the transform).</summary>
        public Bounds bounds
        {
            get { return TransformBounds(transform, localBounds); }
        }

        internal static Bounds TransformBounds(Transform t, Bounds local)
        {
            if (t == null) return local;
            Vector3 c = local.center;
            Vector3 e = local.extents;
            Bounds result = new Bounds(t.TransformPoint(c), Vector3.zero);
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = new Vector3(
                    c.x + ((i & 1) == 0 ? -e.x : e.x),
                    c.y + ((i & 2) == 0 ? -e.y : e.y),
                    c.z + ((i & 4) == 0 ? -e.z : e.z));
                result.Encapsulate(t.TransformPoint(corner));
            }
            return result;
        }
    }

    /// <summary>Draws a mesh; the stand-in keeps only the renderer state.</summary>
    public class MeshRenderer : Renderer
    {
    }
}
