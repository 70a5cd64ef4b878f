/*
 * Checks a list of other parsed beams against one beam and returns connection info for the beams
 * connected to it.
 */
using System.Collections.Generic;
using LanmeNo.GeometryAnalyzer.Models;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;

public interface IConnectedParsedBeamsCollector
{
    List<ConnectedParsedBeamInfo> CollectConnectedBeams(IParsedBeam beamM, List<IParsedBeam> otherBeams);
}
