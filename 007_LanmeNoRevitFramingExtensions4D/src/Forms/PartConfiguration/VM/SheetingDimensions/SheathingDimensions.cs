/*
 * The sheet sizes of a sheathing or paneling configuration: the sheet laid along the studs
 * (Vertical) and across them (Horizontal), and whether the sizes already take in the gaps between
 * sheets.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.SheetingDimensions
{
    public class SheathingDimensions
    {
        public SheetDimensions Vertical { get; set; } = new SheetDimensions();

        public SheetDimensions Horizontal { get; set; } = new SheetDimensions();

        /// <summary>The sheet sizes are measured with the gaps, so no gap is taken off them.</summary>
        public bool IncludeGaps { get; set; }

        /// <summary>Both sheets have a size to split by.</summary>
        public bool IsValid()
        {
            return IsValid(Vertical) && IsValid(Horizontal);
        }

        private static bool IsValid(SheetDimensions sheet)
        {
            return sheet != null && sheet.Width > 0 && sheet.Length > 0;
        }
    }
}
