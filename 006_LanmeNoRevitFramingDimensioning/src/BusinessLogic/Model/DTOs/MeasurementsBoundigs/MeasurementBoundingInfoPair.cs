/*
 * Carries a Revit Line and a Plane together; both start null.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs.MeasurementsBoundigs
{
    public class MeasurementBoundingInfoPair
    {
        public Line L { get; set; }
        public Plane P { get; set; }
    }
}
