using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure
{
    /// <summary>
    /// The placement a measurement was configured with: the sides its vertical and horizontal
    /// dimension lines go to and whether it is joined with the others.
    /// </summary>
    public class MeasurementSettingsFromDimensionConfig
    {
        public HorizontalDirection HorizontalDirection { get; set; }

        public VerticalDirection VerticalDirection { get; set; }

        public bool JoinMeasures { get; set; }
    }
}
