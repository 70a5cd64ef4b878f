/*
 * Strategy that ignores its input and always returns a new empty list of measurements, so choosing
 * it places no dimensions.
 */
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Base;
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies;

public class EmptyMeasurementStrategy : IMeasurementStrategy
{
    public IList<Measurement> Measure(IEnumerable<ElementMeasureBase> measurables)
    {
        return new List<Measurement>();
    }
}
