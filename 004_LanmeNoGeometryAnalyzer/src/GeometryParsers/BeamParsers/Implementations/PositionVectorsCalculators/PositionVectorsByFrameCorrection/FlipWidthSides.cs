/*
 * Swaps a beam's position vectors of the fence side and its opposite: Top and Bottom swap (the
 * width is laid on the fence's opposite side). The vectors given are changed and returned.
 */
using LanmeNo.Common.Processing.SingleItem;
using LanmeNo.GeometryAnalyzer.ValueObjects;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.PositionVectorsCalculators.PositionVectorsByFrameCorrection;

public class FlipWidthSides : IItemProcessing<PositionVectors>
{
    public PositionVectors Process(PositionVectors pv)
    {
        if (pv == null)
        {
            return null;
        }

        (pv.Top, pv.Bottom) = (pv.Bottom, pv.Top);
        return pv;
    }
}
