/*
 * Paints a grid button cell normally, or, while Enabled is false, as a disabled push button drawn
 * over the cell's own background and border. Clone carries Enabled over, so copies the grid makes
 * keep the switched-off state.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace LanmeNo.Revit.Extentions.Common.Forms
{
    /// <summary>
    /// A grid button that can be switched off: while Enabled is false it is drawn greyed out and
    /// the grid's click handlers are expected to ignore it.
    /// </summary>
    public class DataGridViewDisableButtonCell : DataGridViewButtonCell
    {
        public bool Enabled { get; set; } = true;

        /// <summary>
        /// The grid makes cells by cloning, for example from a column's template for new rows;
        /// base.Clone knows nothing of Enabled, so without this line every copy would come back
        /// enabled.
        /// </summary>
        public override object Clone()
        {
            var cell = (DataGridViewDisableButtonCell)base.Clone();
            cell.Enabled = Enabled;
            return cell;
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates elementState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            if (Enabled)
            {
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
                return;
            }

            // The disabled path draws every part itself, whatever paintParts asks for, beginning
            // with the cell's back colour over the whole cell.
            using (var background = new SolidBrush(cellStyle.BackColor))
                graphics.FillRectangle(background, cellBounds);
            PaintBorder(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle);

            // The button rectangle is moved inside the left and top borders so it is not drawn
            // over them.
            Rectangle buttonArea = cellBounds;
            Rectangle borderWidths = BorderWidths(advancedBorderStyle);
            buttonArea.X += borderWidths.X;
            buttonArea.Y += borderWidths.Y;
            buttonArea.Height -= borderWidths.Height;
            buttonArea.Width -= borderWidths.Width;
            // Only a string formatted value becomes the caption; any other value leaves the button
            // without text.
            ButtonRenderer.DrawButton(graphics, buttonArea, formattedValue as string, cellStyle.Font, false, PushButtonState.Disabled);
        }
    }
}
