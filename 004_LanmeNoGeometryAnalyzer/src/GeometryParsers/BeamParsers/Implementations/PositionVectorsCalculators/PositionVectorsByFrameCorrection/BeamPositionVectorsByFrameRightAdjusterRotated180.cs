/*
 * Adjusts a beam's position vectors as BeamPositionVectorsByFrameRightAdjuster does, then turns
 * them half a turn in the frame's plane (about the beam's Front): the length then points to the
 * frame's left and Top/Bottom swap, while the face toward the frame normal stays in front.
 */
using LanmeNo.GeometryAnalyzer.ValueObjects;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.PositionVectorsCalculators.PositionVectorsByFrameCorrection;

public class BeamPositionVectorsByFrameRightAdjusterRotated180 : BeamPositionVectorsByFrameRightAdjuster
{
    public override PositionVectors Provide(PositionVectorsByFrameAdjusterArgs item)
    {
        PositionVectors pv = base.Provide(item);
        if (pv?.Right == null || item?.FrameVectors?.LeftToRight == null)
        {
            return pv;
        }

        TurnAboutFront(pv);
        return pv;
    }
}
