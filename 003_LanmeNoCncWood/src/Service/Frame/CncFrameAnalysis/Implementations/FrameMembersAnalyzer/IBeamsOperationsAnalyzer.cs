/*
 * Adds fluent configuration to the base beams analyzer: each setter returns the analyzer itself,
 * so a callback taking BoundingPlanes and a beam parser provider can be set in one chained
 * expression.
 */
using LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Implementations.BeamParserProviders;
using LanmeNo.GeometryAnalyzer.ValueObjects;

namespace LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Implementations.FrameMembersAnalyzer;

public interface IBeamsOperationsAnalyzer : IBeamsOperationsAnalyzerBase
{
	IBeamsOperationsAnalyzer SetStartPlaneFunc(Action<BoundingPlanes> setStartPlaneFunc);
	IBeamsOperationsAnalyzer SetBeamParserProvider(IBeamParserProvider beamParserProvider);
}
