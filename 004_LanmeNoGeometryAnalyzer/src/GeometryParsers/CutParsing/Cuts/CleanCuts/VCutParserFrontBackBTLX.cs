using System.Collections.Generic;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.CleanCuts;

/// <summary>
/// The front/back V cut (see VCutParserFrontBackHundegger) with each face measured as a BTL clean cut.
/// </summary>
public class VCutParserFrontBackBTLX : ICutParser
{
    public List<ICut> Calculate(IParsedElement parsedElement, CutInfo cut)
    {
        return VCutParserFrontBackHundegger.CalculateByEndCuts(parsedElement, cut, new CleanCutParserBTL());
    }
}
