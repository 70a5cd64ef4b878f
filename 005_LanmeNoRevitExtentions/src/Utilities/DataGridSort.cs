using System.Collections;
using System.Windows.Forms;

namespace LanmeNo.Revit.Extentions.Utilities
{
    /// <summary>
    /// Column-header sorting for a grid that holds its own rows: a click sorts by the column,
    /// numbers by value (Utilities.CompareValues), and a second click on it reverses the order. A
    /// grid bound to a table is sorted by its view as before and is left alone here.
    /// </summary>
    public class DataGridSort
    {
        private int _lastColumn = -1;
        private bool _descending;

        public void SortHandlerForms(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (!(sender is DataGridView grid) || grid.DataSource != null || e.ColumnIndex < 0)
            {
                return;
            }
            _descending = e.ColumnIndex == _lastColumn && !_descending;
            _lastColumn = e.ColumnIndex;
            grid.Sort(new RowComparer(e.ColumnIndex, _descending));
        }

        private class RowComparer : IComparer
        {
            private readonly int _column;
            private readonly bool _descending;

            public RowComparer(int column, bool descending)
            {
                _column = column;
                _descending = descending;
            }

            public int Compare(object x, object y)
            {
                int result = Utilities.CompareValues(((DataGridViewRow)x).Cells[_column].Value, ((DataGridViewRow)y).Cells[_column].Value);
                return _descending ? -result : result;
            }
        }
    }
}
