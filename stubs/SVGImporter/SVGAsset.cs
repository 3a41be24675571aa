// Stand-in for the SVG Importer library: an imported SVG graphic. Only its size, pivot and layers are kept.
using UnityEngine;

namespace SVGImporter
{
    /// <summary>
    /// An imported vector graphic. Missing art is a blank placeholder of one unit by one unit.
    /// </summary>
    public class SVGAsset : ScriptableObject
    {
        [SerializeField] private Bounds m_bounds = new Bounds(Vector3.zero, new Vector3(1f, 1f, 0f));
        [SerializeField] private Vector2 m_pivotPoint = new Vector2(0.5f, 0.5f);
        [SerializeField] private SVGLayer[] m_layers = new SVGLayer[0];

        /// <summary>Local bounds of the graphic (the placeholder is 1 by 1 around the origin).</summary>
        public Bounds bounds
        {
            get { return m_bounds; }
            set { m_bounds = value; }
        }

        /// <summary>Pivot as a fraction of the size, (0.5, 0.5) is the centre.</summary>
        public Vector2 pivotPoint
        {
            get { return m_pivotPoint; }
            set { m_pivotPoint = value; }
        }

        /// <summary>
        /// A blank asset with the given name and size, standing in for art that is not here.
        /// </summary>
        public static SVGAsset CreatePlaceholder(string assetName, float width = 1f, float height = 1f)
        {
            SVGAsset asset = CreateInstance<SVGAsset>();
            asset.name = assetName ?? "";
            asset.m_bounds = new Bounds(Vector3.zero, new Vector3(width, height, 0f));
            return asset;
        }

        /// <summary>A copy of the layers, so a renderer's modifiers can change them freely.</summary>
        public SVGLayer[] CloneLayers()
        {
            if (m_layers == null) return new SVGLayer[0];
            SVGLayer[] copy = new SVGLayer[m_layers.Length];
            for (int i = 0; i < m_layers.Length; i++)
                copy[i] = m_layers[i].Clone();
            return copy;
        }
    }
}
