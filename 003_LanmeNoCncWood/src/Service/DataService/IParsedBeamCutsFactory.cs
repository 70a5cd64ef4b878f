/*
 * Combines one parsed beam with its list of cuts into a single IParsedBeamWithCuts.
 */
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;

namespace LanmeNo.CncWood.Service.DataService;

public interface IParsedBeamCutsFactory
{
	IParsedBeamWithCuts Create(IParsedBeam beamM, List<ICut> cuts);
}
