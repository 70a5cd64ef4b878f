/*
 * Builds a sort filter description from a DataGridView. GetFilter lists each visible column's name
 * and header text as a Field, and records the distinct names of columns holding selected cells as
 * the preselected fields, leaving Groups empty. The grid must come from the DataGridView
 * constructor, since the parameterless one leaves it null and GetFilter would then throw.
 */
using LanmeNo.Revit.Extentions.Common.Controls.DataSerializations;
using System.Collections.Generic;
using System.Windows.Forms;

namespace LanmeNo.Revit.Extentions.Common.Controls
{
    public class BidBrowserSortControler : ElementInfoControler
    {
        private DataGridView _dataGridView;

        public BidBrowserSortControler()
        {
        }

        public BidBrowserSortControler(DataGridView dataGridView)
        {
            _dataGridView = dataGridView;
        }

        public override void GetFilter(out ElementFilter filter, out ElementFilterSelected filterSelected)
        {
            filter = new ElementFilter();
            filter.Fields = new List<Field>();
            // Fixed name under which this filter is serialized.
            filter.SerializationName = "_BidBrowserSortControler.xml";
            foreach (DataGridViewColumn column in _dataGridView.Columns)
            {
                if (column.Visible)
                {
                    Field field = new Field();
                    field.Name = column.Name;
                    field.Caption = column.HeaderText;
                    filter.Fields.Add(field);
                }
            }
            filterSelected = new ElementFilterSelected();
            filterSelected.Fields = new List<string>();
            filterSelected.Groups = new List<string>();
            // Column names follow SelectedCells order, e.g. two cells in column A and one in B
            // give [A, B]; hidden columns can appear here too.
            foreach (DataGridViewCell cell in _dataGridView.SelectedCells)
            {
                // Skips a column already recorded.
                if (!filterSelected.Fields.Contains(cell.OwningColumn.Name))
                {
                    filterSelected.Fields.Add(cell.OwningColumn.Name);
                }
            }
        }
    }
}
