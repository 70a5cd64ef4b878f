/*
 * A seat cut (a notch with a seat face and a heel face).
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.ValueObjects;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;

public partial class SeatCut : MachineOperation
{
    public SeatCut()
    {
    }

    public SeatCut(CutInfo cut) : base(cut)
    {
    }

    /// <summary>The seat (bottom) face of the notch.</summary>
    public FaceInfo CenterFace { get; set; }
    /// <summary>The seat's length direction on the cut position plane, from the beam's start towards its end.</summary>
    public XYZ AngleDir { get; set; }
    /// <summary>Turn of the seat face about its length direction: its angle to the reference (right) side plane, PI/2 for a flat seat.</summary>
    public double RotationAngle { get; set; }
    /// <summary>Distance from the beam's start to the middle of the seat's length.</summary>
    public double DistanceFromStartByCenter { get; set; }
    /// <summary>The seat outline as a rectangle on the seat face: at the start, at the end, on the reference side and across from it.</summary>
    public Curve LeftSideCenterFaceCurve { get; set; }
    public Curve RightSideCenterFaceCurve { get; set; }
    public Curve BottomSideCenterFaceCurve { get; set; }
    public Curve TopSideCenterFaceCurve { get; set; }
}
