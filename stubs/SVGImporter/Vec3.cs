// Stand-in for the SVG Importer library: LibTessDotNet's vertex position, used by src/SVGImporter/LibTessDotNet.
namespace SVGImporter.LibTessDotNet
{
    /// <summary>
    /// A position in three dimensions as the tessellator takes it.
    /// </summary>
    public struct Vec3
    {
        public float X;
        public float Y;
        public float Z;

        public override string ToString()
        {
            return string.Format("{0}, {1}, {2}", X, Y, Z);
        }
    }
}
