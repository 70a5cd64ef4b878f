using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasurementSort.SideProviders
{
    /// <summary>
    /// Sends a measurement to the right side of the object it measures, or leaves it where it was
    /// measured when that object's extent is not known.
    /// </summary>
    public class SideProviderByMeasurmentRight : SideProviderByMeasurment
    {
        public override XYZ Provide(Measurement measurement) => measurement.Gabarit?.Right ?? base.Provide(measurement);
    }
}
