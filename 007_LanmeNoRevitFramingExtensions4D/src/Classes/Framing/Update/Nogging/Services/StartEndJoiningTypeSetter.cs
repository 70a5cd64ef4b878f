/*
 * Writes the start and end join type codes of a nogging from the join info of the elements at its
 * two ends. Each end is handled on its own. A FrameEndType wall join type is mapped to a number.
 * Failing that, an Opening setting gives 11. With neither, that end's setting is left unchanged.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging.Services;

internal class StartEndJoiningTypeSetter
{
    public void Set(HorizontalFrameSegment nogging, CurveAndSegmentInfo joinsOnStart, CurveAndSegmentInfo joinsOnEnd)
    {
        SetStart(nogging, joinsOnStart);
        SetEnd(nogging, joinsOnEnd);
    }

    private void SetStart(HorizontalFrameSegment nogging, CurveAndSegmentInfo joinsOnStart)
    {
        if (joinsOnStart.GetSetting("FrameEndType", out WallJoinType joinType))
        {
            nogging.SetSetting(GLOBAL_PARAMETERS.JoinsOnStartType, Map(joinType));
        }
        else if (joinsOnStart.HasSetting("Opening"))
        {
            nogging.SetSetting(GLOBAL_PARAMETERS.JoinsOnStartType, MapIsOpening());
        }
    }

    private void SetEnd(HorizontalFrameSegment nogging, CurveAndSegmentInfo joinsOnEnd)
    {
        if (joinsOnEnd.GetSetting("FrameEndType", out WallJoinType joinType))
        {
            nogging.SetSetting(GLOBAL_PARAMETERS.JoinsOnEndType, Map(joinType));
        }
        else if (joinsOnEnd.HasSetting("Opening"))
        {
            nogging.SetSetting(GLOBAL_PARAMETERS.JoinsOnEndType, MapIsOpening());
        }
    }

    /// <summary>
    /// Checks run in this order, so a type that passes several tests gets the first match: free end
    /// 1, F split 2, butt L 4 (6 if internal), other L 3 (5 if internal), and anything else -1.
    /// </summary>
    private static int Map(WallJoinType joinType)
    {
        if (WallJoinTypeUtils.IsTotalyFreeEnd(joinType))
        {
            return 1;
        }

        if (WallJoinTypeUtils.IsFSplittedJoin(joinType))
        {
            return 2;
        }

        if (WallJoinTypeUtils.IsButtLJoin(joinType))
        {
            return WallJoinTypeUtils.IsInternalLJoins(joinType) ? 6 : 4;
        }

        if (WallJoinTypeUtils.IsLJoin(joinType))
        {
            return WallJoinTypeUtils.IsInternalLJoins(joinType) ? 5 : 3;
        }

        return -1;
    }

    private int MapIsOpening()
    {
        return 11;
    }
}
