/*
 * Parses one panel layer in the context of an already parsed host, using the given configuration
 * and a settable boundary points calculator that works per element and host.
 */
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.CncWood.Service.Frame.LayeredFrame;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.ElementExtentions;

namespace LanmeNo.CncWood.Service.Frame.CncFrameAnalysis;

public interface IPanelLayerAnalyzer
{
	DocumentContainer DocH { get; set; }
	IParsedElementBoundaryPointsCalculatorByFrame BoundaryPointsCalculator { get; set; }
	IParsedLayer Analyze(IParsedHost parsedFrame, FrameLayerM layer, FrameAnalyzerConfiguration FrameAnalyzerConfig);
}
