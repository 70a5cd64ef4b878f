/*
 * Turns a cross-laminated timber (or panel) layer of a frame into a parsed layer.
 */
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.Common.ValueProviders.Interfaces;

namespace LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Interfaces
{
    public interface ICltLayerAnalyzer : IValueProvider<BeamsLayerAnalyzerArgs, IParsedLayer>
    {
    }
}
