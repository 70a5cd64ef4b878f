/*
 * How the line is nailed, as the nailers of the CNC exporter (003) set it: the machine's nailing
 * device, the nail length and the thickness of what is nailed on.
 */
namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;

public partial class NailingLineCut
{
    /// <summary>The index of the nailing device on the machine.</summary>
    public int ToolID { get; set; }

    /// <summary>The nail length, in Revit's internal units.</summary>
    public double NailLength { get; set; }

    /// <summary>The thickness of the layer nailed on, in Revit's internal units.</summary>
    public double NailedThickness { get; set; }
}
