namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    /// <summary>
    /// The settings of a dimensioning configuration that hold for all its rules: how far the first
    /// dimension lines lie from the elements (in dimension snap distances) and the overall totals.
    /// </summary>
    public class MeasureConfigurationSettings
    {
        public double HorizontalDimensionBaseOffset { get; set; } = 1;

        public double VerticalDimensionBaseOffset { get; set; } = 1;

        public TotalMeasureDetails TotalMeasureDetails { get; set; } = new TotalMeasureDetails();

        public bool JoinSameDirectionDimensionsAcrossCategories { get; set; }
    }
}
