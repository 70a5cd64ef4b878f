/*
 * A beam of the plotting geometry model (EasyFrame's over-length beams, 003): its centre line,
 * its length, and the beams joined at its two ends.
 */
using LanmeNo.GeometryAnalyzer.GeometryContainer.Sequences;

namespace LanmeNo.GeometryAnalyzer.BIM.Beams;

public interface IBeam
{
    Sequence CenterLineSequence { get; }
    BeamPluses Pluses { get; }
    Sequence GetCenterLine();
    LengthValue GetLength();
}
