using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasurementSort.SideProviders
{
    /// <summary>
    /// Sends every measurement to one fixed side point, such as an end of the totals.
    /// </summary>
    public class StandardSideProvider : IMeasurementSideProvider
    {
        private readonly XYZ _side;

        public StandardSideProvider(XYZ side)
        {
            _side = side;
        }

        public XYZ Provide(Measurement measurement) => _side;
    }
}
