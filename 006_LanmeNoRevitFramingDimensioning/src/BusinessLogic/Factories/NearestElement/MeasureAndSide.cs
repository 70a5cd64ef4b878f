using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories.NearestElement
{
    /// <summary>
    /// A nearest element and the side of the measured element it lies on.
    /// </summary>
    public class MeasureAndSide
    {
        public MeasureAndSide(ElementWithFaceMeasure measure, MeasureSide simpleSide)
        {
            Measure = measure;
            SimpleSide = simpleSide;
        }

        public ElementWithFaceMeasure Measure { get; }

        public MeasureSide SimpleSide { get; }
    }
}
