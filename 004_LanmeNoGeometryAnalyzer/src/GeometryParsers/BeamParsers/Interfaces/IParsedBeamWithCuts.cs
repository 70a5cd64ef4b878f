/*
 * Pairs a parsed beam with its cuts and nests the same structure recursively for detail elements
 * hosted on it.
 */
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using System.Collections.Generic;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;

public partial interface IParsedBeamWithCuts
{
    IParsedBeam ParsedBeam { get; set; }
    List<ICut> Cuts { get; set; }
    List<IParsedBeamWithCuts> HostedDetails { get; set; }
}
