/*
 * Fits the middle stud segment to the stud block: ConstructBlock sizes its framing beam entries to
 * the beams the block defines; UpdateMiddleStudSegments keeps one gypsum board frame member for each
 * of those beams, keeping the members already there (and their flags) and adding or dropping the
 * ones past the end.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Constructor
{
    public static class MiddleStudSegmentConstructor
    {
        public static void ConstructBlock(Document doc, TotalFrame frame, CustomConnectionBase block)
        {
            var segment = frame?.MiddleStudManager?.Segment;
            if (segment?.ProfileCurve == null || block?.Definition == null)
            {
                return;
            }
            segment.ProfileCurve.RemoveAddSegmentFramingBeams(block.Definition.GetTotalBeamCount(), doc);
        }

        public static void UpdateMiddleStudSegments(TotalFrame frame, CustomConnectionBase block)
        {
            var segment = frame?.MiddleStudManager?.Segment;
            if (segment?.GypsumBoardFrameMembers == null)
            {
                return;
            }
            var count = block?.Definition?.GetTotalBeamCount() ?? 0;
            var members = segment.GypsumBoardFrameMembers;
            if (members.Count > count)
            {
                members.RemoveRange(count, members.Count - count);
            }
            while (members.Count < count)
            {
                members.Add(new GypsumBoardFrameMember());
            }
        }
    }
}
