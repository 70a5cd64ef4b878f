/*
 * The grid state of a UcBidData that outlives a rebuild of its tree and grid: the sort, the tree
 * path the grid shows (the row filter a sort/filter controller sets from the selected node), the
 * filter by selected cells, the current cell and the elements shown from a model selection.
 * CollectUiData and TemporaryStoreVisibleElements take it before a rebuild; SetUiData and
 * TemporaryRestoreSeenElements put it back afterwards: the path first (selecting its node refills
 * the grid), then the cell filter, the shown elements, the sort and the current cell.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementExtentions.StorageClasses;
using LanmeNo.Revit.Extentions.Common.Controls;
using LanmeNo.Revit.Extentions.Utilities;

namespace LanmeNo.Revit.Extentions.BIDGUI.UserControls
{
    public class InternalFilterAndSortControl
    {
        public delegate void ListOfObjectsEventHandler(object sender, ListOfObjectsEventArgs e);

        /// <summary>Raised with the selected tree node; the handler sets RowFilterForElements.</summary>
        public event ListOfObjectsEventHandler SetRowFilterEvent;

        private readonly UcBidData _bidData;

        public List<string> Sort = new List<string>();

        /// <summary>The tree path shown: one grouping field / node value pair a level below the root.</summary>
        public List<KeyValue> RowFilterForElements = new List<KeyValue>();

        /// <summary>The filter by selected cells: column / value pairs.</summary>
        public List<KeyValue> RowFilterGrid = new List<KeyValue>();

        /// <summary>Makes the next tree selection drop RowFilterGrid.</summary>
        public bool _resetRowFilterGrid;

        /// <summary>Set while a saved path is replayed, so the selection does not overwrite it.</summary>
        public bool DataSettingsStarted;

        public int ColumnIndex = -1;
        public int RowIndex = -1;

        private List<string> _sortTmp = new List<string>();
        private List<KeyValue> _rowFilterTmp = new List<KeyValue>();
        private HashSet<long> _shownElementIds;
        private HashSet<long> _storedElementIds;
        private HashSet<long> _elementIdsToRestore;

        public InternalFilterAndSortControl(UcBidData bidData)
        {
            _bidData = bidData;
        }

        private DataGridView DataGridView => _bidData.dataGridView;

        #region Keeping the state over a rebuild

        public void CollectUiData()
        {
            _sortTmp = new List<string>(Sort);
            _rowFilterTmp = KeyValue.Clone(RowFilterForElements);
            try
            {
                ColumnIndex = DataGridView.SelectedCells[0].ColumnIndex;
                RowIndex = DataGridView.SelectedCells[0].RowIndex;
            }
            catch
            {
                ColumnIndex = -1;
                RowIndex = -1;
            }
        }

        public void SetUiData()
        {
            try
            {
                if (_rowFilterTmp.Count > 0)
                {
                    RowFilterForElements = KeyValue.Clone(_rowFilterTmp);
                    DataSettingsStarted = false;
                    SetData();
                }
                if (RowFilterGrid.Count > 0)
                {
                    FilterByCells(RowFilterGrid);
                }
                if (_elementIdsToRestore != null)
                {
                    HashSet<long> ids = _elementIdsToRestore;
                    _elementIdsToRestore = null;
                    FilterRows(row => ids.Contains(ElementIdOf(row)));
                    _shownElementIds = ids;
                }
                if (_sortTmp.Count > 0)
                {
                    SortDataGridView(new List<string>(_sortTmp));
                }
                _sortTmp = new List<string>();
                _rowFilterTmp = new List<KeyValue>();
                if (ColumnIndex >= 0 && RowIndex >= 0)
                {
                    try
                    {
                        DataGridView.CurrentCell = DataGridView.Rows[RowIndex].Cells[ColumnIndex];
                    }
                    catch
                    {
                    }
                }
                ColumnIndex = -1;
                RowIndex = -1;
            }
            catch
            {
            }
        }

        /// <summary>Keeps the elements shown from a model selection (ShowSelectedElements), if the grid shows such.</summary>
        public void TemporaryStoreVisibleElements()
        {
            _storedElementIds = _shownElementIds;
        }

        /// <summary>Makes the next SetUiData show the kept elements again.</summary>
        public void TemporaryRestoreSeenElements()
        {
            _elementIdsToRestore = _storedElementIds;
            _storedElementIds = null;
        }

        #endregion

        #region Row filter of the tree path

        /// <summary>
        /// The selected node becomes the row filter through SetRowFilterEvent (a sort/filter
        /// controller); without one the filter is emptied. Skipped while a saved path is replayed.
        /// </summary>
        public void SetRowFilter(TreeNode node)
        {
            _shownElementIds = null;
            if (DataSettingsStarted)
            {
                return;
            }
            if (SetRowFilterEvent != null)
            {
                SetRowFilterEvent(this, new ListOfObjectsEventArgs(new List<object> { node }));
            }
            else
            {
                RowFilterForElements = new List<KeyValue>();
            }
            if (_resetRowFilterGrid)
            {
                RowFilterGrid = new List<KeyValue>();
                _resetRowFilterGrid = false;
            }
        }

        /// <summary>
        /// Selects the node RowFilterForElements names (once until DataSettingsStarted is cleared);
        /// when its path can't be followed to the end the filter is emptied and the root selected.
        /// </summary>
        public void SetData()
        {
            TreeView treeView = _bidData.treeView;
            if (DataSettingsStarted || treeView.Nodes.Count != 1)
            {
                return;
            }
            DataSettingsStarted = true;
            try
            {
                TreeNode node = treeView.Nodes[0];
                string emptyCaption = TranslationUtilities.GetMessageText("globalCaptionEmptyPlus");
                foreach (KeyValue keyValue in RowFilterForElements)
                {
                    string value = keyValue.Value?.ToString() ?? "";
                    TreeNode child = node.Nodes.Cast<TreeNode>().FirstOrDefault(n => n.Text == value || (value == "" && n.Text == emptyCaption));
                    if (child == null)
                    {
                        RowFilterForElements = new List<KeyValue>();
                        node = treeView.Nodes[0];
                        break;
                    }
                    child.Expand();
                    node = child;
                }
                if (treeView.SelectedNode == node)
                {
                    _bidData.treeView_AfterSelect(treeView, new TreeViewEventArgs(node));
                }
                treeView.SelectedNode = node;
            }
            catch
            {
            }
            DataSettingsStarted = false;
        }

        /// <summary>
        /// True when a row belongs to what the grid shows: its values equal those of the tree path
        /// (an empty path value matches an empty cell), and for each column of the cell filter one of
        /// the values picked in that column. Pairs naming a column the row lacks are not checked.
        /// </summary>
        public bool CheckRowFilter(DataRow row, DataTable shownTable)
        {
            foreach (KeyValue keyValue in RowFilterForElements)
            {
                if (row.Table.Columns.Contains(keyValue.Key) && (row[keyValue.Key]?.ToString() ?? "") != (keyValue.Value?.ToString() ?? ""))
                {
                    return false;
                }
            }
            foreach (IGrouping<string, KeyValue> column in RowFilterGrid.GroupBy(kv => kv.Key))
            {
                if ((shownTable == null || shownTable.Columns.Contains(column.Key)) && row.Table.Columns.Contains(column.Key)
                    && !column.Any(kv => (row[column.Key]?.ToString() ?? "") == (kv.Value?.ToString() ?? "")))
                {
                    return false;
                }
            }
            return true;
        }

        #endregion

        #region Filtering and sorting the grid

        /// <summary>One pair a cell, the column's name and the cell's value as text.</summary>
        public List<KeyValue> GetDictionary(List<DataGridViewCell> cells)
        {
            List<KeyValue> result = new List<KeyValue>();
            foreach (DataGridViewCell cell in cells)
            {
                result.Add(new KeyValue(cell.OwningColumn.Name, cell.Value?.ToString() ?? ""));
            }
            return result;
        }

        public void FilterByCells(List<DataGridViewCell> cells)
        {
            FilterByCells(GetDictionary(cells));
        }

        /// <summary>Keeps the grid rows whose value in each filtered column is one of those picked there.</summary>
        public void FilterByCells(List<KeyValue> filterData)
        {
            List<IGrouping<string, KeyValue>> columns = filterData.Where(kv => DataGridView.Columns.Contains(kv.Key)).GroupBy(kv => kv.Key).ToList();
            FilterRows(row => columns.All(column => column.Any(kv => (row[column.Key]?.ToString() ?? "") == (kv.Value?.ToString() ?? ""))));
        }

        /// <summary>Shows only the rows of the given elements (a selection in the model).</summary>
        public void ShowSelectedElements(List<ElementInfoCS> elementInfos)
        {
            HashSet<long> ids = new HashSet<long>(elementInfos.Where(x => x != null).Select(x => (long)x.Id));
            FilterRows(row => ids.Contains(ElementIdOf(row)));
            _shownElementIds = ids;
        }

        /// <summary>Orders the shown rows by the fields, in turn, and keeps them as the sort.</summary>
        public void SortDataGridView(List<string> fields)
        {
            try
            {
                DataTable source = DataGridView.DataSource as DataTable;
                if (source == null)
                {
                    return;
                }
                DataView view = new DataView(source) { Sort = DataSetUtilities.GetSortString4DataView(fields) };
                Dictionary<DataRow, DataRow> oldRows = new Dictionary<DataRow, DataRow>(_bidData._newOldRows);
                _bidData._newOldRows.Clear();
                DataTable tmpTable = _bidData.GetTmpTable();
                foreach (DataRowView rowView in view)
                {
                    DataRow newRow = CopyRow(rowView.Row, tmpTable);
                    _bidData._newOldRows.Add(newRow, oldRows.TryGetValue(rowView.Row, out DataRow oldRow) ? oldRow : rowView.Row);
                }
                Sort = fields;
                _bidData.ShowTmpTable(tmpTable);
            }
            catch
            {
                Sort = new List<string>();
            }
        }

        /// <summary>Keeps the grid rows the predicate accepts, each still mapped to its source row.</summary>
        private void FilterRows(Func<DataRow, bool> show)
        {
            DataTable tmpTable = _bidData.GetTmpTable();
            Dictionary<DataRow, DataRow> newOldRows = new Dictionary<DataRow, DataRow>();
            foreach (DataGridViewRow gridRow in DataGridView.Rows)
            {
                DataRow row = ((DataRowView)gridRow.DataBoundItem).Row;
                if (show(row))
                {
                    newOldRows.Add(CopyRow(row, tmpTable), _bidData._newOldRows.TryGetValue(row, out DataRow oldRow) ? oldRow : row);
                }
            }
            _bidData._newOldRows.Clear();
            foreach (KeyValuePair<DataRow, DataRow> pair in newOldRows)
            {
                _bidData._newOldRows.Add(pair.Key, pair.Value);
            }
            _bidData.ShowTmpTable(tmpTable);
        }

        private static DataRow CopyRow(DataRow row, DataTable table)
        {
            DataRow newRow = table.NewRow();
            foreach (DataColumn column in table.Columns)
            {
                if (row.Table.Columns.Contains(column.ColumnName))
                {
                    newRow[column.ColumnName] = row[column.ColumnName];
                }
            }
            table.Rows.Add(newRow);
            return newRow;
        }

        private static long ElementIdOf(DataRow row)
        {
            return row.Table.Columns.Contains("ZALTEZAElementHid") && row["ZALTEZAElementHid"] is ElementInfoCS info ? info.Id : -1;
        }

        #endregion
    }
}
