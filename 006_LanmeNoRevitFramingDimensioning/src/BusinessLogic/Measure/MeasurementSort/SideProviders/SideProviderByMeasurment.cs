using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasurementSort.SideProviders
{
    /// <summary>
    /// Leaves a measurement where it was measured: its side is its own line's center.
    /// </summary>
    public class SideProviderByMeasurment : IMeasurementSideProvider
    {
        public virtual XYZ Provide(Measurement measurement) => measurement.Center;
    }
}
