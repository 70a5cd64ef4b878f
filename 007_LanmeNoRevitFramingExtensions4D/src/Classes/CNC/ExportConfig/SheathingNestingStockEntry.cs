/*
 * One stock board sheathing parts are nested onto: the material id that parts carry in the
 * stock's material parameter, the board's material type and annotation as written to the machine
 * file, its length, height and thickness (width), and the indexes of the trimming (tongue and
 * groove) entries applied to the parts nested on it and to the board itself, when any.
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

        /// <summary>Index of the trimming entry the parts nested on this stock are processed with.</summary>
        public int? PartTrimmingIndex { get; set; }

        /// <summary>Index of the trimming entry the stock board itself comes with.</summary>
        public int? StockTrimmingIdex { get; set; }
    }
}
