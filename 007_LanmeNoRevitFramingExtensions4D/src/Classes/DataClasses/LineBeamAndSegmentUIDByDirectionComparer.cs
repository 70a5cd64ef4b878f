/*
 * Orders the vertical lines of a frame (with their beams and segments) by how far their start points
 * lie along a direction, as XYZ_ByDirectionComparer orders points. Written from
 * RecalculateFrameEndsExtensionByMainFrame and OrcaFrameAssemblySequenceNumbering.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Geometry.Comparers;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    public class LineBeamAndSegmentUIDByDirectionComparer : IComparer<LineBeamAndSegmentUID>
    {
        private readonly XYZ_ByDirectionComparer _pointComparer;

        public LineBeamAndSegmentUIDByDirectionComparer(XYZ direction)
        {
            _pointComparer = new XYZ_ByDirectionComparer(direction);
        }

        public int Compare(LineBeamAndSegmentUID x, LineBeamAndSegmentUID y)
        {
            var px = x?.SegmentLine?.GetEndPoint(0);
            var py = y?.SegmentLine?.GetEndPoint(0);
            if (px == null || py == null)
                return px == null ? (py == null ? 0 : -1) : 1;
            return _pointComparer.Compare(px, py);
        }
    }
}
