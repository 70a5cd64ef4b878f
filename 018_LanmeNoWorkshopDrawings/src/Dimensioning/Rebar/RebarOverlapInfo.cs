/*
 * Describes how a bar is overlapped, with flags for each side, its bounding outline and a line.
 * ExpandOutlineByVec stretches the outline far in one direction.
 */
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.CollectionExtensions;
using LanmeNo.Utilities;

namespace LanmeNo.WorkshopDrawings.Dimensioning.Rebar
{
    public class RebarOverlapInfo
    {
        public bool IsOverlapedFromLeft;
        public bool IsOverlapedFromRight;

        public bool IsOverlapedFromBottom;// beam
        public bool IsOverlapedFromTop;// beam

        public Outline OutlineBox;
        public Line LineRepresentingForPriority;

        public Outline ExpandOutlineByVec(XYZ vec)
        {
            try
            {
                // The point lies 1000 times vec beyond the outline's centre, and adding it to a
                // copy stretches the box that way. A box from 0 to 1 with vec (1,0,0) then reaches
                // 1000.5 in X.
                var point = PointUtils.GetMiddlePoint(OutlineBox.MinimumPoint, OutlineBox.MaximumPoint) + vec * 1000;
                var result = new Outline(OutlineBox);
                result.AddPoint(point);
                XYZ min = result.MinimumPoint;
                XYZ max = result.MaximumPoint;
                // The result is rebuilt from the corners after FixBBoxMinMax adjusts them.
                BoundingBoxUtils.FixBBoxMinMax(ref min, ref max);
                return new Outline(min, max);
            }
            catch
            {
            }
            // Any failure, such as a null OutlineBox, returns null.
            return null;
        }
    }
}
