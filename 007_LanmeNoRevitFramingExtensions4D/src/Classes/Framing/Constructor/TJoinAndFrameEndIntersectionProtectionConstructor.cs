/*
 * Protects T joins and frame ends from the middle stud block: when the middle stud line crosses a
 * T-join or wall-end box, its gypsum board frame members are marked as blocking a T-join box and
 * the crossed boxes are added to the frame's protection boxes.
 */
using System.Collections.Generic;
using LanmeNo.Revit.Extentions.Calculate.Intersections;
using LanmeNo.Revit.FramingExtensions4D.Classes.Bounding;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Constructor
{
    public static class TJoinAndFrameEndIntersectionProtectionConstructor
    {
        public static void ConstructTJoinAndFrameEndIntersectionProtectionAdditionalSegments(TotalFrame frame, FrameBoxes frameBoxes, CustomConnectionBase block)
        {
            var segment = frame?.MiddleStudManager?.Segment;
            var line = segment?.ProfileCurve?.GetLine();
            if (line == null || frameBoxes == null || block?.HasDefinedBeams() != true)
            {
                return;
            }
            var crossed = new List<OrientedXYZBox>();
            foreach (var box in GetTJoinAndFrameEndBoxes(frameBoxes))
            {
                if (OrientedXyzBoxUtils.IsLineIntersectingBoxes(line, new List<OrientedXYZBox> { box }, true))
                {
                    crossed.Add(box);
                }
            }
            if (crossed.Count == 0)
            {
                return;
            }
            segment.GypsumBoardFrameMembers.ForEach(x => x.IsBlockingTjoinBox = true);
            frameBoxes.ProtectionBoxes ??= new List<OrientedXYZBox>();
            frameBoxes.ProtectionBoxes.AddRange(crossed);
        }

        private static List<OrientedXYZBox> GetTJoinAndFrameEndBoxes(FrameBoxes frameBoxes)
        {
            var boxes = new List<OrientedXYZBox>();
            boxes.AddRange(frameBoxes.TJoinBoxes ?? new List<OrientedXYZBox>());
            boxes.AddRange(frameBoxes.TJoinBoxesFromGaps ?? new List<OrientedXYZBox>());
            boxes.AddRange(frameBoxes.WallEndBoxes ?? new List<OrientedXYZBox>());
            return boxes;
        }
    }
}
