/*
 * A tenon on the end of a beam: depth, length, width, shape and its distance from the reference side.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.ValueObjects;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;

public class Tenon : MachineOperation, IDovetailTenonBaseCut
{
    public Tenon()
    {
    }

    public Tenon(CutInfo cut) : base(cut)
    {
    }

    public double Depth { get; set; }
    public double EndDepth { get; set; }
    public double Length { get; set; }
    public double Width { get; set; }
    public double CrossMeas { get; set; }
    public TenonShape Shape { get; set; }
    public XYZ Point { get; set; }
    public XYZ PointOposite { get; set; }
    public VectorDirection Orientation { get; set; }
    /// <summary>The corner radius (the detail's CNC Corner radius).</summary>
    public double Radius { get; set; }
    public double Offset { get; set; }
    public double Rotation { get; set; }
}
