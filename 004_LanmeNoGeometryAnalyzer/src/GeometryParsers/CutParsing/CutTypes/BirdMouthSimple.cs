/*
 * A plain bird mouth: a notch of two faces across a beam, meeting along a connection edge that
 * runs across the reference side (the cut position), as on a rafter sitting on a plate or purlin.
 */
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.Models;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;

public class BirdMouthSimple : MachineOperation
{
    public BirdMouthSimple(CutInfo cut) : base(cut)
    {
    }

    /// <summary>Inclination of the first face against the reference side (the roof pitch on Hundegger).</summary>
    public double Inclination1 { get; set; }
    /// <summary>Inclination of the second face against the reference side.</summary>
    public double Inclination2 { get; set; }
    /// <summary>How deep the connection edge (the notch's inner corner) lies under the reference side.</summary>
    public double DepthOfConnectionEdgeToCutPositionSide { get; set; }
    /// <summary>Positive when the second face lies towards the beam's end from the first, Negative towards its start.</summary>
    public VectorDirection Orientation { get; set; }
}
