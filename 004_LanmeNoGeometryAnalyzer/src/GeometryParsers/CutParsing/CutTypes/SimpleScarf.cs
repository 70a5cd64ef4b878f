/*
 * A simple scarf (a half-depth lap on a beam's end, for joining two beams lengthwise), set by a
 * detail. Position is the reference side; Orientation tells the end: Left the start, Right the end.
 * CutDepth is the depth on the reference side, DepthByOppositeSide the one on the opposite side.
 */
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.Models;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;

public class SimpleScarf : MachineOperation
{
    public SimpleScarf(CutInfo cut) : base(cut)
    {
    }

    public VectorDirection Orientation { get; set; }
}
