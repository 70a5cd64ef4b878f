/*
 * A housing (a pocket of given length, width and depth) on one side of a beam.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.ValueObjects;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;

public partial class HousingCut : SeatCut
{
    public HousingCut(CutInfo cut) : base(cut)
    {
    }

    /// <summary>The housing outline on the cut position plane, as set by SetHousingContourOnCutPositionPlane.</summary>
    public List<Curve> HousingContour { get; private set; }

    public void SetHousingContourOnCutPositionPlane(List<Curve> contour) => HousingContour = contour;
}
