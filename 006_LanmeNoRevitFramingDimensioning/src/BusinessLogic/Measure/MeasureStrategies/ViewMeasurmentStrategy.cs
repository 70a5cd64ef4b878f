/*
 * Turns framing elements into dimension measurements for a Revit view. Measure splits the input
 * into elements that have at least one length, width or height curve and those that have none. The
 * first group is wrapped in an ElementsSystemMeasure on the normalized right and up axes, and each
 * inner element's reference points are collected and ordered along the view's up line. The second
 * group goes to the fallback strategy. The comparer and the two reference rules are built once by
 * Initialize at the end of construction and shared by every later call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.CollectionExtensions;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Base;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies
{
    public class ViewMeasurmentStrategy : IMeasurementStrategy
    {
        private readonly XYZ _rightDirection;
        private readonly XYZ _upDirection;
        /// <summary>
        /// These two view-based values stay as given and are not normalized. The first is passed on
        /// as the measurement direction, and the direction of the second orders the reference
        /// points.
        /// </summary>
        protected readonly XYZ _rightDirectionByView;
        protected readonly Line _upByView;
        private readonly IMeasurementStrategy _onEmptyMeasurablesStrategy;
        private IEqualityComparer<XYZ> _pointEqualityComparer;
        private IMeasureReferenceRule _standardMeasureReferenceRule;
        private IMeasureReferenceRule _locationLineMeasureReferenceRule;
        private View _view;
        private MeasureSide _measureFromSide;

        /// <summary>
        /// Takes the side from details and uses an EmptyMeasurementStrategy as the fallback for
        /// elements without dimension curves.
        /// </summary>
        public ViewMeasurmentStrategy(
            MeasurementDetails details,
            View view,
            XYZ rightDirection,
            XYZ upDirection,
            XYZ rightDirectionByView,
            Line upByView)
            : this(
                details.MeasurementsSide,
                view,
                rightDirection,
                upDirection,
                rightDirectionByView,
                upByView,
                new EmptyMeasurementStrategy()
            )
        {
        }

        public ViewMeasurmentStrategy(
            MeasureSide measureFromSide,
            View view,
            XYZ rightDirection,
            XYZ upDirection,
            XYZ rightDirectionByView,
            Line upByView,
            IMeasurementStrategy onEmptyMeasurablesStrategy
            )
        {
            _view = view;
            //// System must not have 0 length side.
            if (rightDirection.IsAlmostEqualTo(XYZ.Zero) || upDirection.IsAlmostEqualTo(XYZ.Zero))
            {
                throw new ArgumentException("Direction cannot be zero");
            }

            if (rightDirection == null)
            {
                throw new ArgumentNullException("rightDirection");
            }

            if (upDirection == null)
            {
                throw new ArgumentNullException("upDirection");
            }

            if (rightDirectionByView == null)
            {
                throw new ArgumentNullException("rightByView");
            }

            if (upByView == null)
            {
                throw new ArgumentNullException("upByView");
            }

            // The right and up directions are normalized so ElementsSystemMeasure receives unit
            // axes.
            _rightDirection = rightDirection.Normalize();
            _upDirection = upDirection.Normalize();
            _rightDirectionByView = rightDirectionByView;
            _upByView = upByView;
            _measureFromSide = measureFromSide;
            _onEmptyMeasurablesStrategy = onEmptyMeasurablesStrategy;
            // This call must come last because Initialize reads _view, _rightDirectionByView and
            // _upByView.
            Initialize();
        }

        public virtual IList<Measurement> Measure(IEnumerable<ElementMeasureBase> measurables)
        {
            // Both filters are deferred queries, so measurables is enumerated again each time
            // either one is consumed.
            var measurablesWithDims = measurables.Where(m => HasAnyDimensionLine(m));
            var measurablesWithoutDims = measurables.Where(m => !HasAnyDimensionLine(m));
            var measurements = new List<Measurement>();
            if (measurablesWithDims.Any())
            {
                var systemMeasurement = new ElementsSystemMeasure(measurablesWithDims, _rightDirection, _upDirection);
                measurements.AddRange(MeasureDimensionLine(systemMeasurement, _measureFromSide, _rightDirectionByView, _upByView));
            }

            // The fallback strategy is called even when every element had a dimension curve, so it
            // receives an empty sequence in that case.
            measurements.AddRange(_onEmptyMeasurablesStrategy.Measure(measurablesWithoutDims));
            return measurements;
        }

        private IList<Measurement> MeasureDimensionLine(
            ElementMeasureBase measureSystem,
            MeasureSide measureSide,
            XYZ measureDirection,
            Line measureOrderLine)
        {
            // This plane passes through the system centre and is normal to its view direction.
            // Every reference point is projected onto it when added, so all points of a
            // measurement lie in one plane.
            var tempPlane = PlaneUtils.NewPlane(measureSystem.ViewDirection, measureSystem.Center);

            List<Measurement> measurements = new List<Measurement>();
            foreach (ElementMeasure measurable in measureSystem.GetInnerMeasurables())
            {
                var measurement = OrderDimensionLines(measurable, measureSide, measureDirection, tempPlane, measureOrderLine);
                // Elements that yielded no reference are dropped from the result.
                if (measurement.TotalSegements > 0)
                {
                    measurements.Add(measurement);
                }
            }

            return measurements;
        }

        private Measurement OrderDimensionLines(
            ElementMeasure measurable,
            MeasureSide measureSide,
            XYZ measureDirection,
            Plane levelPlane,
            Line tempOrderLine)
        {
            Measurement measurement = new Measurement(tempOrderLine.Direction, measureDirection);
            // Each candidate point maps to the rule that turns it into a Revit Reference.
            var measureRefs = new Dictionary<XYZ, IMeasureReferenceRule>();

            // When the element HasMeasures, its parallel dimension line is replaced by its extent
            // along the order direction, which may be null.
            var measurableLine = measurable.ParallelDimensionLineToDirection(tempOrderLine.Direction);
            if (measurable.HasMeasures)
            {
                measurableLine = GetLineMeasurable(measurable, tempOrderLine.Direction);
            }

            // Reversing the line makes end 0 precede end 1 along the order direction, so Left
            // always takes the start point and Right the end point.
            if (measurableLine != null && !_pointEqualityComparer.Equals(measurableLine.Direction, tempOrderLine.Direction))
            {
                measurableLine = LineUtils.ReverseLine(measurableLine);
            }

            if (measureSide.HasFlag(MeasureSide.LocationLine))
            {
                // The location line's second end is used, or the centre if there is none. It is
                // then projected onto the measured line so it sits in line with the side points.
                var projMeasptoOrdLine = measurable.LocationLineProjected != null ? measurable.LocationLineProjected.GetEndPoint(1) : measurable.Center;

                if (measurableLine != null)
                {
                    projMeasptoOrdLine = ProjectionUtils.GetPointProjected(measurableLine, projMeasptoOrdLine);
                }

                measureRefs.Add(projMeasptoOrdLine, _locationLineMeasureReferenceRule);
            }

            if (measurableLine != null)
            {
                // The requested side is recalculated per element and may give Left, Right, both or
                // neither.
                var measureSideTemp = MeasureSideUtils.GetCalculatedMeasureSide(measurable, measureSide, tempOrderLine.Direction);
                if (measureSideTemp.HasFlag(MeasureSide.Left))
                {
                    measureRefs.Add(measurableLine.GetEndPoint(0), _standardMeasureReferenceRule);
                }

                if (measureSideTemp.HasFlag(MeasureSide.Right))
                {
                    measureRefs.Add(measurableLine.GetEndPoint(1), _standardMeasureReferenceRule);
                }
            }

            measureRefs.ForEachExt(kvp =>
            {
                // This unit vector from the line's centre to the point tells the rule which end it
                // is looking at. It is null when there is no line, which leaves only the location
                // point.
                var measurableToPnt = measurableLine != null ? (kvp.Key - measurableLine.Center()).Normalize() : null;

                var reference = kvp.Value.GetReference(measurable, measureDirection, measurableToPnt);
                // A rule may return null, and the point is then skipped.
                if (reference != null)
                {
                    measurement.Add(levelPlane.Project(kvp.Key), reference);
                }
            });

            return measurement;
        }

        /// <summary>
        /// Projects the element's farthest points in +direction and −direction onto an unbound line
        /// through its centre. For example, with centre at the origin, direction X and extremes at
        /// x=3 and x=−2, it returns the line from (3,0,0) to (−2,0,0). That runs against the
        /// direction, which the reversal step then corrects.
        /// </summary>
        private Line GetLineMeasurable(ElementMeasure measurable, XYZ direction)
        {
            var tempOrderLine = Line.CreateUnbound(measurable.Center, direction);
            var pnt = ProjectionUtils.GetPointProjected(tempOrderLine, measurable.GetFarestPoint(direction));
            var pnt1 = ProjectionUtils.GetPointProjected(tempOrderLine, measurable.GetFarestPoint(-direction));
            // Coinciding extremes mean zero extent, which Line.CreateBound would reject, so null
            // is returned instead.
            if (!_pointEqualityComparer.Equals(pnt, pnt1))
            {
                return Line.CreateBound(pnt, pnt1);
            }

            return null;
        }

        private bool HasAnyDimensionLine(ElementMeasureBase measurable)
        {
            // True when at least one of the three curves is present.
            return new[] { measurable.LengthCurve != null, measurable.WidthCurve != null, measurable.HeightCurve != null }.Count(b => b) > 0;
        }

        private void Initialize()
        {
            // This plane through the origin is normal to the view's right direction crossed with
            // its up direction. It goes, with the view, to the location line rule.
            var tempPlane = PlaneUtils.NewPlane(_rightDirectionByView.CrossProduct(_upByView.Direction), XYZ.Zero);
            _pointEqualityComparer = new PointEqualityComparer();
            _standardMeasureReferenceRule = new StandardMeasureReferenceRule();
            _locationLineMeasureReferenceRule = new LocationLineMeasureReferenceRule(tempPlane, _view);
        }
    }
}
