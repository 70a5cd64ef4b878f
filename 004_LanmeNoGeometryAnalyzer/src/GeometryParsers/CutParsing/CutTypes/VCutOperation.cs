/*
 * A V cut on a beam end: two end cuts meeting along one edge, each cut taken from its own side up
 * to that edge. The first cut's start distance and insertion point are MachineOperation's
 * DistanceFromStart1 and InsertionPoint.
 */
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.Models;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;

public class VCutOperation : MachineOperation
{
    public VCutOperation(CutInfo cut) : base(cut)
    {
    }

    public double Angle1 { get; set; }
    public double Angle2 { get; set; }
    public double Bevel1 { get; set; }
    public double Bevel2 { get; set; }
    public double DistanceFromStart2 { get; set; }
    /// <summary>The side each cut is taken from.</summary>
    public CutPosition ReferenceSide1 { get; set; }
    public CutPosition ReferenceSide2 { get; set; }
    /// <summary>How far the edge where the two cuts meet lies from the first and the second reference side.</summary>
    public double CutCenterDistanceFromLeftSide { get; set; }
    public double CutCenterDistanceFromRightSide { get; set; }
    /// <summary>The beam end the cut is on: Left for the start, Right for the end.</summary>
    public CutPosition Orientation { get; set; }
}
