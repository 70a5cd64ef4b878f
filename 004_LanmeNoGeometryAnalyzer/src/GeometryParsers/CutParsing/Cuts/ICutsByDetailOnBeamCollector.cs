/*
 * Scans a parsed beam for structural connectors, including nails only on request. The method
 * returns void, so its results leave through side effects.
 */
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts;

public interface ICutsByDetailOnBeamCollector
{
    void SearchForStructuralConnectorsOnBeam(IParsedBeam parsedBeam, bool collectNails);
}
