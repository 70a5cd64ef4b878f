/*
 * Holds the parameters for laying out a number of details along a curve: count, spacing, shift,
 * and offsets and rotations at the start and the end.
 */
using System.Collections.Generic;
using LanmeNo.Revit.InsertExtensions.Insertion;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.InsertExtensions.Model.Interfaces;

public class DetailsLayoutOnCurve
{
    /// <summary>
    /// tempSpacing is stored as Spacing, and every value is kept exactly as given, with no range
    /// checks.
    /// </summary>
    public DetailsLayoutOnCurve(Curve curve, int total, double tempSpacing, double layoutMove, double startOffset,
        double endOffset, double startLayoutRotate, double endLayoutRotate)
    {
        Total = total;
        Spacing = tempSpacing;
        LayoutMove = layoutMove;
        StartOffset = startOffset;
        EndOffset = endOffset;
        StartLayoutRotate = startLayoutRotate;
        EndLayoutRotate = endLayoutRotate;
        Curve = curve;
    }

    public double EndOffset { get; private set; }
    public double StartOffset { get; private set; }
    public double EndLayoutRotate { get; private set; }
    public double StartLayoutRotate { get; private set; }
    public double LayoutMove { get; private set; }
    public double Spacing { get; private set; }
    /// <summary>
    /// Total is the count passed in; nothing here ties it to Spacing or to the curve length.
    /// </summary>
    public int Total { get; private set; }
    public Curve Curve { get; private set; }

    public IEnumerable<PointDetailInsertion> LayoutPoints()
    {
        yield return null;
    }
}
