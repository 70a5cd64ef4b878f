/*
 * Wraps a set of points and two direction vectors into an axis-aligned Outline built in the frame
 * those directions define, and compares such boxes. The Outline is computed lazily on first read.
 * GetTransform maps the stored points, and the minimum and maximum of the mapped points become the
 * box corners. The outline constructor supplies the box directly and skips that computation. The
 * comparison methods all read Outline, so each box is computed at most once.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;

namespace LanmeNo.Geometry.DataClasses
{
    public class OrientedOutlineBox
    {
        private readonly XYZ _leftToRight;
        private readonly XYZ _bottomToTop;
        /// <summary>
        /// Cache for the Outline property; it stays null until first read, unless the outline
        /// constructor sets it.
        /// </summary>
        private Outline _outline;
        public List<XYZ> Points { get; set; }
        public Transform T { get; set; }

        public Outline Outline
        {
            get
            {
                if (_outline == null)
                {
                    var t = GetTransform();
                    var newPoints = GetTransformedPoints(t);
                    // The corners are in the transformed frame, not in model coordinates, so only
                    // boxes built in the same frame can be compared meaningfully.
                    _outline = new Outline(newPoints.GetXYZMinFromMany(), newPoints.GetXYZMaxFromMany());
                }

                return _outline;
            }
        }

        public OrientedOutlineBox(List<XYZ> points, XYZ leftToRight, XYZ bottomToTop)
        {
            _bottomToTop = bottomToTop;
            _leftToRight = leftToRight;
            Points = points;
        }

        public OrientedOutlineBox(Outline outline)
        {
            _outline = outline;
        }

        public Transform GetTransform()
        {
            return TransformUtils.GetTransformToXYPlane(_leftToRight, _bottomToTop, null);
        }

        public List<XYZ> GetTransformedPoints(Transform t)
        {
            return Points.Select(p => t.OfPoint(p)).ToList();
        }

        public bool IsIntersecting(OrientedOutlineBox other)
        {
            if (other?.Outline == null) return false;
            // The negative tolerance means the boxes must overlap by at least that amount in each
            // coordinate, so boxes that only touch do not count as intersecting.
            return Outline.Intersects(other.Outline, -0.00001);
        }

        public bool IsOverlappingInY(OrientedOutlineBox other)
        {
            if (Outline == null || other?.Outline == null) return false;
            // Two ranges overlap if an end of either lies inside the other. For example, with this
            // box at [0,10] and the other at [-5,20], neither of the other's ends falls inside
            // [0,10], but 0 falls inside [-5,20], so the result is true.
            return (other.Outline.MinimumPoint.Y.IsBetween(Outline.MinimumPoint.Y, Outline.MaximumPoint.Y)
                    || other.Outline.MaximumPoint.Y.IsBetween(Outline.MinimumPoint.Y, Outline.MaximumPoint.Y)
                    || Outline.MinimumPoint.Y.IsBetween(other.Outline.MinimumPoint.Y, other.Outline.MaximumPoint.Y)
                    || Outline.MaximumPoint.Y.IsBetween(other.Outline.MinimumPoint.Y, other.Outline.MaximumPoint.Y));
        }

        public bool IsOverlappingInX(OrientedOutlineBox other)
        {
            // Applies the same four-way end test as the Y check, but on the X range.
            if (Outline == null || other?.Outline == null) return false;
            return (other.Outline.MinimumPoint.X.IsBetween(Outline.MinimumPoint.X, Outline.MaximumPoint.X)
                    || other.Outline.MaximumPoint.X.IsBetween(Outline.MinimumPoint.X, Outline.MaximumPoint.X)
                    || Outline.MinimumPoint.X.IsBetween(other.Outline.MinimumPoint.X, other.Outline.MaximumPoint.X)
                    || Outline.MaximumPoint.X.IsBetween(other.Outline.MinimumPoint.X, other.Outline.MaximumPoint.X));
        }
    }
}
