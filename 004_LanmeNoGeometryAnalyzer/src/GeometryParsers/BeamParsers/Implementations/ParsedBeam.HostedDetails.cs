/*
 * The details a beam hosts, as the CNC exporter (003) sets them after analysing the members.
 */
using System.Collections.Generic;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;

public partial class ParsedBeam
{
    public List<IParsedBeamWithCuts> HostedDetails { get; set; }
}
