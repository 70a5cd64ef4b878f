/*
 * Enums for polygon clipping and offsetting: the clip operation, the subject or clip role of a
 * path, the fill rule, the corner join and the path end style.
 */
namespace LanmeNo.GeometryAnalyzer.ClipperLib;

    public enum ClipType { ctIntersection, ctUnion, ctDifference, ctXor };
    public enum PolyType { ptSubject, ptClip };
    //By far the most widely used winding rules for polygon filling are EvenOdd and NonZero (GDI, GDI+, XLib, OpenGL, Cairo, AGG, Quartz, SVG, Gr32)
    //Others rules include Positive, Negative and ABS_GTR_EQ_TWO (only in OpenGL)
    //see http://glprogramming.com/red/chapter11.html
    public enum PolyFillType { pftEvenOdd, pftNonZero, pftPositive, pftNegative };

    /// <summary>
    /// JoinType picks how offset corners are joined, and EndType picks whether a path is closed or
    /// how its open ends are capped.
    /// </summary>
    public enum JoinType { jtSquare, jtRound, jtMiter };
    public enum EndType { etClosedPolygon, etClosedLine, etOpenButt, etOpenSquare, etOpenRound };

    /// <summary>
    /// EdgeSide and Direction are internal, so only code in this assembly can use them.
    /// </summary>
    internal enum EdgeSide { esLeft, esRight };
    internal enum Direction { dRightToLeft, dLeftToRight };
