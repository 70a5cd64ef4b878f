/*
 * A drilled hole: its diameter, how deep it goes and along which axis, as the CNC exporters
 * read them, plus the countersink and splinter-free settings a drill detail may give.
 */
using Autodesk.Revit.DB;
using LanmeNo.GeometryAnalyzer.Models;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;

public partial class DrillCut : MachineOperation
{
    public DrillCut()
    {
    }

    public DrillCut(CutInfo cut) : base(cut)
    {
    }

    public double Diameter { get; set; }
    public double Depth { get; set; }
    /// <summary>Into the member, from the insertion point.</summary>
    public XYZ DepthDirection { get; set; }
    /// <summary>From the insertion point to the bottom of the hole.</summary>
    public Line Axis { get; set; }
    public double CountersinkDiam { get; set; }
    public double CountersinkDepth { get; set; }
    public string SplinterFree { get; set; }
    /// <summary>The plane CrossMeas1 is measured from.</summary>
    public Plane crossMeasPlane1 { get; set; }
}
