using System.Collections.Generic;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Base;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.Combination
{
    /// <summary>
    /// Joins or filters the measurements of one rule, with the whole measured system at hand.
    /// </summary>
    public interface IMeasurementJoinStrategy
    {
        IEnumerable<Measurement> JoinMeasurements(IEnumerable<Measurement> measurements, ElementMeasureBase wholeSystem);
    }
}
