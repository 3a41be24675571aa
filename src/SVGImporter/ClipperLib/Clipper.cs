/*
 * Option enums for polygon clipping and offsetting: the boolean operation, which input set a
 * polygon belongs to, the fill rule, the corner join and the line end.
 */
namespace SVGImporter.ClipperLib
{
    public enum ClipType
    {
        ctIntersection,
        ctUnion,
        ctDifference,
        ctXor
    };
    public enum PolyType
    {
        ptSubject,
        ptClip
    };

    public enum PolyFillType
    {
        pftEvenOdd,
        pftNonZero,
        pftPositive,
        pftNegative
    };

    public enum JoinType
    {
        jtSquare,
        jtRound,
        jtMiter
    };
    public enum EndType
    {
        etClosedPolygon,
        etClosedLine,
        etOpenButt,
        etOpenSquare,
        etOpenRound
    };

    /// <summary>
    /// Edge side and direction are internal, so they are visible only inside this assembly.
    /// </summary>
    internal enum EdgeSide { esLeft, esRight };
    internal enum Direction { dRightToLeft, dLeftToRight };
}
