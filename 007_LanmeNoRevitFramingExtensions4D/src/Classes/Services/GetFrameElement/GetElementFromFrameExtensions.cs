/*
 * Extension methods that collect the beam instances of a frame's vertical segment groups on one
 * side.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Trimmer;
using LanmeNo.Revit.FramingExtensions4D.Frame;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Services.GetFrameElement
{
    public static class GetElementFromFrameExtensions
    {
        public static IEnumerable<FamilyInstance> GetLeftStuds(this TotalFrame frame, Document doc)
        {
            return GetStudsBySide(frame, doc, FrameSide.Left);
        }

        public static IEnumerable<FamilyInstance> GetRightStuds(this TotalFrame frame, Document doc)
        {
            return GetStudsBySide(frame, doc, FrameSide.Right);
        }

        private static IEnumerable<FamilyInstance> GetStudsBySide(TotalFrame frame, Document doc, FrameSide frameSide)
        {
            // Each ?. and ?? turns a missing frame, group list, segment list or segment into an
            // empty sequence. Groups are matched by exact Side equality, so a group marked
            // LeftAndRight is returned by neither method. FindAll runs at call time, but
            // GetAllBeams runs only when the result is enumerated, and again on each enumeration.
            return frame?.VerticalSegmentGroups?
                .FindAll(x => x.Side == frameSide)?
                .SelectMany(gr => gr.Segments?
                    .SelectMany(seg => seg?.GetAllBeams(doc) ?? Enumerable.Empty<FamilyInstance>())
                    ?? Enumerable.Empty<FamilyInstance>())
                ?? Enumerable.Empty<FamilyInstance>();
        }
    }
}
