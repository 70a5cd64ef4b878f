/*
 * Two analyzers take the same BeamsLayerAnalyzerArgs input: one yields parsed beams with their
 * cuts, the other yields parsed sheets, both as an IEnumerable.
 */
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.PartParsers;

namespace LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Implementations.FrameMembersAnalyzer;

public interface IBeamsOperationsAnalyzerBase
{
	IEnumerable<IParsedBeamWithCuts> Provide(BeamsLayerAnalyzerArgs item);
}

public interface ISheatsOperationsAnalyzer
{
	IEnumerable<IParsedSheat> Provide(BeamsLayerAnalyzerArgs item);
}
