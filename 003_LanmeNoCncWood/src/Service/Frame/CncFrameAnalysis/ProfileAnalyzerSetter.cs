/*
 * Second step of building a panel layer analyzer: takes the sheathing profile analyzer and hands
 * back the finished analyzer.
 */
using LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Implementations.FrameMembersAnalyzer;

namespace LanmeNo.CncWood.Service.Frame.CncFrameAnalysis
{
    public interface ProfileAnalyzerSetter
    {
        IPanelLayerAnalyzer Set(SheathingLayerProfileAnalyzer profileAnalyzer);
    }
}
