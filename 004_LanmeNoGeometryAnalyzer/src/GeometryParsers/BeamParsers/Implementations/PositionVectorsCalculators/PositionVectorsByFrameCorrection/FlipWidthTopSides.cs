/*
 * Swaps a beam's position vectors of the top side and the table side: Front and Back swap (the
 * width is laid on the table side). The vectors given are changed and returned.
 */
using LanmeNo.Common.Processing.SingleItem;
using LanmeNo.GeometryAnalyzer.ValueObjects;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.PositionVectorsCalculators.PositionVectorsByFrameCorrection;

public class FlipWidthTopSides : IItemProcessing<PositionVectors>
{
    public PositionVectors Process(PositionVectors pv)
    {
        if (pv == null)
        {
            return null;
        }

        (pv.Front, pv.Back) = (pv.Back, pv.Front);
        return pv;
    }
}
