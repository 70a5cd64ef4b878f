/*
 * Bounds the layer by the frame's own left, right, top and bottom planes plus the layer's two face
 * planes, ordered as in CalculateCommon, then hands off to CalculateCommon for the corners and
 * contour.
 */
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.GeometryAnalyzer.ValueObjects;

namespace LanmeNo.CncWood.BuisnessLogic.Frame.CncFrameAnalysis.Implementations.LayerBoundary
{
    public class LayerBoundaryCalculator : LayerBoundaryCalculatorBase
    {
        public override IParsedLayer Calculate(IParsedHost parsedFrame, IParsedLayer parsedLayer)
        {
            var planes = GetPlanesOrdered(parsedFrame, parsedLayer);
            var planeL = planes[1];
            var planeR = planes[0];
            parsedLayer.BP = new BoundingPlanes(parsedFrame.BP.Left, parsedFrame.BP.Right, parsedFrame.BP.Top, parsedFrame.BP.Bottom, planeR, planeL);
            return CalculateCommon(parsedFrame, parsedLayer);
        }
    }
}
