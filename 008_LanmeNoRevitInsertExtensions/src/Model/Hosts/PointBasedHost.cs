/*
 * Host for point-based family instances that rebuilds its dimension lines around the insertion
 * point after the base class computes them. The former height line becomes the length axis, and
 * the width and length lines become height and width. Nonzero size parameters then resize them
 * about a common center. These lines drive the reference direction and the face-searching lines,
 * which are chosen per location and shifted to pass through a given point.
 */
using LanmeNo.ElementUtils.GeometryUtils;
using LanmeNo.Geometry;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using LanmeNo.Revit.InsertExtensions.Common.ExtensionMethods;
using Location = LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;

namespace LanmeNo.Revit.InsertExtensions.Model.Hosts
{
    public class PointBasedHost : FamilyInstanceHost
    {
        public PointBasedHost(FamilyInstance element, Document currentProjectDocument,
            bool calcByLocationLine = false) :
            base(element, currentProjectDocument, false, calcByLocationLine)
        {
        }

        protected override XYZ GetReferenceDirection(XYZ faceSearchingDirection, Line lengthCurve, Line heightCurve,
            Location location, LanmeNo.Revit.InsertExtensions.Intersections.Validators.IPlaceOnHostSideValidator placeOnHostSideValidator, bool topOnProject)
        {
            // Locations not listed below return the zero vector.
            var v = new XYZ();
            switch (location)
            {
                case Location.Top:
                case Location.Bottom:
                case Location.Left:
                case Location.Right:
                case Location.HeightCenter:
                case Location.LengthCenter:
                    // Side and center locations use the cross product of the length direction with
                    // the search direction.
                    v = lengthCurve.Direction.CrossProduct(faceSearchingDirection);
                    break;
                case Location.Length:
                case Location.Width:
                case Location.WidthCenter:
                    // Length, width and width-center use the length direction crossed with the
                    // height direction, independent of the search direction.
                    v = lengthCurve.Direction.CrossProduct(heightCurve.Direction);
                    break;
            }
            return v;
        }

        protected override void SetDimensionLines(bool calcByLocationLine)
        {
            base.SetDimensionLines(calcByLocationLine);
            if (!HasMeasures) return;
            var height = GetHeight();
            var width = GetWidth();
            // Axes are rotated: the old height line becomes length, the old width line becomes
            // height, and the saved length line becomes width.
            var lengthLineTmp = _lengthCurve;
            _lengthCurve = ProjectLengthToCenter(_heightCurve);
            var center = _lengthCurve.GetCenter();
            _heightCurve = _widthCurve;
            _widthCurve = lengthLineTmp;
            // Height and width lines are rebuilt symmetric about the new length line's center.
            // Zero sizes leave the reassigned lines unchanged.
            if (height != 0)
                _heightCurve = Line.CreateBound(center - _heightCurve.Direction * (height / 2),
                    center + _heightCurve.Direction * (height / 2));
            if (width != 0)
                _widthCurve = Line.CreateBound(center - _widthCurve.Direction * (width / 2),
                    center + _widthCurve.Direction * (width / 2));
        }

        /// <inheritdoc />
        public override IEnumerable<Line> GetFaceSearchingLines(XYZ point, Location location,
            LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules.SDRule rule)
        {
            // Center locations add both senses of the same axis and other listed locations add
            // one. An unlisted location returns an empty list.
            var ret = new List<Line>();
            switch (location)
            {
                case Location.Left:
                    ret.Add(_widthCurve.ReverseLine());
                    break;
                case Location.Right:
                    ret.Add(WidthCurve);
                    break;
                case Location.Top:
                    ret.Add(_heightCurve);
                    break;
                case Location.Bottom:
                    ret.Add(_heightCurve.ReverseLine());
                    break;
                case Location.Length:
                    ret.Add(_lengthCurve.ReverseLine());
                    break;
                case Location.Width:
                    ret.Add(_lengthCurve);
                    break;
                case Location.LengthCenter:
                    ret.Add(_widthCurve.ReverseLine());
                    ret.Add(WidthCurve);
                    break;
                case Location.HeightCenter:
                    ret.Add(_heightCurve);
                    ret.Add(_heightCurve.ReverseLine());
                    break;
                case Location.WidthCenter:
                    ret.Add(_lengthCurve.ReverseLine());
                    ret.Add(_lengthCurve);
                    break;
            }

            // Every line is shifted so its midpoint lands on point, keeping its direction and
            // length.
            for (var i = 0; i < ret.Count; i++)
            {
                var vectorToMove = point - ret[i].GetCenter();
                ret[i] = ret[i].MoveLine(vectorToMove);
            }
            return ret;
        }

        /// <summary>
        /// When facing and hand are perpendicular, projecting onto the facing plane and then the
        /// hand plane collapses the line onto the axis through the insertion point normal to both.
        /// </summary>
        private Line ProjectLengthToCenter(Line lengthLine)
        {
            var fi = (FamilyInstance)_element.Instance;
            var lp = fi.Location as LocationPoint;
            var point = ToModelCoordinates(lp.Point);
            var facingPlane = PlaneUtils.NewPlane(ToModelCoordinatesVector(fi.FacingOrientation), point);
            var handPlane = PlaneUtils.NewPlane(ToModelCoordinatesVector(fi.HandOrientation), point);
            var first = ProjectionUtils.LineProjectationOnPlane(facingPlane, lengthLine);
            var second = ProjectionUtils.LineProjectationOnPlane(handPlane, first);
            return second;
        }

        /// <summary>
        /// Falls back to the width parameter when height is zero, so a single nonzero size gives a
        /// square section: a height of 0 and a width of 0.5 make both 0.5.
        /// </summary>
        private double GetHeight()
        {
            var height = GetHeightParameterValue();
            if (height == 0) height = GetWidthParameterValue();
            return height;
        }

        /// <summary>
        /// Mirrors GetHeight, falling back to the height parameter when width is zero.
        /// </summary>
        private double GetWidth()
        {
            var width = GetWidthParameterValue();
            if (width == 0) width = GetHeightParameterValue();
            return width;
        }
    }
}
