/*
 * Gives the middle stud segment one framing beam entry for each of its gypsum board frame members,
 * removing surplus entries and adding missing ones.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Constructor
{
    public static class GypsumBoardFrameMemberConstructor
    {
        public static void Construct(Document doc, TotalFrame frame)
        {
            var segment = frame?.MiddleStudManager?.Segment;
            if (segment?.ProfileCurve == null || segment.GypsumBoardFrameMembers == null)
            {
                return;
            }
            segment.ProfileCurve.RemoveAddSegmentFramingBeams(segment.GypsumBoardFrameMembers.Count, doc);
        }
    }
}
