/*
 * Picks the bar lines of a rebar element that a dimension should point to in the view, and returns
 * each one's midpoint together with its reference. Lines are read from the rebar geometry, with
 * exact duplicates removed. They are then filtered by direction, and overlapping lines are dropped
 * with the longest kept. The rest are sorted along an axis of the view and thinned by the step and
 * start index in RebarPredimensionInfo. The override works from the strategy's measure direction,
 * while the static overloads filter to the rebar's main plane and sort by the view's right or up
 * direction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.Geometry;
using LanmeNo.ElementUtils;
using LanmeNo.Utilities;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies.Rebar.Helpper;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies.Rebar
{
    public class RebarMeasurementStrategy : ModelLineMeasurementStrategy
    {
        public RebarMeasurementStrategy(XYZ measureDirection, XYZ measureOrderDirection, View view = null, bool isMeasuringTotal = false, bool isSectionMeasurement = false) : base(measureDirection, measureOrderDirection, view, isMeasuringTotal, isSectionMeasurement)
        {
        }

        /// <summary>
        /// Any exception here makes the result null, while the static overloads return an empty
        /// list instead.
        /// </summary>
        protected override List<Tuple<XYZ, Reference>> GetModelLineReference(ElementMeasure measurable, XYZ measureDirection)
        {
            try
            {
                RebarPredimensionInfo rInfo = new RebarPredimensionInfo(measurable.Element.Instance, _view, true);

                // In a section, step 1 from index 0 keeps every line. Only lines parallel to the
                // driving curve are used, and they are left unsorted.
                if (_isSectionMeasurement)
                {
                    rInfo.TakeEveryOtherLine = 1;
                    rInfo.StartTakingLinesFromIndex = 0;

                    List<Line> hiddenLinesOrigin = GetLinesFromGeometry(rInfo);
                    hiddenLinesOrigin.RemoveAll(x => !VectorUtils.IsVectorsEqualAnySide(x.Direction, rInfo.RebarDrivingCurveVec));

                    var sectionLinesNotOverlaping = RemoveOverlaped(hiddenLinesOrigin);

                    return GetReferenceArrayNotSingleLR(rInfo, sectionLinesNotOverlaping);
                }

                // The measurement crosses the bars, so it is a width, whenever the driving curve
                // is not parallel to the measure direction either way round.
                bool measuringWitdh = !VectorUtils.IsVectorsEqualAnySide(rInfo.RebarDrivingCurveVec, measureDirection);

                var hiddenLines = GetLinesFromGeometry(rInfo);
                bool visible = true;

                var rHiddenLinesNotOverlaping = hiddenLines.Where(x => VectorUtils.IsVectorsEqualAnySide(x.Direction, measureDirection)).ToList();
                
                if (!rHiddenLinesNotOverlaping.Any())
                {
                    // When no line runs along the measure direction, the lines seen end-on along
                    // the view direction are used instead. The visible flag records this fallback.
                    rHiddenLinesNotOverlaping = hiddenLines.Where(x => VectorUtils.IsVectorsEqualAnySide(x.Direction, _view.ViewDirection)).ToList();
                    visible = false;
                }

                rHiddenLinesNotOverlaping = RemoveOverlaped(rHiddenLinesNotOverlaping);
                // The axis is the in-view perpendicular to the measure direction. A line is
                // dropped when its origin lies at zero distance from a kept line's origin, as
                // GetDistance measures it with this axis, so the longer line wins.
                rHiddenLinesNotOverlaping = RemoveOverlapedOnViewPlane(rHiddenLinesNotOverlaping, measureDirection.CrossProduct(_view.ViewDirection).Normalize());

                bool takeOnlyExtremity = false;

                // Width across a standard simple-line shape, or across end-on fallback lines, is
                // measured at the outer bars only.
                if (measuringWitdh)
                {
                    if (rInfo.Shape.RebarStyle == RebarStyle.Standard && rInfo.Shape.SimpleLine)
                    {
                        takeOnlyExtremity = true;
                    }
                    if (!visible)
                    {
                        takeOnlyExtremity = true;
                    }
                }

                rHiddenLinesNotOverlaping.Sort(new LineByDirectionComparer(measureDirection.CrossProduct(_view.ViewDirection).Normalize()));

                if (takeOnlyExtremity)
                {
                    rInfo.TakeEveryOtherLine = 1;
                    rInfo.StartTakingLinesFromIndex = 0;
                    // Keeps only the first and last sorted lines. For example, with 5 lines
                    // RemoveRange(1, 3) leaves the lines at indices 0 and 4, and 2 or fewer lines
                    // are left as they are.
                    if (rHiddenLinesNotOverlaping.Count > 2)
                        rHiddenLinesNotOverlaping.RemoveRange(1, rHiddenLinesNotOverlaping.Count - 2);
                }

                // A step of 4 is lowered to 3 before lines are selected.
                if (rInfo.TakeEveryOtherLine == 4)
                {
                    rInfo.TakeEveryOtherLine = 3;
                }
                return GetReferenceArrayNotSingleLR(rInfo, rHiddenLinesNotOverlaping);
            }

            catch { }

            return null;
        }

        public static bool IncludeToTotal()
        {
            return false;
        }

        /// <summary>
        /// Builds the line list from the driving-curve lines on the main plane, sorted by the
        /// view's right or up direction, then selects from it.
        /// </summary>
        public static List<Tuple<XYZ, Reference>> GetReferenceArrayNotSingleLR(RebarPredimensionInfo rInfo, bool measureWidth)
        {
            try
            {
                List<Line> rHiddenLinesNotOverlaping = GetHidenLinesAndSort(rInfo, measureWidth);
                return GetReferenceArrayNotSingleLR(rInfo, rHiddenLinesNotOverlaping);
            }
            catch { }

            return new List<Tuple<XYZ, Reference>>();
        }

        public static List<Tuple<XYZ, Reference>> GetReferenceArrayNotSingleLR(RebarPredimensionInfo rInfo, List<Line> rHiddenLines)
        {
            List<Tuple<XYZ, Reference>> ra = new List<Tuple<XYZ, Reference>>();

            try
            {
                for (int i = 0; i < rHiddenLines.Count; i++)
                {
                    // With step 3 and start 0, indices 0, 3, 6 and so on are taken. With start 1,
                    // indices 1, 4, 7 are taken. A step of 1 takes every line. A step of 0 throws
                    // at the first index other than the start, and the catch returns the pairs
                    // collected so far.
                    if (i == rInfo.StartTakingLinesFromIndex || i % rInfo.TakeEveryOtherLine == rInfo.StartTakingLinesFromIndex || rInfo.TakeEveryOtherLine == 1)
                    {
                        // Lines without a reference cannot be dimensioned and are skipped. The
                        // midpoint serves as the line's position.
                        if (rHiddenLines[i].Reference != null)
                        {
                            ra.Add(new Tuple<XYZ, Reference>(rHiddenLines[i].GetMiddlePointOfCurve(), rHiddenLines[i].Reference));
                        }
                    }
                }
            }           
            catch { }

            return ra;
        }


        private static List<Line> GetHidenLinesAndSort(RebarPredimensionInfo rInfo, bool measureWidth, bool mode = false)
        {
            List<Line> hiddenLines = GetLinesFromGeometry(rInfo);
            hiddenLines.RemoveAll(x => !VectorUtils.IsVectorsEqualAnySide(x.Direction, rInfo.RebarDrivingCurveVec));
            // A line must lie on the plane of the main driving curves within a tolerance of 0.001.
            hiddenLines.RemoveAll(x => !PlaneUtils.LineLiesOnThePlane(rInfo.RebarPlaneWhereMainDrivingCurvesLies, x, 0.001));
            var rHiddenLinesNotOverlaping = RemoveOverlaped(hiddenLines);
            SortLines(rHiddenLinesNotOverlaping, rInfo, measureWidth, mode);
            return rHiddenLinesNotOverlaping;
        }

        /// <summary>
        /// Lines are visited longest first, so a shorter line is dropped when IsOnCurve reports it
        /// against a longer line that is already kept. Lines of equal length keep their input
        /// order.
        /// </summary>
        public static List<Line> RemoveOverlaped(List<Line> rHiddenLines)
        {
            List<Line> rHiddenLinesNotOverlaping = new List<Line>();

            foreach (var l in rHiddenLines.OrderByDescending(x => x.ApproximateLength))
            {
                if (!rHiddenLinesNotOverlaping.Any(x => l.IsOnCurve(x)))
                {
                    rHiddenLinesNotOverlaping.Add(l);
                }
            }

            return rHiddenLinesNotOverlaping;
        }
        public static List<Line> RemoveOverlapedOnViewPlane(List<Line> rHiddenLines, XYZ planeNormal)
        {
            List<Line> rHiddenLinesNotOverlaping = new List<Line>();

            foreach (var l in rHiddenLines.OrderByDescending(x => x.ApproximateLength))
            {
                if (!rHiddenLinesNotOverlaping.Any(x => x.Origin.GetDistance(l.Origin, planeNormal).IsZero()))
                {
                    rHiddenLinesNotOverlaping.Add(l);
                }
            }

            return rHiddenLinesNotOverlaping;
        }

        public static List<Line> GetLinesFromGeometry(RebarPredimensionInfo rInfo)
        {
            // LineComparer removes exact duplicates before any direction filter runs.
            return RebarDimensionManager.GetAlllinesInGeometry(rInfo).Distinct(new LineComparer()).ToList();
        }

        /// <summary>
        /// When mode is false, width is sorted along the view's right direction and height along
        /// its up direction. When mode is true the two are swapped.
        /// </summary>
        public static void SortLines( List<Line> rHiddenLinesNotOverlaping, RebarPredimensionInfo rInfo, bool measureWidth, bool mode)
        {
            LineByDirectionComparer comparer = null;

            if (!mode)
            {
                if (measureWidth)
                {
                    comparer = new LineByDirectionComparer(rInfo.V.RightDirection, rInfo.V.Document);
                }
                else
                {
                    comparer = new LineByDirectionComparer(rInfo.V.UpDirection, rInfo.V.Document);
                }
            }
            else
            {
                if (measureWidth)
                {
                    comparer = new LineByDirectionComparer(rInfo.V.UpDirection, rInfo.V.Document);
                }
                else
                {
                    comparer = new LineByDirectionComparer(rInfo.V.RightDirection, rInfo.V.Document);                    
                }
            }

            rHiddenLinesNotOverlaping.Sort(comparer);
        }
    }
}
