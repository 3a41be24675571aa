/*
 * Declares the tessellator's input vertex, output element kinds, orientation options, winding
 * rules and a combine callback type.
 */
namespace SVGImporter.LibTessDotNet
{
    /// <summary>
    /// The callback takes a position, an array of data objects and an array of float weights, and
    /// returns one data object.
    /// </summary>
    public delegate object CombineCallback(Vec3 position, object[] data, float[] weights);

    public enum ContourOrientation
    {
        Original = 0,
        Clockwise = 1,
        CounterClockwise = 2
    }

    public struct ContourVertex
    {
        public Vec3 Position;
        public object Data;
    }

    public enum ElementType
    {
        Polygons = 0,
        ConnectedPolygons = 1,
        BoundaryContours = 2
    }

    public enum WindingRule
    {
        EvenOdd = 0,
        NonZero = 1,
        Positive = 2,
        Negative = 3,
        AbsGeqTwo = 4
    }
}
