/*
 * A rectangular hole or pocket.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.ValueObjects;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;

public class RectHoleCut : MachineOperation
{
    public RectHoleCut(CutInfo cut) : base(cut)
    {
    }

    /// <summary>Along the hole's length, on the cut position plane.</summary>
    public XYZ AngleDir { get; set; }
    public double Rotation { get; set; }
    /// <summary>The hole's outline where it opens on the cut position plane.</summary>
    public List<Curve> OpeningLoopOnPositionPlane { get; set; }
    /// <summary>For a cutout on a beam end: which end (Left or Right).</summary>
    public Enums.CutPosition EndCutPosition { get; set; }
}
