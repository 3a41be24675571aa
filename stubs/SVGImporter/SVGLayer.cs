// Stand-in for the SVG Importer library: the layers and shapes an SVG asset is made of.
using UnityEngine;

namespace SVGImporter
{
    /// <summary>
    /// One tessellated shape: vertices in local space and a colour. Nothing is drawn.
    /// </summary>
    public struct SVGShape
    {
        public Vector2[] vertices;

        public int vertexCount
        {
            get { return vertices == null ? 0 : vertices.Length; }
        }

        public SVGShape Clone()
        {
            SVGShape copy = this;
            copy.vertices = vertices == null ? null : (Vector2[])vertices.Clone();
            return copy;
        }
    }

    /// <summary>
    /// A named group of shapes.
    /// </summary>
    public struct SVGLayer
    {
        public SVGShape[] shapes;

        public SVGLayer Clone()
        {
            SVGLayer copy = this;
            if (shapes != null)
            {
                copy.shapes = new SVGShape[shapes.Length];
                for (int i = 0; i < shapes.Length; i++)
                    copy.shapes[i] = shapes[i].Clone();
            }
            return copy;
        }
    }

    /// <summary>
    /// An outline as a list of points.
    /// </summary>
    public struct SVGPath
    {
    }
}
