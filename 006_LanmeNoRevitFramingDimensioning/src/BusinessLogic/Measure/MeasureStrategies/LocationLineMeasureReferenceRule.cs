/*
 * Picks the dimension reference for a measured element from its location lines. Each line
 * direction is mapped through the element's transforms and projected onto the view plane. The
 * result is the first line with a reference that runs parallel to the measure direction, or else
 * parallel to the element's view direction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure;
using Element = Autodesk.Revit.DB.Element;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies
{
    public class LocationLineMeasureReferenceRule : IMeasureReferenceRule
    {
        private readonly Plane _viewPlane;
        private readonly View _view;
        /// <summary>
        /// Tells when a projected direction matches XYZ.Zero.
        /// </summary>
        private readonly IEqualityComparer<XYZ> _pointEqualityComparer;

        public LocationLineMeasureReferenceRule(Plane viewPlane, View view)
        {
            _pointEqualityComparer = new PointEqualityComparer();
            _viewPlane             = viewPlane;
            _view = view;
        }

        public Reference GetReference(ElementMeasure measurable, XYZ measureDirection, XYZ measureOrderDirection)
        {
            var viewDirection = measurable.ViewDirection;
            var transform     = measurable.Element.GetLinkedTransform();

            var linesDirections = LineUtils
                .GetLinesAntTransformsAll(measurable.Element.Instance, out _, true, _view)
                .Select(tp => Tuple.Create(tp.Item1,
                    GetProjectedDirection(transform.Multiply(tp.Item2).OfVector(tp.Item1.Direction), _viewPlane)));

            // The measure direction wins over the view direction. The view direction is tried only
            // when no referenced line is parallel to the measure direction.
            var sameAsMeasureDirection =
                linesDirections.FirstOrDefault(l => measureDirection.IsParallel(l.Item2) && l.Item1.Reference != null)
                ?? linesDirections.FirstOrDefault(l => viewDirection.IsParallel(l.Item2) && l.Item1.Reference != null);

            // Null means no referenced line matched either direction.
            return sameAsMeasureDirection == null
                ? null
                : measurable.Element.GetReferenceConverter()
                    .Invoke(sameAsMeasureDirection.Item1.Reference);
        }

        private XYZ GetProjectedDirection(XYZ direction, Plane viewPlane)
        {
            var projected = viewPlane.Project(direction);
            // A direction that projects to the zero vector cannot be normalized, so the
            // unprojected direction is kept for the parallel tests.
            return _pointEqualityComparer.Equals(projected, XYZ.Zero) ? direction : projected.Normalize();
        }
    }
}
