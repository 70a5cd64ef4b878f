/*
 * A slot cut into the end of a beam.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.ValueObjects;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;

public class EndSlotCut : MachineOperation
{
    public EndSlotCut(CutInfo cut) : base(cut)
    {
    }

    public Curve WidthCurve { get; set; }
    public double Rotation { get; set; }
    public VectorDirection Orientation { get; set; }
    /// <summary>The beam end (left or right) the slot is cut into.</summary>
    public Enums.CutPosition EndCutPosition { get; set; }
    public double DistanceFromCutPositionPlane { get; set; }
    /// <summary>The planes and outline that bound the slot.</summary>
    public Cuts.FrontSlotCuts.SlotCutBoundingInfo SlotBoundig { get; set; }
}
