/*
 * Links nearest-element measurements of one rule that point at the same nearest element to one
 * shared SameNearestElementMoveToSidesManager, and reorders them by distance. Group first picks
 * out the measurements placed as NearestElement. It then collects the distinct ids of the elements
 * they list in Nearest.Near, and gives every measurement that shares an id a common manager when
 * two or more share it. The nearest-element entries are sorted by the in-view distance from their
 * first measured face to their first nearest element, and moved behind the other measurements of
 * the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Common;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using static LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs.MeasurementInfo;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories.NearestElement
{
    public class SameNearestElementMoveToSides
    {
        /// <summary>
        /// Plane both centers are projected onto before distances are compared, so offsets along
        /// the view direction do not count.
        /// </summary>
        private Plane _viewPlane;

        public SameNearestElementMoveToSides(Plane viewPlane)
        {
            _viewPlane = viewPlane;
        }

        /// <summary>
        /// Changes the given list in place, both by setting Nearest.MoveToSideManager and by
        /// reordering entries. Any exception is caught and ignored, which keeps whatever changes
        /// were made before it.
        /// </summary>
        public void Group(List<MeasurementInfo> measurementsInfosOfRule)
        {
            try
            {
                var nearestMeasurements = measurementsInfosOfRule.FindAll(x => x.ElementPositionInView == ElementViewType.NearestElement);

                // Same list object as nearestMeasurements, not a copy, so sorting one sorts the
                // other.
                var nearestSameDirection = nearestMeasurements;

                // A measurement with several Near entries contributes each of their ids. When this
                // list is empty the loop never runs and the rule list keeps its order.
                var nearestRefs = nearestMeasurements.SelectMany(x => x.Nearest.Near)
                    .Select(x => x.Measurable.Element.Instance.Id).Distinct().ToList();

                foreach (var id in nearestRefs)
                {
                    var nearestForAdjMeasuresSameDir = nearestSameDirection
                        .FindAll(x => x.Nearest.Near.Any(n => n.Measurable.Element.Instance.Id == id));
                    // Only an id shared by at least two measurements gets a new manager, and a
                    // measurement referencing two shared ids ends with the manager of the later
                    // id.
                    if (nearestForAdjMeasuresSameDir.Count > 1)
                    {
                        SameNearestElementMoveToSidesManager commonMoveManager =
                            new SameNearestElementMoveToSidesManager();
                        nearestForAdjMeasuresSameDir.ForEach(x => x.Nearest.MoveToSideManager = commonMoveManager);
                    }

                    nearestSameDirection.Sort(CompareByDistanceToNearest);
                    // RemoveAll followed by AddRange moves the sorted nearest entries to the end,
                    // while RemoveAll keeps the other measurements in their relative order.
                    measurementsInfosOfRule.RemoveAll(x => nearestSameDirection.Contains(x));
                    measurementsInfosOfRule.AddRange(nearestSameDirection);
                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// Shorter view-plane distance between the first measurable center and the first nearest
        /// element's center sorts first. For example, distances 2.0 and 3.5 return -1, so the first
        /// measurement goes ahead. If any of the four centers is missing, the result is 0.
        /// </summary>
        private int CompareByDistanceToNearest(MeasurementInfo first, MeasurementInfo second)
        {
            var firstFaceCenter = first.Measurables?.FirstOrDefault()?.Center;
            var firstCenter = first.Nearest.Near?.FirstOrDefault()?.Measurable.Center;

            var secondFaceCenter = second?.Measurables?.FirstOrDefault()?.Center;
            var secondCenter = second?.Nearest.Near?.FirstOrDefault()?.Measurable.Center;

            if (firstFaceCenter != null && secondFaceCenter != null && firstCenter != null && secondCenter != null)
            {
                // Projecting removes depth along the view normal, so faces that overlap in the
                // drawing measure as close even when they sit at different depths.
                firstFaceCenter = ProjectionUtils.PointProjectionOnPlane(_viewPlane, firstFaceCenter);
                secondFaceCenter = ProjectionUtils.PointProjectionOnPlane(_viewPlane, secondFaceCenter);
                firstCenter = ProjectionUtils.PointProjectionOnPlane(_viewPlane, firstCenter);
                secondCenter = ProjectionUtils.PointProjectionOnPlane(_viewPlane, secondCenter);

                var dist1 = firstFaceCenter.DistanceTo(firstCenter);
                var dist2 = secondFaceCenter.DistanceTo(secondCenter);
                return dist1.CompareTo(dist2);
            }

            return 0;
        }
    }
}
