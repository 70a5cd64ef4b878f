/*
 * The parsed beam as a beam of the plotting geometry model (EasyFrame, 003).
 */
using LanmeNo.GeometryAnalyzer.BIM.Beams;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;

public partial interface IParsedBeam
{
    IBeam Beam { get; }
}
