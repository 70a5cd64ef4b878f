/*
 * Provides WinForms helpers that place a form centred on the mouse and validate, format and size
 * text boxes and grid columns. The form is kept inside the working area of the screen under the
 * cursor. The text checks mark a bad box with a red or light coral background, and can also show a
 * message box and focus it. CheckString and CheckNumber share one static dictionary that remembers
 * each box's normal background so it can be restored once the text is valid again. Column sizing
 * measures header and cell text with the grid's own font.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using SD = System.Drawing;
using Microsoft.VisualBasic;
using Ac.Mui;
using LanmeNo.Revit.UnitUtilities;

namespace LanmeNo.Revit.Extentions.Common.Controls
{
    public static class MyGUI
    {
        /// <summary>
        /// Holds the last non-error background per box, keyed "ParentName : BoxName", so each
        /// checked box must have a parent. Boxes with the same name under parents of the same name
        /// share one entry. The dictionary is created lazily by whichever check runs first.
        /// </summary>
        private static Dictionary<string, Color> lastBgColors;

        public static void SetFormLocationByMouse(this Form form)
        {
            // Сдвигаем форму так, что бы она отобразилась по центру в позиции мыши
            Point newPosition = CalcUpperCornerFromCenterPoint(Control.MousePosition, form.Size);
            // The screen is picked from the cursor, not from the form's current position, so the
            // form moves to the monitor the user is pointing at.
            Screen currentScreen = Screen.FromPoint(Control.MousePosition);

            // Проверяем, находится ли форма в пределах экрана по горизонтали
            if (newPosition.X < currentScreen.WorkingArea.Left)
            {
                newPosition = new Point(currentScreen.WorkingArea.Left, newPosition.Y);
            }
            else if (newPosition.X + form.Width > currentScreen.WorkingArea.Right)
            {
                newPosition = new Point(currentScreen.WorkingArea.Right - form.Width, newPosition.Y);
            }

            // Проверяем, находится ли форма в пределах экрана по вертикали
            if (newPosition.Y < currentScreen.WorkingArea.Top)
            {
                newPosition = new Point(newPosition.X, currentScreen.WorkingArea.Top);
            }
            else if (newPosition.Y + form.Height > currentScreen.WorkingArea.Bottom)
            {
                newPosition = new Point(newPosition.X, currentScreen.WorkingArea.Bottom - form.Height);
            }

            form.Location = newPosition;
        }

        public static Point CalcUpperCornerFromCenterPoint(Point center, Size size)
        {
            // Uses integer division, so a width of 301 gives an offset of 150.
            return new Point(center.X - size.Width / 2, center.Y - size.Height / 2);
        }

        /// <summary>
        /// Resets the background to Window on every call. It returns true without looking at the
        /// text when falseIfEmpty is false. Whitespace-only text counts as empty.
        /// </summary>
        public static bool CheckText(ref TextBox tb, TriState raiseError, bool falseIfEmpty)
        {
            Color bcolor = default(Color);
            bcolor = System.Drawing.SystemColors.Window;
            tb.BackColor = bcolor;

            if (falseIfEmpty == false  )
                return true;
            
            if (!string.IsNullOrEmpty(tb.Text.Trim())) 
                return true;
            if (lastBgColors == null) lastBgColors = new Dictionary<string, Color>();
            Color BgColorErr = new Color();

            if (tb.ReadOnly) { BgColorErr = SD.Color.LightCoral; }
            else { BgColorErr = SD.Color.Red; }

            // UseDefault only colours the box. True also shows a message and focuses the box.
            // False leaves the Window colour but still returns false.
            if (raiseError == TriState.UseDefault | raiseError == TriState.True)
                tb.BackColor = BgColorErr;
            else
                tb.BackColor = bcolor;

            if (raiseError == TriState.True)
            {
                Interaction.MsgBox("Value cannot be empty", MsgBoxStyle.Exclamation, "Wrong value");
                tb.Focus();
            }

            return false;
        }

        public static bool CheckString(ref TextBox tb, TriState raiseError)
        {
            if (lastBgColors == null) lastBgColors = new Dictionary<string, Color>();

            Color lastBgColor = default(Color);
            Color bcolor = default(Color);
            Color BgColorErr = new Color();

            bcolor = System.Drawing.SystemColors.Window;
            // Read-only boxes get the lighter LightCoral instead of Red as their error colour.
            if (tb.ReadOnly) { BgColorErr = SD.Color.LightCoral; }
            else { BgColorErr = SD.Color.Red; }

            string t = tb.Text;
            // The current colour is stored as "normal" only when it is not an error or yellow
            // colour. This keeps a repeated check on a box that already failed from saving red as
            // its normal colour. If nothing was ever stored, the colour falls back to Window.
            if (tb.BackColor != SD.Color.Red & tb.BackColor != SD.Color.LightCoral & tb.BackColor != SD.Color.Yellow)
                lastBgColors[tb.Parent.Name + " : " + tb.Name] = tb.BackColor;
            if (!lastBgColors.TryGetValue(tb.Parent.Name + " : " + tb.Name, out lastBgColor))
                lastBgColor = bcolor;
            // Validity is decided entirely by MyUnit.CheckStringForFractions. On success the
            // remembered colour is put back.
            if (!MyUnit.CheckStringForFractions(t))
            {
                if (raiseError == TriState.UseDefault | raiseError == TriState.True)
                    tb.BackColor = BgColorErr;
                else
                    tb.BackColor = lastBgColor;

                if (raiseError == TriState.True)
                {
                    Interaction.MsgBox(Localization.GetString("messageWrongFraction"), MsgBoxStyle.Exclamation, "Wrong value");
                    tb.Focus();
                }
                return false;
            }

            tb.BackColor = lastBgColor;

            return true;

        }
        public static bool CheckNumber(ref TextBox tb, double min, double max, TriState raiseError, int digitsAfterDecimal)
        {
            if (lastBgColors == null) lastBgColors = new Dictionary<string, Color>();

            Color lastBgColor = default(Color);
            Color bcolor = default(Color);
            Color BgColorErr = new Color();

            bcolor = System.Drawing.SystemColors.Window;
            if (tb.ReadOnly) { BgColorErr = SD.Color.LightCoral; }
            else { BgColorErr = SD.Color.Red; }

            string t = tb.Text;
            // Both comma and dot are mapped to the current culture's decimal separator, so either
            // one typed by the user parses. For example, "1.5" becomes "1,5" under a culture that
            // uses a comma.
            t = t.Replace(",", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
            t = t.Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
            if (tb.BackColor != SD.Color.Red & tb.BackColor != SD.Color.LightCoral & tb.BackColor != SD.Color.Yellow)
                lastBgColors[tb.Parent.Name + " : " + tb.Name] = tb.BackColor;
            if (!lastBgColors.TryGetValue(tb.Parent.Name + " : " + tb.Name, out lastBgColor))
                lastBgColor = bcolor;

            if (Information.IsNumeric(t) == false)
            {
                if (raiseError == TriState.UseDefault | raiseError == TriState.True)
                    tb.BackColor = BgColorErr;
                else
                    tb.BackColor = lastBgColor;

                if (raiseError == TriState.True)
                {
                    Interaction.MsgBox("Enter correct number", MsgBoxStyle.Exclamation, "Wrong value");
                    tb.Focus();
                }
                return false;
            }
            else
            {
                // The range check uses the rounded value. With 2 digits, "3.14159" becomes 3.14,
                // is formatted as "3.14" and parsed back to 3.14. The box's text itself is not
                // changed.
                t = Math.Round(Convert.ToDouble(t), digitsAfterDecimal).ToString();
                t = Format(t, digitsAfterDecimal);
                double d = Convert.ToDouble(t);
                // Both bounds are inclusive. A value equal to min or max passes.
                if (d < min | d > max)
                {
                    if (raiseError == TriState.UseDefault | raiseError == TriState.True)
                        tb.BackColor = BgColorErr;
                    else
                        tb.BackColor = lastBgColor;

                    if (raiseError == TriState.True)
                    {
                        Interaction.MsgBox("Value must be between " + min.ToString() + " and " + max.ToString(), MsgBoxStyle.Exclamation, "Wrong value");
                        tb.Focus();
                    }
                    return false;
                }
                else
                {
                    tb.BackColor = lastBgColor;
                }
            }
            return true;
        }

        public static string Format(object num, int digitsAfterDecimal)
        {
            return Microsoft.VisualBasic.Strings.FormatNumber(num, digitsAfterDecimal, TriState.True, TriState.UseDefault, TriState.False);
        }

        public static void ReadOnlyField(ref TextBox ctrl, bool IsReadOnly)
        {
            if (IsReadOnly)
            {
                // The grey Control colour is not one of the error colours, so a later CheckString
                // or CheckNumber stores it as the box's normal background.
                ctrl.BackColor = SystemColors.Control;
            }
            else
            {
                ctrl.BackColor = SystemColors.Window;
            }
            ctrl.ReadOnly = IsReadOnly;
        }

        /// <summary>
        /// Sets the DataGridView columns width to the maximum width right on the  content
        /// </summary>
        /// <param name="dataGridView">The DataGridView to be modified</param>
        public static void SetDataGridViewColumnsWidthByText(ref DataGridView dataGridView)
        {
            Graphics g;
            Font font;
            g = dataGridView.CreateGraphics();
            font = dataGridView.Font;
            float width, newWidth;

            foreach (DataGridViewColumn col in dataGridView.Columns)
            {
                // The header gets 3 extra pixels. Combo box columns give their cells 21 instead,
                // leaving room for the drop-down button. Every column then gets 3 more pixels.
                // Example: a header of 50 gives 53, and a combo cell of 40 gives 61, so the column
                // width becomes 64.
                int addValue = 3;
                width = g.MeasureString(col.HeaderText, font).Width + addValue;
                if (col is DataGridViewComboBoxColumn)
                {
                    addValue = 21;
                }
                foreach (DataGridViewRow row in dataGridView.Rows)
                {
                    // Cells are looked up by column name, so column names must be unique within
                    // the grid.
                    newWidth = g.MeasureString(row.Cells[col.Name].FormattedValue.ToString(), font).Width + addValue;
                    if (newWidth > width)
                    {
                        width = newWidth;
                    }
                }
                col.Width = Convert.ToInt32(width + 3);
            }
            // The Graphics object comes from CreateGraphics and is released here, after all
            // columns are measured.
            g.Dispose();
        }
    }
}
