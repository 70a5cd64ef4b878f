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
    public double Depth { get; set; }
    public double Length { get; set; }
    public double Width { get; set; }
    public double Cone { get; set; }
    public double CutLength { get; set; }
}
