/*
 * Finds the grids nearest to a measured element along the view's right direction, or its up
 * direction when measuring vertically. For each search direction it keeps the closest straight
 * grid whose normal lies along that direction, at a positive distance within the search distance.
 * It then returns either the single closest of those winners or one per direction, depending on
 * the side setting.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils.GridUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using LanmeNo.Utilities;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories.NearestElement
{
    public class NearGridsProvider
    {
        private readonly View _view;
        private readonly NearestElementMeasurementDetails _settings;
        private readonly bool _isVertical;

        public NearGridsProvider(
            NearestElementMeasurementDetails settings,
            View view,
            bool isVertical)
        {
            _settings = settings;
            _view = view;
            _isVertical = isVertical;
        }

        public List<Grid> GetGrids(ElementWithFaceMeasure mainElement)
        {
            var results = new List<Grid>();
            var gridLines = GridUtilities.CollectGridPlanesNearElement(mainElement.Element.Instance);

            var allResults = new List<DistanceAndGrid>();
            foreach (var dir in GetDirectionToMeasureIn())
            {
                var dirResult = new List<DistanceAndGrid>();
                foreach (var near in gridLines)
                {
                    var line = near.Grid.Curve as Line;
                    // A grid counts only if it is a straight line whose horizontal normal, its
                    // direction crossed with Z, is parallel to the search direction in either
                    // sense; a grid running along Y has a normal along X, so it matches a view
                    // whose right direction is X.
                    if (line == null || !VectorUtils.IsVectorsEqualAnySide(line.Direction.CrossProduct(XYZ.BasisZ), dir))
                    {
                        continue;
                    }

                    var distance =  PointUtils.GetDistanceInVerctorWithSign(mainElement.Center, line.GetMiddlePointOfCurve(), dir);
                    // Negative distances pass this check and are removed when the minimum is taken
                    // below, so only grids ahead in the search direction count.
                    if (!DoubleUtilities.IsLessOrEqual(distance,_settings.SearchingDistance))
                    {
                        continue;
                    }

                    dirResult.Add(new DistanceAndGrid( distance, near));
                }

                // Zero is excluded as well, so a grid through the host center is never picked;
                // with no candidate the direction adds nothing.
                var minResult = dirResult.Where(x => x.Distance > 0).OrderBy(x => x.Distance).FirstOrDefault();
                if (minResult != null)
                {
                    allResults.Add(minResult);
                }
            }


            // With OnNearestSide both directions are searched and only the closer winner is kept,
            // e.g. 3 on the left and 5 on the right returns only the left grid.
            if (_settings.SearchForForNearestSide == SearchForNearestDirection.OnNearestSide)
            {
                var min = allResults.OrderBy(x => x.Distance).FirstOrDefault();
                if(min != null)
                results.Add(min.Measure.Grid);
            }
            else
                results = allResults.Select(x => x.Measure.Grid).ToList();
            return results;
        }

        /// <summary>
        /// Left is the negated right or up direction of the view and right is the direction itself;
        /// OnBothSides and OnNearestSide search both, and any other setting value yields no
        /// directions and so no grids.
        /// </summary>
        private List<XYZ> GetDirectionToMeasureIn()
        {
            var results = new List<XYZ>();
            var dir = _view.RightDirection;

            if (_isVertical)
            {
                dir = _view.UpDirection;
            }

            switch (_settings.SearchForForNearestSide)
            {
                case SearchForNearestDirection.OnBothSides:
                case SearchForNearestDirection.OnNearestSide:
                    results.Add(dir.Negate());
                    results.Add(dir);
                    break;
                case SearchForNearestDirection.OnLeftSide:
                    results.Add(dir.Negate());
                    break;
                case SearchForNearestDirection.OnRightSide:
                    results.Add(dir);
                    break;
            }
            return results;
        }
    }
}
