/*
 * Splits measurements by the side of the whole system's center on which their measure lines lie,
 * then joins each side separately. Sides are judged in the plane through the center that is normal
 * to the view direction, along an axis perpendicular to the measure lines. Each group goes to the
 * inner strategy, which by default merges the group into one measurement, and the group results
 * are concatenated.
 */
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Comparers.Compasrison;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Base;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.Combination
{
    public class MeasurementJoinBySide : IMeasurementJoinStrategy
    {
     

        private IMeasurementJoinStrategy _joinRule;

     

        public MeasurementJoinBySide()
            :this(new JoinAllMeasurementsRule())
        {

        }

        public MeasurementJoinBySide(IMeasurementJoinStrategy joinRule)
        {
            _joinRule = joinRule;
        }

        public IEnumerable<Measurement> JoinMeasurements(IEnumerable<Measurement> measurements, ElementMeasureBase wholeSystem)
        {
            var levelPlane = PlaneUtils.NewPlane(wholeSystem.ViewDirection,
                wholeSystem.Center);
            // The axis comes from the first measurement's line crossed with the view direction and
            // is used for every measurement. Empty input throws here.
            var directionToCompare = measurements.First()
                .MeasureLine
                .Direction
                .CrossProduct(wholeSystem.ViewDirection);

            var comparer = new PointOrderComparer(directionToCompare);

            var pointComparer = levelPlane.Project(wholeSystem.Center);

            var result = new List<Measurement>();


            // The group key is the integer from the order comparer, so measurements for which the
            // comparer returns the same value share a group and are joined together.
            foreach(var measurementGroup in measurements.GroupBy(m=>GetMeasurmentSide(m, 
                levelPlane, 
                pointComparer,
                directionToCompare, 
                comparer)))
            {
                result.AddRange(_joinRule.JoinMeasurements(measurementGroup,
                    wholeSystem));
            }

            return result;
        }

        private int GetMeasurmentSide(Measurement measurement, 
            Plane levelPlane,
            XYZ pointComparer,
            XYZ directionToCompare,
            IComparer<XYZ> comparer)
        {
            var referenceSegment = measurement.MeasureLine;

            var projectedToPlane = levelPlane.Project(referenceSegment);

            // This is the vector from the center to its foot on the projected measure line. Its
            // normalised direction is compared with the axis, and lines on opposite sides give
            // vectors pointing in opposite directions.
            var point = projectedToPlane.GetPointProjected(pointComparer) - pointComparer;

            var direction = point.Normalize();

            return comparer.Compare(directionToCompare, direction);
        }

       
    }
}
