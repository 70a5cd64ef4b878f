/*
 * Chooses which measurable neighbours a dimension should run to, and on which side. For every
 * search direction it works out a distance from the host center to each candidate, with separate
 * rules for levels, grids and other elements. It keeps the closest positive one with its side. The
 * side setting then decides whether one winner or all are returned as MeasureAndSide. Unlike the
 * providers, no search-distance limit is applied here.
 */
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using LanmeNo.Utilities;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories.NearestElement
{
    public class NearElementFiltering
    {
        private readonly View _view;
        private readonly NearestElementMeasurementDetails _settings;
        private readonly bool _isVertical;

        public NearElementFiltering(View view, NearestElementMeasurementDetails settings, bool isVertical)
        {
            _isVertical = isVertical;
            _view = view;
            _settings = settings;
        }

        public List<MeasureAndSide> FilterBySettings(List<ElementWithFaceMeasure> measures, ElementWithFaceMeasure mainElement)
        {
            var results = new List<MeasureAndSide>();

            var allResults = new List<DistanceAndMeasure>();
            foreach (var nearestSearchDir in GetDirectionToMeasureIn())
            {
                // Nulls and non-positive distances are dropped and the smallest remaining distance
                // wins, so each direction contributes at most one candidate.
                var dirResult = measures.Select(near =>
                {
                    if (near.Element.Instance is Level)
                    {
                        // Same rule as the level provider: positive above for an upward search and
                        // positive below for a downward one, while any non-downward direction uses
                        // the raw elevation difference.
                        var levelDistance = near.Element.TransformPointFromLinkedIfNeeded(XYZ.BasisZ * (near.Element.Instance as Level).Elevation).Z - mainElement.Center.Z;
                        if (nearestSearchDir.Direction.IsVectorsEqual(XYZ.BasisZ.Negate()))
                        {
                            levelDistance = -levelDistance;
                        }

                        return new DistanceAndMeasure(levelDistance, near, nearestSearchDir.SimpleSide);
                    }

                    if (near.Element.Instance is Grid)
                    {
                        var line = (near.Element.Instance as Grid).Curve as Line;
                        // A linked grid's curve is moved into model coordinates before its
                        // direction and midpoint are compared with host geometry.
                        if (near.Element.LinkedInstance != null)
                        {
                            line = near.Element.LinkedInstance.TransformLineToModel(line);
                        }

                        if (line != null)
                        {
                            // A grid qualifies only when it runs perpendicular to the search
                            // direction, so that it crosses the dimension line; otherwise it
                            // returns null and is filtered out.
                            if (!VectorUtils.IsVectorsPerpendicular(line.Direction, nearestSearchDir.Direction))
                            {
                                line = null;
                            }
                        }

                        if (line == null)
                        {
                            return null;
                        }

                        return new DistanceAndMeasure(
                            PointUtils.GetDistanceInVerctorWithSign(mainElement.Center, line.GetMiddlePointOfCurve(), nearestSearchDir.Direction),
                            near,
                            nearestSearchDir.SimpleSide);
                    }

                    // For any other element a curve is picked by the search direction, and both of
                    // its ends are measured along that direction as well as the element center.
                    var curve = near.PickCurveByDirection(nearestSearchDir.Direction);
                    var distance = PointUtils.GetDistanceInVerctorWithSign(mainElement.Center, near.Center, nearestSearchDir.Direction);
                    if (curve != null)
                    {
                        var length1 = PointUtils.GetDistanceInVerctorWithSign(mainElement.Center, curve.GetEndPoint(0), nearestSearchDir.Direction);
                        var length2 = PointUtils.GetDistanceInVerctorWithSign(mainElement.Center, curve.GetEndPoint(1), nearestSearchDir.Direction);

                        var isOneSignLength1IsPossitive = !length1.IsNegative();
                        var isOneSignLength2IsPossitive = !length2.IsNegative();

                        // Different signs mean the curve's ends lie on both sides of the host
                        // center, so the element overlaps it and the recorded side is flipped;
                        // ends at -2 and 3 take this path, ends at 1 and 4 do not, and zero counts
                        // as non-negative.
                        if (isOneSignLength1IsPossitive != isOneSignLength2IsPossitive)
                        {
                            // In Edge mode only the two end distances compete; otherwise the
                            // element's center distance is a candidate too.
                            if (_settings.MeasureNearestSide == SearchForNearestSide.NearestSide)
                            {
                                return new DistanceAndMeasure(
                                    DoubleUtilities.GetMinOnlyPossitive(length1, length2), near, nearestSearchDir.GetInversed());
                            }

                            return new DistanceAndMeasure(
                                DoubleUtilities.GetMinOnlyPossitive(distance, length1, length2), near, nearestSearchDir.GetInversed());
                        }
                    }

                    // With no curve, or both ends on one side, the center distance and the search
                    // side are used.
                    return new DistanceAndMeasure(distance, near, nearestSearchDir.SimpleSide);
                }).Where(x => x != null).Where(x => x.Distance > 0).OrderBy(x => x.Distance).FirstOrDefault();

                if (dirResult != null)
                {
                    allResults.Add(dirResult);
                }
            }

            allResults.RemoveAll(x => x == null);

            // OnNearestSide keeps only the overall closest winner with its side; other settings
            // keep one winner per searched direction.
            if (_settings.SearchForForNearestSide == SearchForNearestDirection.OnNearestSide)
            {
                var min = allResults.OrderBy(x => x.Distance).FirstOrDefault();
                if (min != null)
                    results.Add(new MeasureAndSide(min.Measure, min.SimpleSide));
            }
            else
                results = allResults.Select(x => new MeasureAndSide(x.Measure, x.SimpleSide)).ToList();

            return results;
        }

        /// <summary>
        /// Pairs each search direction with a side: the negated right or up direction is Left, and
        /// the direction itself is Right.
        /// </summary>
        private List<DirectionAndSimpleSide> GetDirectionToMeasureIn()
        {
            var results = new List<DirectionAndSimpleSide>();
            var dir = _view.RightDirection;

            if (_isVertical)
            {
                dir = _view.UpDirection;
            }

            switch (_settings.SearchForForNearestSide)
            {
                case SearchForNearestDirection.OnBothSides:
                case SearchForNearestDirection.OnNearestSide:
                    results.Add(new DirectionAndSimpleSide(dir.Negate(), MeasureSide.Left));
                    results.Add(new DirectionAndSimpleSide(dir, MeasureSide.Right));
                    break;
                case SearchForNearestDirection.OnLeftSide:
                    results.Add(new DirectionAndSimpleSide(dir.Negate(), MeasureSide.Left));
                    break;
                case SearchForNearestDirection.OnRightSide:
                    results.Add(new DirectionAndSimpleSide(dir, MeasureSide.Right));
                    break;
            }
            return results;
        }

        private class DirectionAndSimpleSide
        {
            public XYZ Direction { get; set; }

            public MeasureSide SimpleSide { get; set; }

            public DirectionAndSimpleSide(XYZ direction, MeasureSide simpleSide)
            {
                Direction = direction;
                SimpleSide = simpleSide;
            }

            /// <summary>
            /// Left maps to Right, and every other side maps to Left.
            /// </summary>
            public MeasureSide GetInversed()
            {
                if (SimpleSide == MeasureSide.Left)
                {
                    return MeasureSide.Right;
                }

                return MeasureSide.Left;
            }
        }
    }
}
