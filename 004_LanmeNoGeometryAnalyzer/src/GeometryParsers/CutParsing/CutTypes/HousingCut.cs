/*
 * A housing (a pocket of given length, width and depth) on one side of a beam.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.ValueObjects;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;

public class HousingCut : MachineOperation
{
    public HousingCut(CutInfo cut) : base(cut)
    {
    }

    /// <summary>Turn of the housing about its side normal.</summary>
    public double RotationAngle { get; set; }
    public XYZ AngleDir { get; set; }
    public FaceInfo CenterFace { get; set; }
    /// <summary>The housing outline on the cut position plane, as set by SetHousingContourOnCutPositionPlane.</summary>
    public List<Curve> HousingContour { get; private set; }

    public void SetHousingContourOnCutPositionPlane(List<Curve> contour) => HousingContour = contour;
}
