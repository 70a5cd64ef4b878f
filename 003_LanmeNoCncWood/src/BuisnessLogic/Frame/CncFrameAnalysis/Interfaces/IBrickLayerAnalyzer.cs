/*
 * Turns a brick layer of a frame into a parsed layer.
 */
using LanmeNo.CncWood.Service.Frame.CncFrameAnalysis;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.Common.ValueProviders.Interfaces;

namespace LanmeNo.CncWood.BuisnessLogic.Frame.CncFrameAnalysis.Interfaces
{
    public interface IBrickLayerAnalyzer : IValueProvider<BeamsLayerAnalyzerArgs, IParsedLayer>
    {
    }
}
