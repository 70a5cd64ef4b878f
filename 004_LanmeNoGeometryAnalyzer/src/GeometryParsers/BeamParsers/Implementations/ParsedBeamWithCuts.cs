/*
 * Pairs a parsed beam with its cuts and the details hosted on it, nesting further beams of the
 * same kind.
 */
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using System.Collections.Generic;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;

public partial class ParsedBeamWithCuts : IParsedBeamWithCuts
{
    public List<IParsedBeamWithCuts> HostedDetails { get; set; } = new List<IParsedBeamWithCuts>();
    public IParsedBeam ParsedBeam { get; set; }
    /// <summary>
    /// No initializer, so it starts null.
    /// </summary>
    public List<ICut> Cuts { get; set; }
}
