// Stand-in for the SVG Importer library: what an SVGRenderer modifier is.
namespace SVGImporter
{
    /// <summary>
    /// A component that changes an SVG renderer's layers before they are rendered.
    /// </summary>
    public interface ISVGModify
    {
    }
}
