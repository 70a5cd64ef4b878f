/*
 * Stores six independent side vectors and exposes extra names that alias some of them, so writing
 * through an alias changes the underlying side. The vectors can be transformed in place, turned
 * into a FrameVectorBase, swapped between fence and table sides, or deep-copied. Opposite sides
 * are not kept as negations of each other, except where SwapSides sets them that way.
 */
using Autodesk.Revit.DB;
using LanmeNo.Geometry;

namespace LanmeNo.GeometryAnalyzer.ValueObjects;

public class PositionVectors
{
    public PositionVectors()
    {
    }

    public XYZ Top { get; set; }
    public XYZ Bottom { get; set; }
    public XYZ Left { get; set; }
    public XYZ Right { get; set; }
    public XYZ Front { get; set; }
    public XYZ Back { get; set; }

    /// <summary>
    /// FenceSide and FenceSideOp alias Top and Bottom, TopSide and N alias Front, and TableSide
    /// aliases Back.
    /// </summary>
    public XYZ FenceSide
    {
        get { return Top; }
        set { Top = value; }
    }

    public XYZ FenceSideOp
    {
        get { return Bottom; }
        set { Bottom = value; }
    }

    public XYZ TopSide
    {
        get { return Front; }
        set { Front = value; }
    }

    public XYZ TableSide
    {
        get { return Back; }
        set { Back = value; }
    }

    public XYZ N
    {
        get { return Front; }
        set { Front = value; }
    }

    public Transform AppliedTransform { get; set; } = Transform.Identity;

    /// <summary>
    /// Records the transform before applying it. Calling TransformVectors alone leaves
    /// AppliedTransform unchanged.
    /// </summary>
    public void GetTransformTo(Transform linkedTransfom)
    {
        AppliedTransform = linkedTransfom;
        TransformVectors(linkedTransfom);
    }

    public void TransformVectors(Transform tr)
    {
        if (Left != null) Left = tr.OfVector(Left);
        if (Right != null) Right = tr.OfVector(Right);
        if (Bottom != null) Bottom = tr.OfVector(Bottom);
        if (Top != null) Top = tr.OfVector(Top);
        if (Back != null) Back = tr.OfVector(Back);
        if (Front != null) Front = tr.OfVector(Front);
    }

    /// <summary>
    /// Builds a new instance on each read from Top, Right and Front. Left, Bottom, Back and
    /// AppliedTransform are not carried over.
    /// </summary>
    public FrameVectorBase FrameVectorsBase
    {
        get
        {
            return new FrameVectorBase
            {
                BottomToTop = Top,
                LeftToRight = Right,
                Normal = Front
            };
        }
    }

    /// <summary>
    /// Top becomes the old Back and Bottom its negation; Back becomes the old Top and Front its
    /// negation. For example, Top (0,0,1) and Back (0,-1,0) become Top (0,-1,0), Bottom (0,1,0),
    /// Back (0,0,1) and Front (0,0,-1). Both vectors must be non-null because each is negated, and
    /// Left and Right are untouched.
    /// </summary>
    public void SwapSides()
    {
        XYZ fence = FenceSide;
        XYZ table = TableSide;
        SwapUtills.Swap(ref fence, ref table);
        FenceSide = fence;
        FenceSideOp = fence.Negate();
        TableSide = table;
        TopSide = table.Negate();
    }

    /// <summary>
    /// Copies each vector into a new XYZ, keeps nulls as null, and also copies the applied
    /// transform.
    /// </summary>
    public PositionVectors Clone() 
    {
        return new PositionVectors 
        {
            Top = Top == null ? null : new XYZ(Top.X, Top.Y, Top.Z),
            Bottom = Bottom == null ? null : new XYZ(Bottom.X, Bottom.Y, Bottom.Z),
            Left = Left == null ? null : new XYZ(Left.X, Left.Y, Left.Z),
            Right = Right == null ? null : new XYZ(Right.X, Right.Y, Right.Z),
            Front = Front == null ? null : new XYZ(Front.X, Front.Y, Front.Z),
            Back = Back == null ? null : new XYZ(Back.X, Back.Y, Back.Z),
            AppliedTransform = new Transform(AppliedTransform),
        };
    }

}
