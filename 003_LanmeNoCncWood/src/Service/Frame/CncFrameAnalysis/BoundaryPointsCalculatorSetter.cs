/*
 * First step of building a panel layer analyzer: takes the boundary points calculator and hands
 * on the step that takes the profile analyzer.
 */
namespace LanmeNo.CncWood.Service.Frame.CncFrameAnalysis
{
    public interface BoundaryPointsCalculatorSetter
    {
        ProfileAnalyzerSetter Set(IParsedElementBoundaryPointsCalculatorByFrame boundaryPointsCalculator);
    }
}
