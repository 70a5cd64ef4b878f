using LanmeNo.Common.Model;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    /// <summary>
    /// The dimensions a rule places on elements lying one way in the view (ViewType): horizontal,
    /// vertical, along, across and total diagonal dimensions, with their grouping.
    /// </summary>
    public class MeasureDetails
    {
        public ElementViewType ViewType { get; set; }

        public MeasurementDetails HorizontalDetails { get; set; } = new MeasurementDetails();

        public MeasurementDetails VerticalDetails { get; set; } = new MeasurementDetails();

        public MeasurementDetails LengthDetails { get; set; } = new MeasurementDetails();

        public MeasurementDetails DiagonalAcrossDetails { get; set; } = new MeasurementDetails();

        public MeasurementDetails TotalDiagonalDetails { get; set; } = new MeasurementDetails();

        public GroupingConfiguration Grouping { get; set; } = new GroupingConfiguration();

        /// <summary>The tag type older configurations kept per view.</summary>
        public DisplayModel TagType { get; set; }
    }
}
