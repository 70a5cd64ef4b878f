using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts;

/// <summary>
/// A seat whose face may be turned off its side (between square heels) or a plain lap, found by
/// grouping the cut faces by normal and measured the Hundegger way.
/// </summary>
public class RotatedSeatCutParserHundegger : ICutParser
{
    private readonly ICutParser _parser = new GeneralSeatCutHundeggerParser(new GeneralSeatCutParser(GeneralSeatCutParser.CenterFaceByGrouping), false);

    public List<ICut> Calculate(IParsedElement beamM, CutInfo cut) => _parser.Calculate(beamM, cut);
}
