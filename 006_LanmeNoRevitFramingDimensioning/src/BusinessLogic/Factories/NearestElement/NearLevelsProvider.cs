/*
 * Finds the levels nearest to a measured element above or below it. Only search directions
 * parallel to the Z axis are used. Levels are therefore returned only when the measuring direction
 * is vertical, and a horizontal direction gives an empty list. For each direction the closest
 * level at a positive distance within the search distance is kept, and one or both winners are
 * returned by the side setting.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using LanmeNo.Utilities;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories.NearestElement
{
    public class NearLevelsProvider
    {
        private readonly View _view;
        private readonly NearestElementMeasurementDetails _settings;
        private readonly bool _isVertical;

        public NearLevelsProvider(
            NearestElementMeasurementDetails settings,
            View view,
            bool isVertical)
        {
            _settings = settings;
            _view = view;
            _isVertical = isVertical;
        }

        public List<Level> GetLevels(ElementWithFaceMeasure mainElement)
        {
            var results = new List<Level>();

            // Every level of the measured element's document is read; only the distance check
            // below narrows them down.
            var levels = mainElement.Element.Instance.Document.GetAllLevels();

            var allResults = new List<DistanceAndItem<Level>>();
            foreach (var dir in GetDirectionToMeasureIn())
            {
                if (VectorUtils.IsVectorsEqualAnySide(dir, XYZ.BasisZ))
                {
                    var dirResult = new List<DistanceAndItem<Level>>();
                    foreach (var near in levels)
                    {
                        // The elevation difference is measured upward from the element center and
                        // its sign is flipped for the downward direction, so levels below become
                        // positive; with center Z 10 and a level at 4 the value is -6 upward and 6
                        // downward.
                        var distance = near.Elevation - mainElement.Center.Z;
                        if (VectorUtils.IsVectorsEqual(dir, XYZ.BasisZ.Negate()))
                        {
                            distance = -distance;
                        }
                        // Levels behind the direction keep their negative value here and drop out
                        // at the positive-distance filter below.
                        if (!DoubleUtilities.IsLessOrEqual(distance, _settings.SearchingDistance))
                        {
                            continue;
                        }

                        dirResult.Add(new DistanceAndItem<Level>(distance, near));
                    }

                    var minResult = dirResult.Where(x => x.Distance > 0).OrderBy(x => x.Distance).FirstOrDefault();
                    if (minResult != null)
                    {
                        allResults.Add(minResult);
                    }
                }
            }

            // As for grids, OnNearestSide keeps only the closer of the upward and downward
            // winners, while other settings keep one per direction.
            if (_settings.SearchForForNearestSide == SearchForNearestDirection.OnNearestSide)
            {
                var min = allResults.OrderBy(x => x.Distance).FirstOrDefault();
                if(min != null)
                    results.Add(min.Measure);
            }
            else
                results = allResults.Select(x => x.Measure).ToList();


            return results;
        }

        /// <summary>
        /// Same mapping as for grids: when measuring vertically in a view whose up direction is Z,
        /// left is downward and right is upward.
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
