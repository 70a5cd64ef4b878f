/*
 * Computes the list of fabrication markings for one parsed beam.
 */
using System.Collections.Generic;
using LanmeNo.GeometryAnalyzer.Models;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;

public interface IMarkingInfoCollector
{
    List<MarkingInfo> CalculateBeamMarkings(IParsedBeam beamM);
}
