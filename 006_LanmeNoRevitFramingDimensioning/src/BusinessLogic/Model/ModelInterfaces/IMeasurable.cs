using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.ModelInterfaces
{
    /// <summary>
    /// Something measured along the view's right, up and view directions.
    /// </summary>
    public interface IMeasurable
    {
        Line LengthCurve { get; }

        Line WidthCurve { get; }

        Line HeightCurve { get; }
    }
}
