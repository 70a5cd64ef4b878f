/*
 * Analyzes CNC frames into parsed hosts, either one per AnalyzeFrame call or as a list through
 * Analyze. Its collaborators are settable properties: a layer sorter, a framing-layer analyzer for
 * beam layers, a sheathing-layer analyzer for panel layers, a parsed-host provider, a bounding
 * planes provider and a rotation calculator provider.
 */
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Implementations.FrameBoudaryPlanesProviders;
using LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Interfaces;
using LanmeNo.CncWood.Service.Frame.LayeredFrame;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.ElementExtentions;
using LanmeNo.GeometryAnalyzer.ValueObjects;

namespace LanmeNo.CncWood.Service.Frame.CncFrameAnalysis;

public interface ICncHostFrameAnalyzer
{
    DocumentContainer DocH { get; set; }
    FrameAnalyzerConfiguration FrameAnalyzerConfig { get; set; }
    ILayerSorter LayerSorter { get; set; }
    IBeamsLayerAnalyzer FramingLayerAnalyzer { get; set; }
    IPanelLayerAnalyzer SheathingLayerAnalyzer { get; set; }
    IParsedHostProvider ParsedFrameProvider { get; set; }
    List<IParsedHost> Analyze(List<ICncFrame> frames);
    IParsedHost AnalyzeFrame(ICncFrame frame);
    /// <summary>
    /// This is the only collaborator marked nullable, so code using it has to allow for it being
    /// absent.
    /// </summary>
    IRotationCalculatorProvider? RotationCalculatorProvider { get; set; }
    IParsedFrameBoundingPlanesProvider HostBoundingPlanesProvider { get; set; }
}
