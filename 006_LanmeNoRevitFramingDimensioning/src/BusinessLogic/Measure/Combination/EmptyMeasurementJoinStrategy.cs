/*
 * A join strategy that returns the measurements unchanged, for places where a strategy is required
 * but no joining is wanted.
 */
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Base;
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.Combination
{
    public class EmptyMeasurementJoinStrategy:IMeasurementJoinStrategy
    {
        public IEnumerable<Measurement> JoinMeasurements(IEnumerable<Measurement> measurements, ElementMeasureBase wholeSystem)
        {
            return measurements;
        }
    }
}
