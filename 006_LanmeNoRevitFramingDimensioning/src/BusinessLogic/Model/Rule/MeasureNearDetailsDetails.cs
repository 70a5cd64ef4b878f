using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    /// <summary>
    /// The horizontal and vertical dimensions a rule places from an element to its nearest
    /// elements.
    /// </summary>
    public class MeasureNearDetailsDetails
    {
        public ElementViewType ViewType { get; set; }

        public NearestElementMeasurementDetails HorizontalDetails { get; set; } = new NearestElementMeasurementDetails();

        public NearestElementMeasurementDetails VerticalDetails { get; set; } = new NearestElementMeasurementDetails();
    }
}
