/*
 * Stud lookups. GetIntersectingStudSegments: the frame's vertical members (studs, frame ends,
 * opening studs, as TotalFrameUtils.GetVerticalLinesAndBeams gives them) whose line the given line
 * crosses on the plane, each as a member to split with no gap. Written from its caller
 * (VerticalFreeNoggingsFromHorSplitter).
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Nogging;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Utils
{
    public static class StudUtils
    {
        public static List<ElementToSplitInfo> GetIntersectingStudSegments(Line line, TotalFrame frame, FramingHost frameHost, Plane plane)
        {
            if (line == null || frame == null || frameHost == null || plane == null)
                return new List<ElementToSplitInfo>();

            return frame.GetVerticalLinesAndBeams(frameHost.Document)
                .Where(x => x?.SegmentLine != null && x.SegmentBeam != null
                    && CurveUtils.IsCurvesIntersectingInAnyWayOnPlane(x.SegmentLine, line, plane))
                .Select(x => new ElementToSplitInfo(x.SegmentLine, x.SegmentUID, x.SegmentBeam, 0, x.TypeOfStud))
                .ToList();
        }
    }
}
