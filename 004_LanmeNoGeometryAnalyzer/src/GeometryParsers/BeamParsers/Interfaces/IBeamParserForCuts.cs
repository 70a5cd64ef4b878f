/*
 * Wraps a base beam parser with a collector of candidate cuts and a chained cuts parser, so Parse
 * returns a beam together with its cuts.
 */
using Autodesk.Revit.DB;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;

public interface IBeamParserForCuts
{
    IBeamParserBase BeamParser { get; set; }
    ICutsPrecollector InitialCutsCollector { get; set; }
    IChainedCutsParser CutsParser { get; set; }
    IParsedBeamWithCuts Parse(Element beam, Transform t);
}
