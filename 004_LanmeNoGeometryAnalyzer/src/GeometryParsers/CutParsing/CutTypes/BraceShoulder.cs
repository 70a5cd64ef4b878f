/*
 * A brace shoulder (the double-sloped notch a brace sits in), set by a detail.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.ValueObjects;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;

public class BraceShoulder : MachineOperation
{
    public VectorDirection Orientation { get; set; }
    public double Depth1 { get; set; }
    public double Depth2 { get; set; }
    public bool SplinterFree { get; set; }
}
