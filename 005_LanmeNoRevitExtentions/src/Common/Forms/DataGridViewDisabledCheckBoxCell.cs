/*
 * Paints a check box cell normally while it can be edited and, when it is read-only, as a greyed
 * glyph centred in the cell over its background and border.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace LanmeNo.Revit.Extentions.Common.Forms
{
    /// <summary>
    /// A grid check box that is drawn greyed out while it is read-only, so that a value the user
    /// cannot change looks it.
    /// </summary>
    public class DataGridViewDisabledCheckBoxCell : DataGridViewCheckBoxCell
    {
        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates elementState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            // ReadOnly is also true when the cell's row or column is read-only, so a whole
            // read-only column is drawn greyed.
            if (!ReadOnly)
            {
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
                return;
            }

            using (var background = new SolidBrush(cellStyle.BackColor))
                graphics.FillRectangle(background, cellBounds);
            PaintBorder(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle);

            // The formatted value is a CheckState for three-state cells and a bool otherwise;
            // Indeterminate or any other value is drawn unchecked.
            bool isChecked = formattedValue is CheckState state ? state == CheckState.Checked : formattedValue is bool b && b;
            Size glyph = CheckBoxRenderer.GetGlyphSize(graphics, CheckBoxState.UncheckedDisabled);
            // Integer centring: in a 100×22 cell with a 13×13 glyph, the box lands at X+43 and
            // Y+4.
            var location = new Point(cellBounds.X + (cellBounds.Width - glyph.Width) / 2, cellBounds.Y + (cellBounds.Height - glyph.Height) / 2);
            CheckBoxRenderer.DrawCheckBox(graphics, location, isChecked ? CheckBoxState.CheckedDisabled : CheckBoxState.UncheckedDisabled);
        }
    }
}
