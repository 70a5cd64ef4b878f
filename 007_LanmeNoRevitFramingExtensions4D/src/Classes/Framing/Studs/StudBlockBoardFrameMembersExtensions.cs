/*
 * Gives the stud block (the CustomConnectionBase StudsUpdaterCustom holds as StudBoxDbBlock) the
 * step that lays out the middle stud segment's gypsum board frame members: one member for each
 * beam the block defines, flags cleared, to be marked by the constructors that follow.
 */
using System.Collections.Generic;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs
{
    public static class StudBlockBoardFrameMembersExtensions
    {
        /// <summary>
        /// Returns false when the frame has no middle stud segment, so the stud update has nothing
        /// to work on; a block without beams leaves the segment with no members.
        /// </summary>
        public static bool UpdateStudSegmentsBoardFrameMembers(this CustomConnectionBase block, StudsUpdaterCustom updater)
        {
            var segment = updater.FrameManager.Frame?.MiddleStudManager?.Segment;
            if (segment == null)
            {
                return false;
            }
            var count = block?.Definition?.GetTotalBeamCount() ?? 0;
            var members = new List<GypsumBoardFrameMember>();
            for (var i = 0; i < count; i++)
            {
                members.Add(new GypsumBoardFrameMember());
            }
            segment.GypsumBoardFrameMembers = members;
            return true;
        }
    }
}
