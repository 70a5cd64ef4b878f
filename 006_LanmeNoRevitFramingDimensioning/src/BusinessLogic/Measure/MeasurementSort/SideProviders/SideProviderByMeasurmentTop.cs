using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasurementSort.SideProviders
{
    /// <summary>
    /// Sends a measurement to the top side of the object it measures, or leaves it where it was
    /// measured when that object's extent is not known.
    /// </summary>
    public class SideProviderByMeasurmentTop : SideProviderByMeasurment
    {
        public override XYZ Provide(Measurement measurement) => measurement.Gabarit?.Top ?? base.Provide(measurement);
    }
}
