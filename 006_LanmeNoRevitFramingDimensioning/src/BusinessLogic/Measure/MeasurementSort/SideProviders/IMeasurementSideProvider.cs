using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasurementSort.SideProviders
{
    /// <summary>
    /// Gives the point on the side a measurement's dimension line is moved to.
    /// </summary>
    public interface IMeasurementSideProvider
    {
        XYZ Provide(Measurement measurement);
    }
}
