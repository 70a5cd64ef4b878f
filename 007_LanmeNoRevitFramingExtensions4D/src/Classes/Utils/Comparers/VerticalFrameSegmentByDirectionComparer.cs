/*
 * Orders vertical frame segments (studs) by where their profile curves lie along a direction, as
 * LineByDirectionComparer orders lines: by the curves' midpoints. The document, which callers hand
 * in, is not needed to compare.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Utils.Comparers
{
    public class VerticalFrameSegmentByDirectionComparer : IComparer<VerticalFrameSegment>
    {
        private readonly CurveByDirectionComparer _curveComparer;

        public VerticalFrameSegmentByDirectionComparer(XYZ direction, Document document = null)
        {
            _curveComparer = new CurveByDirectionComparer(direction);
        }

        public int Compare(VerticalFrameSegment x, VerticalFrameSegment y)
        {
            return _curveComparer.Compare(x?.ProfileCurve?.GetCurve(), y?.ProfileCurve?.GetCurve());
        }
    }
}
