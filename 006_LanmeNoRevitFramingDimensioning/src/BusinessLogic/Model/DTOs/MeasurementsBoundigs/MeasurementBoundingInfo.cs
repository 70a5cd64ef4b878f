/*
 * Groups the bounding lines and bounding planes of a measurement; both start null.
 */
namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs.MeasurementsBoundigs
{
    public class MeasurementBoundingInfo
    {
        public MeasurementBoundingLines Lines { get; set; }

        public MeasurementBoundingPlanes Planes { get; set; }
    }
}
