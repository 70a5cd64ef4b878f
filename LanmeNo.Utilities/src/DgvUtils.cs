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
        /// The column DataGridView_SetCurrentCell searches when the grid shows more than one column.
        /// </summary>
        public string KeyFieldName;

        /// <summary>
        /// KeyPress handler of a grid: a typed letter or digit moves the current cell to the next
        /// visible row (wrapping round) whose key column starts with it. The key column is the
        /// grid's only visible column, or else the one named KeyFieldName.
        /// </summary>
        public void DataGridView_SetCurrentCell(object sender, KeyPressEventArgs e)
        {
            if (!(sender is DataGridView grid) || e.KeyChar < '0' || grid.RowCount == 0) return;
            List<DataGridViewColumn> visibleColumns = GetVisibleColumns(grid);
            DataGridViewColumn column = visibleColumns.Count == 1 ? visibleColumns[0]
                : visibleColumns.FirstOrDefault(c => c.Name == KeyFieldName || c.DataPropertyName == KeyFieldName);
            if (column == null) return;
            char ch = char.ToUpperInvariant(e.KeyChar);
            int start = grid.CurrentCell != null ? grid.CurrentCell.RowIndex : -1;
            for (int n = 1; n <= grid.RowCount; n++)
            {
                DataGridViewRow row = grid.Rows[(start + n) % grid.RowCount];
                string text = row.Cells[column.Index].Value?.ToString();
                if (row.Visible && !string.IsNullOrEmpty(text) && char.ToUpperInvariant(text[0]) == ch)
                {
                    grid.CurrentCell = row.Cells[column.Index];
                    e.Handled = true;
                    return;
                }
            }
        }

        /// <summary>The grid's visible columns in display order.</summary>
        public static List<DataGridViewColumn> GetVisibleColumns(DataGridView dataGridView)
        {
            return dataGridView.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).ToList();
        }

        /// <summary>
        /// Sizes every visible column to its content plus padding pixels; a column named in
        /// columnWidths gets that width instead. With includeHeaders the header text counts too.
        /// </summary>
        public static void SetAutoColumnWidths(DataGridView dataGridView, Dictionary<string, int> columnWidths, int padding, bool includeHeaders)
        {
            foreach (DataGridViewColumn column in GetVisibleColumns(dataGridView))
            {
                if (columnWidths != null && columnWidths.TryGetValue(column.Name, out int width))
                {
                    column.Width = width;
                    continue;
                }
                column.AutoSizeMode = DataGridViewAutoSizeColumnMode.NotSet;
                dataGridView.AutoResizeColumn(column.Index, includeHeaders ? DataGridViewAutoSizeColumnMode.AllCells : DataGridViewAutoSizeColumnMode.AllCellsExceptHeader);
                column.Width += padding;
            }
        }

        /// <summary>Gives every visible column the same width.</summary>
        public static void SetColumnWidths(DataGridView dataGridView, int width)
        {
            foreach (DataGridViewColumn column in GetVisibleColumns(dataGridView))
            {
                column.AutoSizeMode = DataGridViewAutoSizeColumnMode.NotSet;
                column.Width = width;
            }
        }

        /// <summary>The names of the columns holding a selected cell, each once, in selection order.</summary>
        public static List<string> GetSelectedColumnsNames(DataGridView dataGridView)
        {
            return GetSelectedColumns(dataGridView).Select(column => column.Name).Distinct().ToList();
        }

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

        /// <summary>The columns holding a selected cell, each once.</summary>
        public static List<DataGridViewColumn> GetSelectedColumns(DataGridView dataGridView)
        {
            return dataGridView.SelectedCells.Cast<DataGridViewCell>().Select(cell => cell.OwningColumn).Distinct().ToList();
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

        /// <summary>
        /// A choice made in a combo box cell is committed at once, so that the grid's CellValueChanged
        /// follows the choice and not only the leaving of the cell.
        /// </summary>
        public static void DataGridViewComboBox_CurrentCellDirtyStateChanged(object sender, System.EventArgs e)
        {
            if (sender is DataGridView grid && grid.IsCurrentCellDirty && grid.CurrentCell is DataGridViewComboBoxCell)
                grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }
    }
}
