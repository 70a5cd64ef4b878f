/*
 * A layout mark showing where another member sits on the beam.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.ValueObjects;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;

public class LayoutPositionMarkCut : MachineOperation
{
    /// <summary>The width of the member laid out, between the mark's two lines.</summary>
    public double LayoutLength { get; set; }
    public Curve LeftLine { get; set; }
    public Curve RightLine { get; set; }

}
