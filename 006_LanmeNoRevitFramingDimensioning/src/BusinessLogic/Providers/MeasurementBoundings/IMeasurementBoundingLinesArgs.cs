using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Providers.MeasurementBoundings
{
    /// <summary>
    /// What the bounding-lines provider is asked for: at least the view the bounds are taken in.
    /// </summary>
    public interface IMeasurementBoundingLinesArgs
    {
        View V { get; }
    }
}
