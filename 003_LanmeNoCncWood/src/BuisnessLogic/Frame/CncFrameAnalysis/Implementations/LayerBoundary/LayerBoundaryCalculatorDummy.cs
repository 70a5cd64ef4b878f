/*
 * Calculator for host types whose layers need no boundary work: Calculate returns the layer
 * untouched. The private constructor makes Create the only way to get an instance.
 */
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;

namespace LanmeNo.CncWood.BuisnessLogic.Frame.CncFrameAnalysis.Implementations.LayerBoundary
{
    public class LayerBoundaryCalculatorDummy : LayerBoundaryCalculatorBase
    {
        private LayerBoundaryCalculatorDummy()
        {
        }

        public static LayerBoundaryCalculatorDummy Create() => new();

        public override IParsedLayer Calculate(IParsedHost parsedFrame, IParsedLayer parsedLayer)
        {
            return parsedLayer;
        }
    }
}
