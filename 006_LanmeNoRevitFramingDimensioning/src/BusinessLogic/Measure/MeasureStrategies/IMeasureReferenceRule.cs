using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies
{
    /// <summary>
    /// Picks the reference a dimension takes on an element for a measure direction.
    /// </summary>
    public interface IMeasureReferenceRule
    {
        Reference GetReference(ElementMeasure measurable, XYZ measureDirection, XYZ measureOrderDirection);
    }
}
