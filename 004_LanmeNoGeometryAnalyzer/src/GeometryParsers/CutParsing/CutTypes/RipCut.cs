/*
 * A longitudinal rip cut along a beam, as the Hundegger export writes it as a hip/ridge cut: the cut's position gives
 * the reference side, Angle its angle, DistanceFromReferenceSide its height and Depth how deep it reaches.
 */
using LanmeNo.GeometryAnalyzer.Models;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;

public class RipCut : MachineOperation
{
    public RipCut(CutInfo cut) : base(cut)
    {
    }

    public double Depth { get; set; }
}
