/*
 * Drops element measures that others hide along a view direction. Each measure becomes a rectangle
 * on a plane facing the view through its farthest point, and measures are sorted by that plane's
 * position along the view direction. A rectangle that the union of already kept rectangles hides
 * is dropped; otherwise its measure is kept and the rectangle joins the union, so the sort order
 * decides which of two overlapping elements survives.
 */
using Autodesk.Revit.DB;

using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Geometry.Extensions;

using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Comparers.Compasrison;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Base;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Searchers;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Shapes;
using LanmeNo.Revit.FramingDimensioning.Common.Searching;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Searchers.ElementFilters
{
    public class VisibleElementsFilter : ISearcher<ElementWithFaceMeasure>
    {
        XYZ _viewDirection;
        IEqualityComparer<XYZ> _pointEqualityComparer;
        public VisibleElementsFilter(XYZ viewDirection)
        {
            _viewDirection = viewDirection;
            _pointEqualityComparer = new PointEqualityComparer();
        }
        public IEnumerable<ElementWithFaceMeasure> Search(IEnumerable<ElementWithFaceMeasure> items)
        {
            var orderedMeasurables = OrderMeasurables(items);
            var unionedItems = new List<ElementWithFaceMeasure>();
            var shape = new Shape();
            foreach (var measure in orderedMeasurables)
            {
                var rect = GetFrontRect(measure);
                // Only kept rectangles join the shape, so a dropped element never hides a later
                // one.
                if (!shape.IsHiding(rect))
                {
                    shape.Add(rect);
                    unionedItems.Add(measure);
                }
            }
            return unionedItems;
        }

        private XYZ GetFrontPoint(ElementMeasureBase elementMeasure)
        {
            // The centre projected onto the plane normal to the view direction through the point
            // GetFarestPoint returns. It is used only for sorting.
            return PlaneUtils.NewPlane(_viewDirection, elementMeasure.GetFarestPoint(_viewDirection)).Project(elementMeasure.Center);
        }

        private Rect GetFrontRect(ElementMeasureBase elementMeasure)
        {
            // End point 1 minus the centre is taken as half an edge, so each curve is expected to
            // run evenly through the centre.
            XYZ widthHalfEdge = elementMeasure.WidthCurve.GetEndPoint(1) - elementMeasure.Center;
            XYZ lengthHalfEdge = elementMeasure.LengthCurve.GetEndPoint(1) - elementMeasure.Center;
            // Example: centre (0,0,0), length end (2,0,0) and width end (0,1,0) give corners
            // (-2,-1,0), (-2,1,0), (2,1,0) and (2,-1,0) in order around the rectangle.
            var point1 = elementMeasure.Center - lengthHalfEdge - widthHalfEdge;
            var point2 = elementMeasure.Center - lengthHalfEdge + widthHalfEdge;
            var point3 = elementMeasure.Center + lengthHalfEdge + widthHalfEdge;
            var point4 = elementMeasure.Center + lengthHalfEdge - widthHalfEdge;

            var frontPlane = PlaneUtils.NewPlane(_viewDirection, elementMeasure.GetFarestPoint(_viewDirection));

            return new Rect(frontPlane.Project(point1), frontPlane.Project(point2), frontPlane.Project(point3), frontPlane.Project(point4));
        }

        private IEnumerable<ElementWithFaceMeasure> OrderMeasurables(IEnumerable<ElementWithFaceMeasure> elementMeasures)
        {
            var comparer = new PointOrderComparerOnLine(XYZ.Zero, _viewDirection);
            // Sorted descending by the comparer, which orders front points along the line through
            // the origin in the view direction.
            return elementMeasures.Select(m => new{ Measure = (ElementWithFaceMeasure)m , FrontPoint = GetFrontPoint(m)})
                .OrderByDescending(m => m.FrontPoint, comparer)
                .Select(m => m.Measure);
        }

    }

}
