/*
 * TJoinUpdater, the plates a T join's stud meets: like the frame's side segments (FrameEndUtils), the
 * segment joins to the top plate segment its top end meets and to the bottom plate segment its bottom
 * end meets; the points given for the search stand in for the stud's ends where the caller has them.
 * Written from its caller (AddBeamMaybe).
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;

public static partial class TJoinUpdater
{
    internal static void FindTopBottomJoins(TotalFrame frame, VerticalFrameSegment segment, ref XYZ start, ref XYZ end,
        XYZ startForFindJoin = null, XYZ endForFindJoin = null)
    {
        if (frame == null || segment == null)
            return;
        try
        {
            var helper = ConnectsToTopBottomProfileHelper.GetFromFrame(frame);
            var bottomPoint = startForFindJoin ?? start;
            var topPoint = endForFindJoin ?? end;
            if (bottomPoint != null)
                segment.BottomUID = helper.GetConnectedBottomSegmentUid(bottomPoint);
            if (topPoint != null)
                segment.TopUID = helper.GetConnectedTopSegmentUid(topPoint);
        }
        catch
        {
            // ignored
        }
    }
}
