/*
 * Host for generic-model family instances that takes its facing from the instance and orients the
 * inherited location line by a cross-product test. After the base class sets the dimension lines,
 * it moves them onto the plane through the location line's midpoint. It then resizes height and
 * width from the instance parameters when those are nonzero.
 */
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.GeometryUtils;
using LanmeNo.Geometry;
using Autodesk.Revit.DB;
using LanmeNo.Revit.InsertExtensions.Common.ExtensionMethods;

namespace LanmeNo.Revit.InsertExtensions.Model.Hosts
{
    public class GenericModelHost : FamilyInstanceHost
    {
        public GenericModelHost(FamilyInstance element, Document currentProjectDocument, bool calcByLocationLine) :
            base(element, currentProjectDocument, false, calcByLocationLine)
        {
        }

        public override XYZ FacingToLeft => base.FacingToLeft;

        public override bool IsFacingFlipped()
        {
            return base.IsFacingFlipped();
        }

        public override XYZ GetFacingOrientation()
        {
            var fi = (FamilyInstance)_element.Instance;
            return ToModelCoordinatesVector(fi.FacingOrientation);
        }

        public override XYZ GetLocationLineDirection()
        {
            return GetLocationLine().Direction;
        }

        /// <summary>
        /// Keeps the base line when gd crossed with its direction is almost +Z, and reverses it in
        /// every other case.
        /// </summary>
        public override Line GetLocationLine()
        {
            var line = base.GetLocationLine();
            if (XYZ.BasisZ.IsAlmostEqualTo(gd.CrossProduct(line.Direction))) return line;
            return LineUtils.ReverseLine(line);
        }

        protected override void SetDimensionLines(bool calcByLocationLine)
        {
            base.SetDimensionLines(calcByLocationLine);
            if (!HasMeasures) return;
            var locLine =
                ToModelCoordinates(
                    _element.Instance.GetLocationCurveCurveRecalculated()) as Line;
            var height = GetHeightParameterValue();
            var width = GetWidthParameterValue();
            // Both lines are flattened onto the plane through the location-line midpoint whose
            // normal is the facing orientation.
            var projectedLength = ProjectToCenterPlane(_lengthCurve, locLine.GetCenter());
            _heightCurve = ProjectToCenterPlane(_heightCurve, locLine.GetCenter());
            var p0 = _heightCurve.GetEndPoint(0);
            // Moves the length line so it passes through the height line's start point instead of
            // its center.
            var lineAlongLengthCenter = projectedLength.MoveLine(p0 - _heightCurve.GetCenter());
            var heightCenter = lineAlongLengthCenter.GetCenter();
            // A zero height parameter keeps the projected height line. Otherwise the line is
            // rebuilt upward from heightCenter; for example, a height of 3 gives a 3-unit line
            // starting there.
            if (height != 0)
                _heightCurve = Line.CreateBound(heightCenter, heightCenter + _heightCurve.Direction * height);
            // Raises the length line by half the height line so it crosses the height line's
            // midpoint. With a height of 3 the shift is 1.5.
            _lengthCurve = lineAlongLengthCenter.MoveLine(_heightCurve.Direction * (_heightCurve.Length / 2));
            var lengthCenter = _heightCurve.GetCenter();
            // Width is centred on the height line's midpoint, half on each side along its current
            // direction. A zero width keeps the inherited width line.
            if (width != 0)
                _widthCurve = Line.CreateBound(lengthCenter - _widthCurve.Direction * (width / 2),
                    lengthCenter + _widthCurve.Direction * (width / 2));
        }

        private Line ProjectToCenterPlane(Line line, XYZ center)
        {
            return ProjectionUtils.LineProjectationOnPlane(PlaneUtils.NewPlane(GetFacingOrientation(), center), line);
        }

        private XYZ GetDownCenterPoint(XYZ center, Line locationLine)
        {
            return ProjectionUtils.PointProjectionOnPlane(PlaneUtils.NewPlane(locationLine.Direction, center),
                locationLine.GetEndPoint(0));
        }
    }
}
