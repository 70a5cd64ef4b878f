/*
 * Turns BeamsLayerAnalyzerArgs into a parsed layer, using a swappable beams operations analyzer
 * that takes the same argument type and yields the parsed beams with their cuts.
 */
using LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Implementations.FrameMembersAnalyzer;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;

namespace LanmeNo.CncWood.Service.Frame.CncFrameAnalysis;

public interface IBeamsLayerAnalyzer
{
	IBeamsOperationsAnalyzerBase GetParsedBeamsWithCutsProvider();
	void SetParsedBeamsWithCutsProvider(IBeamsOperationsAnalyzerBase parsedBeamsOperationsAnalyzer);

	IParsedLayer Provide(BeamsLayerAnalyzerArgs item);
}
