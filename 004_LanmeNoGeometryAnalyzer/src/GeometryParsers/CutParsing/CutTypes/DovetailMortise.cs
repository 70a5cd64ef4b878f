/*
 * A dovetail mortise cut into the side of a beam.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.ValueObjects;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;

public class DovetailMortise : MachineOperation
{
    public DovetailMortise()
    {
    }

    public DovetailMortise(CutInfo cut) : base(cut)
    {
    }

    public VectorDirection Orientation { get; set; }
    public double CrossMeas { get; set; }
    public double Rotation { get; set; }
    public double FlankAngle { get; set; }
    public double Depth { get; set; }
    public double Length { get; set; }
    public double Width { get; set; }
    public double Cone { get; set; }
    public double CutLength { get; set; }
    /// <summary>The distance of the mortise's centre from the reference side.</summary>
    public double Offset { get; set; }
    public double AddDepth { get; set; }
    /// <summary>The run of the mortise's centre (the detail's CNC Center run).</summary>
    public double MiddlePlane { get; set; }
    public Enums.ReferenceEnumerationType ReferenceEdge { get; set; }
}
