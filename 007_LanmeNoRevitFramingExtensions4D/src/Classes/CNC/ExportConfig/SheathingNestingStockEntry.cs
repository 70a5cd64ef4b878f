/*
 * One stock board of the sheathing nesting: the material it serves (matched against the part's
 * material parameter), its size, the texts the BTLx raw part carries, and the indexes of the
 * trimming entries for the parts cut from it and for the board itself (none when not trimmed).
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public class SheathingNestingStockEntry
    {
        public string MaterialID { get; set; }

        public string MaterialType { get; set; }

        public string Annotation { get; set; }

        public double Length { get; set; }

        public double Height { get; set; }

        /// <summary>The board's thickness.</summary>
        public double Width { get; set; }

        public int? PartTrimmingIndex { get; set; }

        public int? StockTrimmingIdex { get; set; }
    }
}
