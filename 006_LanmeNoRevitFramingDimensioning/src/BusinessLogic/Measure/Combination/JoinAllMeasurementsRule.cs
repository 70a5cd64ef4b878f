/*
 * Merges every measurement into the first one and yields only that one; the first input
 * measurement is mutated in place.
 */
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Base;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.Combination
{
    public class JoinAllMeasurementsRule : IMeasurementJoinStrategy
    {
        public IEnumerable<Measurement> JoinMeasurements(IEnumerable<Measurement> measurements, ElementMeasureBase wholeSystem)
        {
            // First throws on empty input. Because this is an iterator, the exception surfaces
            // when the result is enumerated, not when the method is called.
            var firstMeasurement = measurements.First();

           foreach (var measurement in measurements.Skip(1))
            {

                firstMeasurement.Add(measurement);
            }

            yield return firstMeasurement;
        }
    }
}
