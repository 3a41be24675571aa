/*
 * Declares error codes for document and SVG failures and one tag for each supported SVG element
 * kind.
 */
namespace SVGImporter.Document
{
    /// <summary>
    /// Codes are consecutive from 0 to 14, so an int outside that range, cast to this type, names
    /// no member.
    /// </summary>
    public enum DOMExceptionType
    {
        IndexSizeErr = 0,
        DomstringSizeErr = 1,
        HierarchyRequestErr = 2,
        WrongDocumentErr = 3,
        InvalidCharacterErr = 4,
        NoDataAllowedErr = 5,
        NoModificationAllowedErr = 6,
        NotFoundErr = 7,
        NotSupportedErr = 8,
        InuseAttributeErr = 9,
        InvalidStateErr = 10,
        SyntaxErr = 11,
        InvalidModificationErr = 12,
        NamespaceErr = 13,
        InvalidAccessErr = 14
    }

    public enum SVGExceptionType
    {
        WrongType = 0,
        InvalidValue = 1,
        MatrixNotInvertable = 2
    }

    /// <summary>
    /// Values run densely from 0 to 21, so an element kind can index a 22-slot array directly.
    /// </summary>
    public enum SVGNodeName
    {
        Rect = 0,
        Line = 1,
        Circle = 2,
        Ellipse = 3,
        PolyLine = 4,
        Polygon = 5,
        Path = 6,
        SVG = 7,
        G = 8,
        LinearGradient = 9,
        RadialGradient = 10,
        ConicalGradient = 11,
        Defs = 12,
        Title = 13,
        Desc = 14,
        Stop = 15,
        Symbol = 16,
        ClipPath = 17,
        Mask = 18,
        Image = 19,
        Use = 20,
        Style = 21
    }
}
