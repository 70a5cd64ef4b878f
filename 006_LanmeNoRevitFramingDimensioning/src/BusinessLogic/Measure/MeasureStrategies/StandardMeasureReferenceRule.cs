/*
 * Picks the reference for an element by asking it for its farthest reference for the given order
 * direction and measure direction.
 */
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies
{
    public class StandardMeasureReferenceRule : IMeasureReferenceRule
    {
        public Reference GetReference(ElementMeasure measurable, XYZ measureDirection, XYZ measureOrderDirection)
        {
            return measurable.GetFarestReference(measureOrderDirection, measureDirection);
        }
    }
}
