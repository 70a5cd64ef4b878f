/*
 * Marks the middle stud's gypsum board frame members that stand in a frame opening: when the middle
 * stud line crosses a real opening box of the frame, its members belong to an opening block.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Bounding;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Constructor
{
    public static class OpeningMemberSegmentConstructor
    {
        public static void ConstructOpeningMemberSegments(WallFramingManager frameManager)
        {
            var segment = frameManager?.Frame?.MiddleStudManager?.Segment;
            var line = segment?.ProfileCurve?.GetLine();
            if (line == null)
            {
                return;
            }
            var inOpening = OrientedXyzBoxUtils.IsLineIntersectingBoxes(line, FrameBoxes.GetRealOpeningBoxes(frameManager), true);
            segment.GypsumBoardFrameMembers.ForEach(x => x.IsOpeningBlock = inOpening);
        }
    }
}
