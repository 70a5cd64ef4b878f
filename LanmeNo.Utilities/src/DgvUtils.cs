/*
 * Helpers for reading what is selected in a WinForms DataGridView, whether whole rows or single
 * cells are selected.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace LanmeNo.Utilities
{
    public class DgvUtils
    {
        /// <summary>
        /// The rows holding a selected cell (or selected as a whole), each once, in grid order.
        /// </summary>
        public static List<DataGridViewRow> GetSelectedRows(DataGridView dataGridView)
        {
            var rows = new HashSet<DataGridViewRow>(dataGridView.SelectedRows.Cast<DataGridViewRow>());
            foreach (DataGridViewCell cell in dataGridView.SelectedCells)
                rows.Add(cell.OwningRow);
            return rows.OrderBy(row => row.Index).ToList();
        }

        /// <summary>
        /// The width each column needs to show its header and every value in full, in pixels of the
        /// grid's font, by column name.
        /// </summary>
        public static Dictionary<string, double> GetColumnWidthsForDataGridView(DataGridView dataGridView)
        {
            var widths = new Dictionary<string, double>();
            foreach (DataGridViewColumn column in dataGridView.Columns)
            {
                double width = TextRenderer.MeasureText(column.HeaderText ?? string.Empty, dataGridView.Font).Width;
                foreach (DataGridViewRow row in dataGridView.Rows)
                    width = System.Math.Max(width, TextRenderer.MeasureText(row.Cells[column.Index].FormattedValue?.ToString() ?? string.Empty, dataGridView.Font).Width);
                widths[column.Name] = width;
            }
            return widths;
        }

        /// <summary>True when all the cells lie in one row (and there is at least one).</summary>
        public static bool IsSelectedCellsOnSameRow(DataGridViewSelectedCellCollection cells)
        {
            return cells.Count > 0 && cells.Cast<DataGridViewCell>().Select(cell => cell.RowIndex).Distinct().Count() == 1;
        }

        /// <summary>True when all the cells lie in one column (and there is at least one).</summary>
        public static bool IsSelectedCellsOnSameColumn(DataGridViewSelectedCellCollection cells)
        {
            return cells.Count > 0 && cells.Cast<DataGridViewCell>().Select(cell => cell.ColumnIndex).Distinct().Count() == 1;
        }

        /// <summary>
        /// A click on an editable combo box cell opens its list at once, instead of only selecting
        /// the cell first.
        /// </summary>
        public static void DataGridViewComboBox_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (!(sender is DataGridView grid) || e.RowIndex < 0 || e.ColumnIndex < 0) return;
            if (!(grid[e.ColumnIndex, e.RowIndex] is DataGridViewComboBoxCell cell) || cell.ReadOnly) return;
            grid.BeginEdit(true);
            if (grid.EditingControl is ComboBox comboBox) comboBox.DroppedDown = true;
        }
    }
}
