using System.Collections.Generic;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Base;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies
{
    /// <summary>
    /// Turns measured elements into the measurements (points with references) that dimension them.
    /// </summary>
    public interface IMeasurementStrategy
    {
        IList<Measurement> Measure(IEnumerable<ElementMeasureBase> measurables);
    }
}
