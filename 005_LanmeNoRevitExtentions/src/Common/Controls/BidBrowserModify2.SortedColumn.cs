using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace LanmeNo.Revit.Extentions.Common.Controls
{
    // The grid helpers of BidBrowserModify2 that BidBrowser also calls.
    public partial class BidBrowserModify2
    {
        /// <summary>
        /// Lifts the sort when the grid is sorted by the column of the first selected cell, before
        /// values in it change. The source rows of the selected cells are remembered, the view's
        /// sort string is returned through sort and emptied, and the same rows are reselected in
        /// that column. DataRowComparer compares column values, so rows with identical values are
        /// all reselected. Without such a sort, sort stays empty.
        /// </summary>
        public static void IfColumnSortedBeforeChange(DataGridView dataGridView, out string sort, out List<Tuple<DataRow, string>> selectedPrior)
        {
            sort = "";
            selectedPrior = new List<Tuple<DataRow, string>>();
            try
            {
                if (dataGridView.SortedColumn != null && dataGridView.SortedColumn.Name == dataGridView.SelectedCells[0].OwningColumn.Name)
                {
                    foreach (DataGridViewCell cell in dataGridView.SelectedCells)
                    {
                        selectedPrior.Add(new Tuple<DataRow, string>(((DataRowView)cell.OwningRow.DataBoundItem).Row, dataGridView.SelectedCells[0].OwningColumn.Name));
                    }
                    sort = (dataGridView.DataSource as DataTable).DefaultView.Sort;
                    (dataGridView.DataSource as DataTable).DefaultView.Sort = "";
                    dataGridView.Refresh();
                    dataGridView.ClearSelection();
                    foreach (DataGridViewRow row in dataGridView.Rows)
                    {
                        Tuple<DataRow, string> prior = selectedPrior.Find(x => DataRowComparer.Default.Equals(((DataRowView)row.DataBoundItem).Row, x.Item1));
                        if (prior != null)
                        {
                            row.Cells[prior.Item2].Selected = true;
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Counterpart of IfColumnSortedBeforeChange. When a sort was lifted, it is put back, the
        /// table's pending changes are accepted, and the remembered rows are reselected by their
        /// current values. An empty sort does nothing.
        /// </summary>
        public static void IfColumnSortedAfterChange(DataGridView dataGridView, string sort, List<Tuple<DataRow, string>> selectedPrior)
        {
            try
            {
                if (sort != "")
                {
                    (dataGridView.DataSource as DataTable).DefaultView.Sort = sort;
                    try
                    {
                        (dataGridView.DataSource as DataTable).DefaultView.Table.AcceptChanges();
                    }
                    catch { }
                    dataGridView.Refresh();
                    dataGridView.ClearSelection();
                    foreach (DataGridViewRow row in dataGridView.Rows)
                    {
                        Tuple<DataRow, string> prior = selectedPrior.Find(x => DataRowComparer.Default.Equals(((DataRowView)row.DataBoundItem).Row, x.Item1));
                        if (prior != null)
                        {
                            row.Cells[prior.Item2].Selected = true;
                        }
                    }
                }
            }
            catch { }
        }
    }
}
