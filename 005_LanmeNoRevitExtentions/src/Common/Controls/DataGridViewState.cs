/*
 * The constructor takes a snapshot of a grid's scroll position and current cell, and RestoreState
 * reapplies it once the grid is refilled. Values the refilled grid cannot hold are skipped or
 * clamped. The current cell is kept as a column name plus a row index, so it survives column
 * reordering but not row reordering.
 */
using System.Windows.Forms;

namespace LanmeNo.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// Where the user was in a grid (scroll position and current cell), taken before the grid is
    /// refilled and put back afterwards as far as the refilled grid still has those rows and columns.
    /// </summary>
    public class DataGridViewState
    {
        /// <summary>
        /// Stays -1 when the grid is null, and RestoreState does no vertical scrolling while this
        /// is negative.
        /// </summary>
        private readonly int _firstDisplayedRowIndex = -1;
        private readonly int _horizontalScrollingOffset;
        private readonly string _currentColumnName;
        private readonly int _currentRowIndex = -1;

        public DataGridViewState(DataGridView dataGridView)
        {
            if (dataGridView == null)
            {
                return;
            }
            _firstDisplayedRowIndex = dataGridView.FirstDisplayedScrollingRowIndex;
            _horizontalScrollingOffset = dataGridView.HorizontalScrollingOffset;
            if (dataGridView.CurrentCell != null)
            {
                _currentColumnName = dataGridView.Columns[dataGridView.CurrentCell.ColumnIndex].Name;
                _currentRowIndex = dataGridView.CurrentCell.RowIndex;
            }
        }

        public void RestoreState(DataGridView dataGridView)
        {
            if (dataGridView == null || dataGridView.Rows.Count == 0)
            {
                return;
            }
            // The current cell is moved only if its row still exists and its column is still
            // present and visible.
            if (_currentRowIndex >= 0 && _currentRowIndex < dataGridView.Rows.Count
                && _currentColumnName != null && dataGridView.Columns.Contains(_currentColumnName)
                && dataGridView.Columns[_currentColumnName].Visible)
            {
                dataGridView.CurrentCell = dataGridView.Rows[_currentRowIndex].Cells[_currentColumnName];
            }
            if (_firstDisplayedRowIndex >= 0)
            {
                // The saved index is clamped to the last row: a saved 50 on a grid refilled with
                // 10 rows scrolls to row 9.
                dataGridView.FirstDisplayedScrollingRowIndex = System.Math.Min(_firstDisplayedRowIndex, dataGridView.Rows.Count - 1);
            }
            dataGridView.HorizontalScrollingOffset = _horizontalScrollingOffset;
        }
    }
}
