/*
 * The parsed beam as a beam of the plotting geometry model, made from its solids on each call.
 */
using LanmeNo.GeometryAnalyzer.BIM.Beams;
using LanmeNo.GeometryAnalyzer.GeometryContainer.Elements;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;

public partial class ParsedBeam
{
    public IBeam Beam => new Element3D(this);
}
