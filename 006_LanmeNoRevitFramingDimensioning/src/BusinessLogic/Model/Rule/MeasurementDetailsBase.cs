using LanmeNo.Common.Model;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using LanmeNo.WorkshopDrawings.TextNote;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    /// <summary>
    /// What one dimension group of a rule measures and how its dimension lines are placed: whether
    /// it measures at all, the sides it takes references on, the sides its vertical and horizontal
    /// lines go to, its dimension type and the text notes beside it.
    /// </summary>
    public class MeasurementDetailsBase
    {
        public bool Measure { get; set; }

        public MeasureSide MeasurementsSide { get; set; }

        public HorizontalDirection VerticalDimensionSide { get; set; }

        public VerticalDirection HorizontalDimensionSide { get; set; }

        public DisplayModel DimensionType { get; set; } = new DisplayModel();

        public bool OnlyMeasureTwoReferencesClosestToStartEnd { get; set; }

        public AddTotalMeasurementMode AddTotalMeasurementsMode { get; set; }

        public bool CreateTextNotes { get; set; }

        public TextNoteText TextNoteText { get; set; } = new TextNoteText();
    }
}
