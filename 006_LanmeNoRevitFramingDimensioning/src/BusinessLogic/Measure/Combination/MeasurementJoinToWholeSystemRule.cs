/*
 * Adds the whole system's overall extent to each measurement. The two ends of the system's
 * dimension line parallel to the first measurement's order direction are added as points. They are
 * paired with references from the system's farthest sides against and along that direction. If no
 * such line exists, the measurements are returned untouched.
 */
using LanmeNo.Geometry.Extensions;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Base;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.Combination
{
    public class MeasurementJoinToWholeSystemRule : IMeasurementJoinStrategy
    {
        public IEnumerable<Measurement> JoinMeasurements(IEnumerable<Measurement> measurements, ElementMeasureBase wholeSystem)
        {
            var direction = measurements.First().OrderDirection;

            if (wholeSystem.ParallelDimensionLineToDirection(direction) == null)
                return measurements;

            var horizontalLineFirst = wholeSystem.ParallelDimensionLineToDirection(direction);

            var referenceFirstWithFaceMeasure = wholeSystem.GetFarestSide(-direction)
                .FacesMeasure;
            var referenceSecondWithFaceMeasure = wholeSystem.GetFarestSide(direction)
                .FacesMeasure;

            foreach (var measurement in measurements)
            {
                // References are resolved per measurement because they depend on that
                // measurement's Direction.
                var referenceToHorizontalLineFirst = referenceFirstWithFaceMeasure
                    .GetReference(referenceFirstWithFaceMeasure.GetFarestSide(-direction),
                        measurement.Direction);

                var referenceToHorizontalLineSecond = referenceSecondWithFaceMeasure
                    .GetReference(referenceSecondWithFaceMeasure.GetFarestSide(direction),
                        measurement.Direction);

                // End point 0 is paired with the side against the order direction and end point 1
                // with the side along it, so the chain keeps its order.
                measurement.Add(horizontalLineFirst.GetEndPoint(0), referenceToHorizontalLineFirst);
                measurement.Add(horizontalLineFirst.GetEndPoint(1), referenceToHorizontalLineSecond);
            }

            // The same measurement objects are returned, mutated in place.
            return measurements;
        }
    }
}
