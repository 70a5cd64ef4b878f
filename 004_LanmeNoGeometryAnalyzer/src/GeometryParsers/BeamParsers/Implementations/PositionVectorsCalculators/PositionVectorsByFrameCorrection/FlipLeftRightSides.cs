/*
 * Swaps a beam's position vectors of the length ends: Left and Right swap (the machine reads
 * lengths right to left). The vectors given are changed and returned.
 */
using LanmeNo.Common.Processing.SingleItem;
using LanmeNo.GeometryAnalyzer.ValueObjects;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.PositionVectorsCalculators.PositionVectorsByFrameCorrection;

public class FlipLeftRightSides : IItemProcessing<PositionVectors>
{
    public PositionVectors Process(PositionVectors pv)
    {
        if (pv == null)
        {
            return null;
        }

        (pv.Left, pv.Right) = (pv.Right, pv.Left);
        return pv;
    }
}
