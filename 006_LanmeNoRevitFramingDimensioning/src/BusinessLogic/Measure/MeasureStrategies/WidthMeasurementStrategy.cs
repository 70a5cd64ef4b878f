/*
 * A size measurement for the given side whose size is taken from each element's
 * GetVerticalTotal(null).
 */
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies
{
    public class WidthMeasurementStrategy : SizeMeasurementStrategy
    {
        public WidthMeasurementStrategy(MeasureSide side)
            : base(side, e => e.GetVerticalTotal(null))
        { }
    }
}
