/*
 * How one field (column) of a drawn table is shown: its header, whether header and values wrap at
 * spaces, the alignment captions of header and values, whether it is hidden, and whether (and to
 * how many decimals) it is totalled in a row at the foot.
 */
namespace LanmeNo.Revit.Extentions.DrawDataTable
{
    public class DataFormattingSettings
    {
        public bool wrapHeaderName;
        public bool wrapText;
        public string columnHeaderName;
        /// <summary>Caption of the header orientation (horizontal).</summary>
        public string orientation;
        /// <summary>Alignment caption of the header.</summary>
        public string alignment;
        /// <summary>Alignment caption of the values.</summary>
        public string alignmentText;
        public bool hidden;
        public bool calculateTotal;
        /// <summary>True for fields holding numbers, the only ones that can be totalled.</summary>
        public bool calculateTotalCheckBoxEnabled;
        /// <summary>Decimals of the total (0 to 3); -1 where no total applies.</summary>
        public int roundingNumber;

        public DataFormattingSettings(bool wrapHeaderName, bool wrapText, string columnHeaderName, string orientation, string alignment,
            string alignmentText, bool hidden, bool calculateTotal, bool calculateTotalCheckBoxEnabled, int roundingNumber)
        {
            this.wrapHeaderName = wrapHeaderName;
            this.wrapText = wrapText;
            this.columnHeaderName = columnHeaderName;
            this.orientation = orientation;
            this.alignment = alignment;
            this.alignmentText = alignmentText;
            this.hidden = hidden;
            this.calculateTotal = calculateTotal;
            this.calculateTotalCheckBoxEnabled = calculateTotalCheckBoxEnabled;
            this.roundingNumber = roundingNumber;
        }
    }
}
