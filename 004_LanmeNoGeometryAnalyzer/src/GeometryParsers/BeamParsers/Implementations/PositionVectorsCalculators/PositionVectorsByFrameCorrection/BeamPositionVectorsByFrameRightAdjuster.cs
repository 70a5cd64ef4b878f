/*
 * Turns a beam's position vectors to agree with its frame, the beam's length pointing to the
 * frame's right. The beam's Right is compared with the frame direction it runs along most
 * (left-to-right, else bottom-to-top): when it points against it, the beam is turned half a turn
 * about its Top axis (Left/Right and Front/Back swap). Then, when the beam's Front faces against
 * the frame normal, it is turned half a turn about its length (Top/Bottom and Front/Back swap).
 * Each turn keeps the vectors a right-handed set. The vectors given are changed and returned.
 */
using Autodesk.Revit.DB;
using LanmeNo.GeometryAnalyzer.ValueObjects;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.PositionVectorsCalculators.PositionVectorsByFrameCorrection;

public class BeamPositionVectorsByFrameRightAdjuster : IPositionVectorsByFrameAdjuster
{
    public virtual PositionVectors Provide(PositionVectorsByFrameAdjusterArgs item)
    {
        PositionVectors pv = item?.PV;
        FrameVectorBase frame = item?.FrameVectors;
        if (pv?.Right == null || frame?.LeftToRight == null || frame.BottomToTop == null)
        {
            return pv;
        }

        double alongLeftToRight = pv.Right.DotProduct(frame.LeftToRight);
        double alongBottomToTop = pv.Right.DotProduct(frame.BottomToTop);
        double along = System.Math.Abs(alongLeftToRight) >= System.Math.Abs(alongBottomToTop) ? alongLeftToRight : alongBottomToTop;
        if (along < 0)
        {
            TurnAboutTop(pv);
        }

        if (frame.Normal != null && pv.Front != null && pv.Front.DotProduct(frame.Normal) < 0)
        {
            TurnAboutLength(pv);
        }

        return pv;
    }

    protected static void TurnAboutTop(PositionVectors pv)
    {
        (pv.Left, pv.Right) = (pv.Right, pv.Left);
        (pv.Front, pv.Back) = (pv.Back, pv.Front);
    }

    protected static void TurnAboutLength(PositionVectors pv)
    {
        (pv.Top, pv.Bottom) = (pv.Bottom, pv.Top);
        (pv.Front, pv.Back) = (pv.Back, pv.Front);
    }

    protected static void TurnAboutFront(PositionVectors pv)
    {
        (pv.Left, pv.Right) = (pv.Right, pv.Left);
        (pv.Top, pv.Bottom) = (pv.Bottom, pv.Top);
    }
}
