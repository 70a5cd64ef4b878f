/*
 * A dovetail tenon on the end of a beam, set by a dovetail detail.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.ValueObjects;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;

public class DovetailTenon : MachineOperation, IDovetailTenonBaseCut
{
    public DovetailTenon()
    {
    }

    public DovetailTenon(CutInfo cut) : base(cut)
    {
    }

    public XYZ Point { get; set; }
    public XYZ PointOposite { get; set; }
    public VectorDirection Orientation { get; set; }
    public double Depth { get; set; }
    public double Length { get; set; }
    public double Width { get; set; }
    public double CrossMeas { get; set; }
    public double Offset { get; set; }
    public double Rotation { get; set; }
    public double Cone { get; set; }
    /// <summary>The run of the tenon's centre (the detail's CNC Center run).</summary>
    public double MiddlePlane { get; set; }
}
