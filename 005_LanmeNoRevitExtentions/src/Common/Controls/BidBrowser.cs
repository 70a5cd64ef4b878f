/*
 * Shows building-model element rows from a DataTable as a grouping tree beside a grid that holds
 * the rows of the chosen group. UpdateTree walks the table's default view and builds one tree
 * level per group field, recording in _treeRows which source rows end at each node. Selecting a
 * node makes treeView_AfterSelect copy the rows beneath it into a fresh table from GetTmpTable and
 * bind it through ShowTmpTable. _newOldRows links every displayed row to the row it came from, so
 * edits, deletions and further filters reach the source table. The tree path, cell filter, sort
 * fields and current cell live in public fields, so CollectUiData and SetUiData can carry them
 * across a tree rebuild. One of the Init overloads must run first; until then the constructor
 * keeps grouping, export, drawing and the grid menu disabled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using LanmeNo.Revit.Extentions.Common.Interfaces;
using LanmeNo.Revit.Extentions.Common.Controls.DataSerializations;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementExtentions.StorageClasses;
using LanmeNo.Global;
using Autodesk.Revit.DB;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.Extentions.DrawDataTable;
using LanmeNo.Revit.Extentions.Forms;
using Autodesk.Revit.UI;
using LanmeNo.ElementUtils;
using LanmeNo.Utilities;
using LanmeNo.Wpf.Extensions.Base;
using LanmeNo.CommonControls.UI.GetValueViews;
using LanmeNo.Common.Model;
using LanmeNo.ProgressBar;
using System.IO;
using Autodesk.Revit.UI.Selection;
using Microsoft.Win32;
using LanmeNo.Revit.Extentions.VB;
using ElementFilter = LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.ElementFilter;


namespace LanmeNo.Revit.Extentions.Common.Controls
{
    public partial class BidBrowser : UserControl
    {
        /// <summary>
        /// Signature of SortDataEvent. While a handler is attached, SortDataGridView and
        /// header-click sorting give it the bound table, an empty table shaped by GetTmpTable, the
        /// sort fields and the live _newOldRows map, then bind the prepared table.
        /// </summary>
        public delegate void SortDataEventHandler(object sender, BidBrowserSortDataEventArgs e);

        /// <summary>
        /// Raised by ShowTmpTable after every new binding, with the grid as sender; it does not
        /// fire when a RefreshDataNeeded skip suppresses the binding.
        /// </summary>
        public event EventHandler DataSourceChanged;
        /// <summary>
        /// Raised at the end of a normal tree selection, once the grid holds the node's rows;
        /// selections of command nodes return before it.
        /// </summary>
        public event EventHandler TreeAfterSelect;
        public event EventHandler DataUpdate;
        /// <summary>
        /// miDeleteRows_Click uses whether this event has subscribers as a switch: only then does
        /// it gather the Revit elements behind the selected rows and delete them from the model.
        /// </summary>
        public event DataRowChangeEventHandler RowDeleted;
        /// <summary>
        /// Raised before the grouping dialog opens. AfterConfigure fires only when the dialog
        /// closes with OK, after the tree is rebuilt and before SetUiData restores the previous
        /// filters and sort.
        /// </summary>
        public event EventHandler BeforeConfigure;
        public event EventHandler AfterConfigure;
        /// <summary>
        /// These bracket the Select Column command; both fire even when no visible column is
        /// selected and nothing changes.
        /// </summary>
        public event EventHandler BeforeSelectColumns;
        public event EventHandler AfterSelectColumns;
        /// <summary>
        /// BeforeDelete fires before any row is touched. AfterDelete fires once the last source row
        /// has been deleted but before the model elements are removed, and again from the failure
        /// path if any step throws.
        /// </summary>
        public event EventHandler BeforeDelete;
        public event EventHandler AfterDelete;
        /// <summary>
        /// Raised after every normal tree selection, right after TreeAfterSelect, with the same
        /// arguments.
        /// </summary>
        public event EventHandler AfterInsert;
        /// <summary>
        /// The Insert New Data Row menu item only forwards to this event; the control adds no row
        /// itself.
        /// </summary>
        public event EventHandler InsertNewDataRow;
        public event SortDataEventHandler SortDataEvent;

        #region "Private Fields"
        /// <summary>
        /// Представляет в отжатом виде состояние пользовательского интерфейса в форме
        /// </summary>
        public List<string> Sort = new List<string>();
        /// <summary>
        /// Path of node captions from the first group level down, read by ExpandNodes, which
        /// compares RowFilter[i].Value with node texts at depth i + 1. The host form fills it
        /// through IBidBrowserForm.SetRowFilter; without such a form every normal selection clears
        /// it.
        /// </summary>
        public List<KeyValue> RowFilter = new List<KeyValue>();
        /// <summary>
        /// Cell filter inside the grid, held as column name and value text pairs. SetUiData
        /// reapplies it through FilterByCells, and it is dropped on the next normal selection after
        /// _resetRowFilterGrid is set.
        /// </summary>
        public List<KeyValue> RowFilterGrid = new List<KeyValue>();
        /// <summary>
        /// Position of a remembered current cell across a rebind; -1 in either field means there is
        /// nothing to restore. These are row and column indices, so after a re-sort they point at
        /// the same grid position, not the same record.
        /// </summary>
        public int ColumnIndex = -1;
        public int RowIndex = -1;
        /// <summary>
        /// One-shot switch: when a caller sets it to false, the next ShowTmpTable leaves the
        /// current binding in place and only sets it back to true.
        /// </summary>
        public bool RefreshDataNeeded = true;
        /// <summary>
        /// Copies taken by CollectUiData; SetUiData consumes them and then empties them.
        /// </summary>
        private List<string> _sortTmp = new List<string>();
        public List<KeyValue> _rowFilterTmp = new List<KeyValue>();

        /// <summary>
        /// Set only by the Init overload that takes elements; FillMoreElementInfoIfNeeded passes
        /// them to the table refill.
        /// </summary>
        private List<Document> _allDocuments;
        public List<ElementInfoCS> _elements;

        public List<ParameterInfo> _allParameters;
        public List<ParameterInfo> _selectedParameter;
        /// <summary>
        /// Source table. Every grid binding is a new table copied from its rows, and edits and
        /// deletions reach it through _newOldRows.
        /// </summary>
        public DataTable _dataTable;

        /// <summary>
        /// Guard for SetData. It is true while a saved tree path is being reselected, so
        /// treeView_AfterSelect keeps RowFilter instead of recomputing it. SetData sets it; a tree
        /// mouse click and SetUiData clear it.
        /// </summary>
        public bool DataSettingsStarted = false;
        /// <summary>
        /// When true, UpdateTree sorts the default view by the group fields while building, so
        /// sibling nodes appear in sort order, and clears the sort again afterwards.
        /// </summary>
        public bool SortTreeView = false;
        /// <summary>
        /// True only after the grouping dialog returned OK and the tree was rebuilt; reset at the
        /// start of every grouping attempt.
        /// </summary>
        protected bool ConfigureGroupingOK = false;

        public UIApplication _uiApp;
        /// <summary>
        /// Supplies the grouping filter and its selected variant through GetFilter. Init stores it,
        /// and the grouping and refill paths ask it again for fresh values.
        /// </summary>
        private BidBrowserControler _controler = null;

        /// <summary>
        /// Maps each node at the end of a group path to the source rows that end there. The keys
        /// belong to the current tree, so UpdateTree clears this map together with the nodes. Rows
        /// stay referenced after deletion, which is why ViewGridRows skips deleted and detached
        /// rows.
        /// </summary>
        private Dictionary<TreeNode, List<DataRow>> _treeRows;
        private ElementFilter _filter;
        private ElementFilterSelected _filterSelected;

        /// <summary>
        /// Ordered group field names. Each is one tree level and one of the leading read-only
        /// columns of every displayed table; names missing from the source table are skipped
        /// everywhere.
        /// </summary>
        private List<string> _groupFields;

        /// <summary>
        /// Keys are rows of the table currently bound to the grid; values are the rows in
        /// _dataTable they were copied from. The default branch of SortDataGridView carries these
        /// links over to the sorted copies.
        /// </summary>
        private Dictionary<DataRow, DataRow> _newOldRows;   //Здесь храним новые данные и указатели на старые. Сделано для того, чтобы не изменялось "наполнение ячеек"    
                                                            //при их вычислении по формуле в момент отображения на форме. При перестроении новой таблицы обязательно чистить!
        private List<string> _visibleColumns;
        private Document _document;
        /// <summary>
        /// Wraps the document that is active at Init; UpdateTree uses its project name as the
        /// caption of the root node.
        /// </summary>
        private UIDocument _uidoc;

        //Here we store widthes of columns. To save their widthes after tree node selection.
        private Dictionary<string, int> _columnsWidths;
        //Here we have a flag that says that the grid has been sorted by a column header click.
        private bool sorted = false;
        /// <summary>
        /// Set by a tree mouse click and by Remove All Filters; the next normal selection empties
        /// RowFilterGrid and clears this flag.
        /// </summary>
        public bool _resetRowFilterGrid = false;
        /// <summary>
        /// One-shot request: the next opening of the grid menu removes its last separator and
        /// clears the flag, so each request removes only one separator.
        /// </summary>
        public bool hideLastSeparator = false;
        /// <summary>
        /// Cells captured by Filter by Selected Data; they stay referenced after the grid is
        /// rebound.
        /// </summary>
        private List<DataGridViewCell> selected;
        #endregion

        /// <summary>
        /// Checked each time the grid menu opens; true hides the duplicate, insert and search
        /// items. Setting a flag back to false later does not show an item again, because the
        /// opening handler only ever hides.
        /// </summary>
        public bool hideCopyRow = true;
        public bool hideInserRow = true;
        public bool hideSearch = true;


        /// <summary>
        /// Returns the live map, not a copy, so changes made through it affect deletion, edits and
        /// filtering here.
        /// </summary>
        public Dictionary<DataRow, DataRow> NewOldRows
        {
            get { return _newOldRows; }
        }

        public ContextMenuStrip GridContextMenu
        {
            get { return cmGrid; }
        }

        public DataGridView DataGridView
        {
            get { return dataGridView; }
        }

        /// <summary>
        /// The setter, like SetDataTable, swaps the source without rebuilding the tree, so
        /// _treeRows keeps rows of the old table until UpdateTree runs.
        /// </summary>
        public DataTable DataTable
        {
            get { return _dataTable; }
            set { _dataTable = value; }
        }

        /// <summary>
        /// The live list from the selected grouping variant.
        /// </summary>
        public List<string> GroupFields
        {
            get { return _groupFields; }
        }

        public ElementFilterSelected FilterSelected
        {
            get { return _filterSelected; }
        }

        public System.Windows.Forms.Button GenericButton
        {
            get { return btGeneric; }
        }

        public System.Windows.Forms.Button GenericButton1
        {
            get { return btGeneric1; }
        }

        public System.Windows.Forms.Button ConfigureGroupingButton
        {
            get { return buttonConfigureGrouping; }
        }

        public System.Windows.Forms.TreeView TreeView
        {
            get { return treeView; }
        }

        public BidBrowser()
        {
            InitializeComponent();

            try
            {
                // The draw-table button is hidden right after the designer creates it; Init later
                // enables it but does not make it visible.
                if (buttonDrawTable != null)
                {
                    buttonDrawTable.Visible = false;
                }
            }
            catch { }

            // Runtime setup: localised texts, the empty maps that UpdateTree, ViewGridRows and
            // ShowTmpTable rely on, and disabled grouping, export, drawing and grid menu until
            // Init supplies data.
            if (!DesignMode)
            {
                // Localization
                Ac.Mui.Localization.SetControlsText(this);
                SetMenuItemsMultiLanguage();

                _treeRows = new Dictionary<TreeNode, List<DataRow>>();
                _newOldRows = new Dictionary<DataRow, DataRow>();
                _columnsWidths = new Dictionary<string, int>();
                buttonConfigureGrouping.Enabled = false;
                buttonExportToExcel.Enabled = false;
                buttonDrawTable.Enabled = false;
                cmGrid.Enabled = false;
            }
        }

        /// <summary>Sets the browser's texts and its grid menu's again, in the current language.</summary>
        public void SetControlText()
        {
            Ac.Mui.Localization.SetControlsText(this);
            SetMenuItemsMultiLanguage();
        }

        /// <summary>
        /// Each menu item gets its text from the localisation lookup, under a key equal to its
        /// designer name.
        /// </summary>
        private void SetMenuItemsMultiLanguage()
        {
            menuItemDeleteRows.Text = Ac.Mui.Localization.GetString("menuItemDeleteRows");
            menuItemChangeValue.Text = Ac.Mui.Localization.GetString("menuItemChangeValue");
            menuItemSelectColumn.Text = Ac.Mui.Localization.GetString("menuItemSelectColumn");
            menuItemSort.Text = Ac.Mui.Localization.GetString("menuItemSort");
            menuItemFilterBySelectedData.Text = Ac.Mui.Localization.GetString("menuItemFilterBySelectedData");
            menuItemDistinctValues.Text = Ac.Mui.Localization.GetString("menuItemDistinctValues");
            menuItemRemoveFilter.Text = Ac.Mui.Localization.GetString("menuItemRemoveFilter");
            menuItemCopyToClipboard.Text = Ac.Mui.Localization.GetString("menuItemCopyToClipboard");
            menuItemCopyDataRow.Text = Ac.Mui.Localization.GetString("menuItemCopyDataRow");
            menuItemInsertNewDataRow.Text = Ac.Mui.Localization.GetString("menuItemInsertNewDataRow");
            menuItemSearch.Text = Ac.Mui.Localization.GetString("menuItemSearch");
        }

        /// <summary>
        /// Core initialiser that the other overloads end in. It keeps the table and the controller,
        /// fetches the grouping filter, and takes the selected variant's fields as tree levels. It
        /// then builds the tree with the root selected, which fills the grid, and enables the
        /// controls the constructor disabled.
        /// </summary>
        public void Init(UIApplication uiApp, DataTable dataTable, BidBrowserControler controler)  // данные для обработки объекта
        {
            _dataTable = dataTable;
            _uiApp = uiApp;
            _controler = controler;
            // Requires an active document in the given application; the document is captured once,
            // here.
            _document = uiApp.ActiveUIDocument.Document;
            _uidoc = new UIDocument(_document);

            _controler.GetFilter(out _filter, out _filterSelected);     // дерево групперировки объектов
            _groupFields = _filter.DeserializeSelected().Fields;        // выбранный вариант дерева групперировки объектов
            // Selecting the new root raises AfterSelect, so the grid shows every row of the table
            // as soon as Init returns.
            UpdateTree(null);
            buttonConfigureGrouping.Enabled = true;
            buttonExportToExcel.Enabled = true;
            buttonDrawTable.Enabled = true;
            cmGrid.Enabled = true;
        }

        /// <summary>
        /// Visible columns and the sort flag are stored before the core Init, because it builds the
        /// tree and the first grid table immediately.
        /// </summary>
        public void Init(UIApplication uiApp, DataTable dataTable, List<string> visibleColumns, BidBrowserControler controler, bool sortTreeView = false)
        {
            _visibleColumns = visibleColumns;
            SortTreeView = sortTreeView;
            Init(uiApp, dataTable, controler);
        }

        /// <summary>
        /// Also keeps the element list and documents used by FillMoreElementInfoIfNeeded;
        /// SortTreeView keeps whatever value it already had.
        /// </summary>
        public void Init(UIApplication uiApp, DataTable dataTable, List<string> visibleColumns, BidBrowserControler controler, List<ElementInfoCS> elements, List<Document> allDocuments)
        {
            _allDocuments = allDocuments;
            _elements = elements;
            _visibleColumns = visibleColumns;
            Init(uiApp, dataTable, controler);
        }

        /// <summary>
        /// Hands the grid as currently bound, not the source table, to the export helper.
        /// </summary>
        private void buttonExport2Excel_Click(object sender, EventArgs e)
        {
            LanmeNo.Revit.Extentions.Export.Excel.ExportToExcel(this.dataGridView);
        }

        private void buttonDrawTable_Click(object sender, EventArgs e)
        {
            // Ensures the grid carries no new-row placeholder when it is handed, with the button
            // text, to the table drawing form.
            dataGridView.AllowUserToAddRows = false;
            new TableDataFormatForm(dataGridView, _uiApp, buttonDrawTable.Text, null).ShowDialog();
        }

        private void miCopyToClipboard_Click(object sender, EventArgs e)
        {
            // The clipboard is cleared first, so with no selected cells it ends up empty.
            Clipboard.Clear();
            if (dataGridView.SelectedCells.Count > 0)
            {
                Clipboard.SetDataObject(dataGridView.GetClipboardContent());
            }
        }

        private void miSelectColumn_Click(object sender, EventArgs e)
        {
            if (BeforeSelectColumns != null)
            {
                BeforeSelectColumns.Invoke(sender, e);
            }
            // Picks the first visible column that owns a selected cell; hidden columns are
            // ignored.
            DataGridViewColumn column = dataGridView.SelectedCells.Cast<DataGridViewCell>().Where(cell => cell.OwningColumn.Visible).Select(cell => cell.OwningColumn).Distinct().FirstOrDefault();
            if (column != null)
            {
                foreach (DataGridViewRow row in dataGridView.Rows)
                {
                    // Adds that column's cell in every row to the current selection; cells already
                    // selected elsewhere stay selected.
                    row.Cells[column.Index].Selected = true;
                }
            }
            if (AfterSelectColumns != null)
            {
                AfterSelectColumns.Invoke(sender, e);
            }
        }

        /// <summary>
        /// Hides Control.Refresh when called through a BidBrowser reference. It replays the
        /// selection handler for the current node, rebuilding the grid from _treeRows without
        /// rebuilding the tree; a command node is forwarded to the host form instead.
        /// </summary>
        public void Refresh()
        {
            TreeViewEventArgs e = new TreeViewEventArgs(treeView.SelectedNode);
            treeView_AfterSelect(treeView, e);
        }

        private void miRemoveFilter_Click(object sender, EventArgs e)
        {
            TreeViewEventArgs ee = new TreeViewEventArgs(treeView.SelectedNode);
            // The flag makes the replayed selection empty RowFilterGrid, provided SetData is not
            // in progress; RowFilter is recomputed for the current node as usual.
            _resetRowFilterGrid = true;
            treeView_AfterSelect(sender, ee);
        }

        /// <summary>
        ///A treeview and a grid data source are initially filled only with base parameters. After the tree node is changed a new appeared '
        ///group fields are added to a previous data source (filled only with base fields values) we fill the abovementioned additional fields'
        ///with appropriate values.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void FillMoreElementInfoIfNeeded(object sender, EventArgs e)
        {
            // Fetches a fresh filter pair from the controller and compares its groups with those
            // of the _filterSelected held since Init or the last grouping dialog. That stored pair
            // is not replaced here, so the comparison baseline stays the same across calls.
            ElementFilterSelected filterSelected;
            ElementFilter filter;
            _controler.GetFilter(out filter, out filterSelected);
            // Example: stored groups Common and fresh groups Common and Cost give groupsToFill
            // equal to the Cost flag alone.
            ElementFieldGroups groupsToFill = GetNewlyAddedGroups(filterSelected.Groups);

            // Zero means no group was added, and the table and tree stay as they are.
            if (groupsToFill != 0)
            {
                var etdt = new ElementsToDataTable(false);
                var _commonParams = new Dictionary<string, ParameterInfo>();
                var _additionalFields = new HashSet<string>();
                var _originalCustomFieldIdsAndTheirTemporaryIdsInDataTableFiltered = new Dictionary<string, ParameterInfo>(_commonParams);
                var _newlySelectedParameters = new List<ParameterInfo>();

                // The refill receives the current table and only the newly added group flags, and
                // its result replaces _dataTable. The local dictionaries start empty and are
                // passed by reference for it to fill.
                _dataTable = etdt.RefillDataTable(
                    _elements, _additionalFields, ref _commonParams,
                    ref _originalCustomFieldIdsAndTheirTemporaryIdsInDataTableFiltered, _allDocuments, true, _dataTable, groupsToFill, _allDocuments);

                // Rebuilds the tree from the refilled table; with no node given, the root is
                // selected and the grid shows all rows.
                UpdateTree();
            }
        }

        /// <summary>
        /// Turns group names that are missing from the stored selection into combined
        /// ElementFieldGroups flags. Only the five names tested below count; others are ignored,
        /// and a repeated name sets the same flag again. An empty list gives zero. Example: if Host
        /// and Cost are both new, the result is Host | Cost.
        /// </summary>
        public ElementFieldGroups GetNewlyAddedGroups(List<string> groupList)
        {
            ElementFieldGroups groupsResult = 0;

            foreach (var gl in groupList)
            {
                if (!_filterSelected.Groups.Contains(gl))
                {
                    if (gl == "Architectural") groupsResult |= ElementFieldGroups.Architectural;
                    if (gl == "Common") groupsResult |= ElementFieldGroups.Common;
                    if (gl == "Host") groupsResult |= ElementFieldGroups.Host;
                    if (gl == "Mechanical") groupsResult |= ElementFieldGroups.Mechanical;
                    if (gl == "Cost") groupsResult |= ElementFieldGroups.Cost;
                }
            }

            return groupsResult;
        }

        /// <summary>
        /// Grouping flow: BeforeConfigure, a fresh filter pair from the controller, and a dialog
        /// captioned with the pressing button's text. On OK it snapshots the UI state, takes the
        /// new group fields, rebuilds the tree, raises AfterConfigure and restores the state.
        /// Overrides and callers must pass a Button as sender.
        /// </summary>
        protected virtual void buttonConfigureGrouping_Click(object sender, EventArgs e)
        {
            if (BeforeConfigure != null)
            {
                BeforeConfigure.Invoke(sender, e);
            }
            // Reset first, so a cancelled dialog leaves it false.
            ConfigureGroupingOK = false;
            _controler.GetFilter(out _filter, out _filterSelected);
            FormConfgirueFilter fcf = new FormConfgirueFilter(_filter, _filterSelected, ((System.Windows.Forms.Button)sender).Text);

            fcf.ShowDialog();
            if (fcf.DialogResult == DialogResult.OK)
            {
                // Must run before UpdateTree, which clears the nodes and rebinds the grid and so
                // loses the current cell and the selection path.
                CollectUiData();
                {
                    // The tree levels are read from the filter after the dialog has closed.
                    _groupFields = _filter.DeserializeSelected().Fields;
                    UpdateTree();
                    ConfigureGroupingOK = true;
                }
                if (AfterConfigure != null)
                {
                    AfterConfigure.Invoke(sender, e);
                }
                // Runs after AfterConfigure, so handlers see the rebuilt tree before the old path,
                // filter, sort and current cell are put back.
                SetUiData();
            }
        }

        /// <summary>
        /// Snapshots Sort, RowFilter and the first selected cell for SetUiData to restore after a
        /// rebuild. With no selected cell, the index access throws and both indices become -1.
        /// </summary>
        public void CollectUiData()
        {
            _sortTmp = StringUtils.Clone(Sort);
            _rowFilterTmp = KeyValue.Clone(RowFilter);
            try
            {
                ColumnIndex = dataGridView.SelectedCells[0].ColumnIndex;
                RowIndex = dataGridView.SelectedCells[0].RowIndex;
            }
            catch (Exception)
            {
                ColumnIndex = -1;
                RowIndex = -1;
            }
        }

        /// <summary>
        /// Restores in order: tree path via SetData, grid cell filter, sort, then current cell.
        /// Each step rebinds the grid from what the previous one showed, so the filter narrows the
        /// reselected node, the sort orders the filtered rows, and the cell indices refer to the
        /// final grid. Failures are swallowed step by step.
        /// </summary>
        public void SetUiData()
        {
            try
            {
                if (_rowFilterTmp.Count > 0)
                {
                    RowFilter = KeyValue.Clone(_rowFilterTmp);
                    // SetData returns at once while this flag is true, so it is cleared first.
                    DataSettingsStarted = false;
                    SetData();
                    // The path is reselected, so later selections update RowFilter again.
                    DataSettingsStarted = false;
                }
                try
                {
                    // RowFilterGrid itself is not snapshotted; it still holds the last grid filter
                    // unless a normal selection has dropped it.
                    if (RowFilterGrid.Count > 0)
                    {
                        FilterByCells(RowFilterGrid);
                    }
                }
                catch { }
                if (_sortTmp.Count > 0)
                {
                    Sort = StringUtils.Clone(_sortTmp);
                    SortDataGridView(Sort);
                }
                // The temporaries are emptied, so a later SetUiData without a new CollectUiData
                // restores nothing.
                _sortTmp = new List<string>();
                _rowFilterTmp = new List<KeyValue>();
                if (ColumnIndex >= 0 && RowIndex >= 0)
                {
                    try
                    {
                        dataGridView.CurrentCell = dataGridView.Rows[RowIndex].Cells[ColumnIndex];
                    }
                    catch { }
                }
                ColumnIndex = -1;
                RowIndex = -1;
            }
            catch (Exception) { }
        }

        #region "Service Functions"

        /// <summary>
        /// Rebuilds the tree from the current default view of _dataTable. For each row it walks the
        /// group fields, finding or creating a child node per field value, and appends the row to
        /// _treeRows under the last node reached. Example with groups Level and Category: row (L1,
        /// Walls) ends under root, L1, Walls, and a later row (L1, Doors) reuses L1 and adds Doors
        /// beside Walls. Finally it selects the root, or a first-level node matching selectedNode,
        /// which fills the grid.
        /// </summary>
        public void UpdateTree(TreeNode selectedNode = null)
        {
            _treeRows.Clear();          // Очищаем соответствие узлов и строк
            treeView.Nodes.Clear();     // Очищаем Treeview AT
            treeView.BeginUpdate();     // Блокировка window от перерисовок

            TreeNode documentNode = null;
            // The root node shows the project name when there is one, otherwise a localised
            // caption.
            if (_uidoc != null && _uidoc.Document != null && _uidoc.Document.ProjectInformation != null && !string.IsNullOrEmpty(_uidoc.Document.ProjectInformation.Name))
            {
                documentNode = treeView.Nodes.Add(_uidoc.Document.ProjectInformation.Name);
            }
            else
            {
                documentNode = treeView.Nodes.Add(Ac.Mui.Localization.GetString("globalCaptionDocument"));
            }

            // Sorting the view during the build orders the rows, and so the creation order of
            // sibling nodes, by the group fields; a failed sort string is ignored.
            if (SortTreeView)
            {
                try
                {
                    string s = Revit.Extentions.Utilities.DataSetUtilities.GetSortString4DataView(_groupFields); 
                    _dataTable.DefaultView.Sort = s;
                }
                catch { }
            }

            // Iterates the default view, so its current sort and any row filter on it decide which
            // rows are placed and in what order.
            foreach (DataRowView rowView in _dataTable.DefaultView)
            {
                DataRow row = rowView.Row;
                TreeNode parentNode = documentNode;
                foreach (string fieldName in _groupFields) //цикл заполнения TreeView AT главными Группами созданыых Объектов (левый екран)
                {
                    // A group field missing from the table is skipped, so its rows attach one
                    // level higher.
                    if (!_dataTable.Columns.Contains(fieldName)) continue;
                    object fieldValue = row[fieldName];
                    TreeNode findNode = null;
                    // Linear search among siblings by the stored raw value, not by caption.
                    foreach (TreeNode node in parentNode.Nodes)
                    {
                        BidBrowserTreeViewTag btn = node.Tag as BidBrowserTreeViewTag;
                        // Uses object Equals on the raw values. All DBNull values share one node,
                        // while an empty string gets a separate node with the same empty-value
                        // caption, because DBNull.ToString() is also empty.
                        if (fieldValue.Equals(btn.FieldValue))
                        {
                            findNode = node;
                            break;
                        }
                    }
                    //если значение группы пустое, то используем подпись по умолчанию
                    if (findNode == null)
                    {
                        if (fieldValue == null || string.IsNullOrEmpty(fieldValue.ToString()))
                        {
                            findNode = parentNode.Nodes.Add(TranslationUtilities.GetMessageText("globalCaptionEmptyPlus"));
                        }
                        else
                        {
                            findNode = parentNode.Nodes.Add(fieldValue.ToString());
                        }
                        // The tag keeps the field name and raw value; the sibling matching above
                        // and the tag-collecting SetRowFilter overload read it.
                        findNode.Tag = new BidBrowserTreeViewTag(fieldName, fieldValue, null);
                    }
                    parentNode = findNode;
                }

                // Rows are recorded only at the node where their path ends; ancestors show them
                // through the recursion in ViewGridRows.
                if (!_treeRows.ContainsKey(parentNode))
                {
                    _treeRows.Add(parentNode, new List<DataRow>());
                }
                _treeRows[parentNode].Add(row);
            }
            // Drawing resumes before the root is expanded and a node selected; the selection
            // raises AfterSelect, which fills the grid.
            treeView.EndUpdate();
            documentNode.Expand();
            if (selectedNode == null)
            {
                treeView.SelectedNode = documentNode;
            }
            else
            {
                // selectedNode belongs to the discarded tree, so it is found again by the captions
                // on its path below the root; the deepest node reached is selected.
                List<string> path = new List<string>();
                for (TreeNode node = selectedNode; node.Parent != null; node = node.Parent)
                {
                    path.Insert(0, node.Text);
                }
                TreeNode found = documentNode;
                foreach (string text in path)
                {
                    TreeNode next = found.Nodes.Cast<TreeNode>().FirstOrDefault(n => n.Text == text);
                    if (next == null)
                    {
                        break;
                    }
                    found = next;
                }
                treeView.SelectedNode = found;
            }
            // The temporary sort is removed, so the default view is unsorted again for the grid
            // code.
            if (SortTreeView)
            {
                _dataTable.DefaultView.Sort = "";
            }
        }
        #endregion

        #region "Menu Items Handlers"

        /// <summary>
        /// Distinct columns that own a selected cell, hidden ones included; cmGrid_Opening enables
        /// single-column commands only when exactly one is returned.
        /// </summary>
        private List<DataGridViewColumn> GetSelectedColumns()
        {
            return dataGridView.SelectedCells.Cast<DataGridViewCell>().Select(c => c.OwningColumn).Distinct().ToList();
        }

        /// <summary>
        /// Captures the selected cells, stores their column and value pairs in RowFilterGrid so
        /// SetUiData can reapply the filter after a rebuild, and filters the grid by the cells.
        /// </summary>
        private void miFilterBySelectedData_Click(object sender, EventArgs e)
        {
            selected = new List<DataGridViewCell>();
            foreach (DataGridViewCell cell in dataGridView.SelectedCells)
            {
                selected.Add(cell);
            }
            RowFilterGrid = GetDictionary(selected);
            FilterByCells(RowFilterGrid);
        }

        /// <summary>
        /// One pair per cell, with the column name as key and the value as text; duplicate pairs
        /// are kept, and DBNull becomes an empty string.
        /// </summary>
        private List<KeyValue> GetDictionary(List<DataGridViewCell> cells)
        {
            List<KeyValue> result = new List<KeyValue>();
            foreach (DataGridViewCell cell in cells)
            {
                result.Add(new KeyValue(cell.OwningColumn.Name, cell.Value.ToString()));
            }
            return result;
        }

        /// <summary>
        /// Keeps the grid rows that match the chosen cells and rebinds the survivors as a new
        /// table. Within a column any chosen value matches; across columns all must match. Example:
        /// cells Level=L1, Level=L2 and Type=A keep a row only if its Level is L1 or L2 and its
        /// Type is A.
        /// </summary>
        private void FilterByCells(List<DataGridViewCell> cells)
        {
            var t = GetTmpTable();

            // One flag per distinct column, reset for each row; a column's flag turns true as soon
            // as any chosen cell in it matches.
            var selectedColumnIndexes = new Dictionary<int, bool>(cells.Count);

            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                selectedColumnIndexes.Clear();
                foreach (DataGridViewCell cell in cells)
                {
                    if (!selectedColumnIndexes.ContainsKey(cell.ColumnIndex))
                    {
                        selectedColumnIndexes.Add(cell.ColumnIndex, false);
                    }
                    // Compares the typed cell values with Equals, whereas the KeyValue overload
                    // compares their text.
                    if (row.Cells[cell.ColumnIndex].Value.Equals(cell.Value))
                    {
                        selectedColumnIndexes[cell.ColumnIndex] = true;
                    }
                }
                bool rowMatches = true;
                foreach (bool b in selectedColumnIndexes.Values)
                {
                    if (!b)
                    {
                        rowMatches = false;
                        break;
                    }
                }

                // The displayed row's map entry is re-keyed to its copy, so the link to the source
                // row survives the rebind. A row without an entry links to itself, and rows that
                // are filtered out lose their entry.
                DataRow oldRow = ((DataRowView)row.DataBoundItem).Row;
                DataRow newRow = null;
                if (_newOldRows.ContainsKey(oldRow))
                {
                    newRow = _newOldRows[oldRow];
                    _newOldRows.Remove(oldRow);
                }
                else
                {
                    newRow = oldRow;
                }

                if (rowMatches) //добавляем строки, которые удовлетворяют условиям
                {
                    DataRow dr = t.NewRow();
                    foreach (DataColumn column in t.Columns)
                    {
                        // Values are copied from the displayed row, so edits already made in the
                        // grid carry over.
                        dr[column.ColumnName] = oldRow[column.ColumnName];
                    }
                    t.Rows.Add(dr);
                    _newOldRows.Add(dr, newRow);
                }
            }
            ShowTmpTable(t);
        }

        /// <summary>
        /// Text-based variant used to reapply a saved RowFilterGrid, whose original cell objects
        /// belong to a grid binding that no longer exists. The matching rules and map handling are
        /// those of the cell overload, with each cell's ToString compared to the stored value.
        /// </summary>
        public void FilterByCells(List<KeyValue> filterData)
        {
            var t = GetTmpTable();

            var selectedColumnIndexes = new Dictionary<int, bool> (filterData.Count);

            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                selectedColumnIndexes.Clear();
                foreach (KeyValue kv in filterData)
                {
                    // Columns are found by name, because indices may differ in the rebuilt grid.
                    var column = dataGridView.Columns[kv.Key];
                    if (!selectedColumnIndexes.ContainsKey(column.Index))
                    {
                        selectedColumnIndexes.Add(column.Index, false);
                    }
                    if (row.Cells[column.Index].Value.ToString() == kv.Value)
                    {
                        selectedColumnIndexes[column.Index] = true;
                    }
                }
                bool rowMatches = true;
                foreach (bool b in selectedColumnIndexes.Values)
                {
                    if (!b)
                    {
                        rowMatches = false;
                        break;
                    }
                }

                DataRow oldRow = ((DataRowView)row.DataBoundItem).Row;
                DataRow newRow = null;
                if (_newOldRows.ContainsKey(oldRow))
                {
                    newRow = _newOldRows[oldRow];
                    _newOldRows.Remove(oldRow);
                }
                else
                {
                    newRow = oldRow;
                }

                if (rowMatches)
                {
                    DataRow dr = t.NewRow();
                    foreach (DataColumn column in t.Columns)
                    {
                        dr[column.ColumnName] = oldRow[column.ColumnName];
                    }
                    t.Rows.Add(dr);
                    _newOldRows.Add(dr, newRow);
                }
            }
            ShowTmpTable(t);
        }

        /// <summary>
        /// FilterRows keeps the displayed rows for which the predicate returns true, passing each
        /// DataRow as object; a null predicate removes every row. Unlike FilterByCells, it reads
        /// the map with the indexer, so every displayed row must have an entry.
        /// </summary>
        public delegate bool ShowRow<T>(T x);
        public void FilterRows(ShowRow<object> showRow)
        {
            var t = GetTmpTable();
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                DataRow oldRow = ((DataRowView)row.DataBoundItem).Row;
                DataRow newRow = _newOldRows[oldRow];
                _newOldRows.Remove(oldRow);
                if (showRow != null && showRow(oldRow))
                {
                    DataRow dr = t.NewRow();
                    foreach (DataColumn column in t.Columns)
                    {
                        dr[column.ColumnName] = oldRow[column.ColumnName];
                    }
                    t.Rows.Add(dr);
                    _newOldRows.Add(dr, newRow);
                }
            }
            ShowTmpTable(t);
        }


        /// <summary>
        /// Отобразить выходное datatable в gridview
        /// </summary>
        /// <param name="t"></param>
        private void ShowTmpTable(DataTable t)
        {
            // When a caller has switched RefreshDataNeeded off, this call binds nothing and only
            // switches it back on. The table the caller built, and any map entries made for it,
            // are left unused.
            if (!RefreshDataNeeded)
            {
                RefreshDataNeeded = true;
                return;
            }

            dataGridView.DataSource = null;
            GC.Collect();

            dataGridView.DataSource = t;

            // Group columns get a fixed background colour. They exist in t because GetTmpTable
            // applies the same check against _dataTable.
            foreach (string fieldName in _groupFields)
            {
                if (!_dataTable.Columns.Contains(fieldName)) continue;
                dataGridView.Columns[fieldName].DefaultCellStyle.BackColor = System.Drawing.Color.FromArgb(255, 255, 255, 128);
            }

            // The width handler is detached while saved widths are applied, so restoring them does
            // not rewrite _columnsWidths. User widths thereby survive rebinding, which recreates
            // the columns.
            dataGridView.ColumnWidthChanged -= dataGridView_ColumnWidthChanged;
            foreach (string fieldName in _columnsWidths.Keys)
            {
                if (dataGridView.Columns.Contains(fieldName))
                {
                    dataGridView.Columns[fieldName].Width = _columnsWidths[fieldName];
                }
            }
            dataGridView.ColumnWidthChanged += dataGridView_ColumnWidthChanged;
            if (DataSourceChanged != null)
            {
                DataSourceChanged(dataGridView, new System.EventArgs());
            }
        }

        /// <summary>
        /// Формирует таблицу: сначала колонки групп, затем видимые колонки исходного дататейбл
        /// </summary>
        /// <returns></returns>
        private DataTable GetTmpTable()
        {
            // Example: groups Level with visible columns Name, Level, Area give Level (read-only),
            // Name, Area. Only names and data types are copied, not expressions or constraints.
            DataTable t = new DataTable();
            foreach (string fieldName in _groupFields)
            {
                if (!_dataTable.Columns.Contains(fieldName))
                {
                    continue;
                }
                if (fieldName == "globalCaptionParameterGroup")  // Колонка группы параметров остаётся редактируемой
                {
                    t.Columns.Add(fieldName, _dataTable.Columns[fieldName].DataType).ReadOnly = false;
                    continue;
                }
                t.Columns.Add(fieldName, _dataTable.Columns[fieldName].DataType).ReadOnly = true;
            }

            // With a visible-column list, its order wins and names missing from the source are
            // skipped; without one, every non-group column is taken in source order.
            if (_visibleColumns != null)
            {
                foreach (string columnName in _visibleColumns)
                {
                    if (_dataTable.Columns.Contains(columnName) && !_groupFields.Contains(columnName))
                    {
                        t.Columns.Add(columnName, _dataTable.Columns[columnName].DataType);
                    }
                }
            }
            else
            {
                foreach (DataColumn column in _dataTable.Columns)
                {
                    if (!_groupFields.Contains(column.ColumnName))
                    {
                        t.Columns.Add(column.ColumnName, column.DataType);
                    }
                }
            }

            return t;
        }
        #endregion

        /// <summary>
        /// Обработка выбора node
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            #region Using TreeViewNodeCommands - executing commands in treenodes
            // Nodes tagged with TreeViewNodeCommands go to the hosting form if it implements
            // ITreeViewNodeCommandsProceeder, with the grid passed by reference. The normal fill
            // and both events are skipped.
            if (e.Node.Tag is TreeViewNodeCommands)
            {
                ITreeViewNodeCommandsProceeder proc = this.FindForm() as ITreeViewNodeCommandsProceeder;
            
                if (proc != null)
                {
                    proc.AfterSelect(ref dataGridView, e.Node);
                }

                return;
            }
            #endregion

            // The whole grid is replaced, so the links of the previous binding are dropped.
            _newOldRows.Clear();
            DataTable t = GetTmpTable();
            // While SetData is reselecting a saved path, the intermediate selections must not
            // overwrite RowFilter.
            if (!DataSettingsStarted)
            {
                SetRowFilter(e.Node);
                if (_resetRowFilterGrid)
                {
                    RowFilterGrid = new List<KeyValue>();
                    _resetRowFilterGrid = false;
                }
            }
            // Fills t with the node's rows and all rows beneath it, then binds it.
            ViewGridRows(t, e.Node);
            ShowTmpTable(t);
            if (TreeAfterSelect != null)
            { 
                TreeAfterSelect(sender, e); 
            }
            if (AfterInsert != null)
            {
                AfterInsert(sender, e);
            }
        }

        /// <summary>
        /// Заполнить таблично-плоское представление данными
        /// </summary>
        /// <param name="t"></param>
        /// <param name="node"></param>
        private void ViewGridRows(DataTable t, TreeNode node)
        {
            // Depth-first: children's rows come before the node's own rows, in child order.
            // Example: selecting the root with children L1 and L2 lists every row under L1, then
            // every row under L2.
            foreach (TreeNode childNode in node.Nodes)
            {
                ViewGridRows(t, childNode);
            }

            if (_treeRows.ContainsKey(node))
            {
                foreach (DataRow row in _treeRows[node])
                {
                    // _treeRows keeps references to source rows until the next UpdateTree, so rows
                    // deleted or detached since then are skipped.
                    if (row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached)
                    {
                        continue;
                    }
                    DataRow dr = t.NewRow();

                    foreach (DataColumn column in t.Columns)
                    {
                        dr[column.ColumnName] = row[column.ColumnName];
                    }
                    // Links the copy to its source row for edits and deletion.
                    _newOldRows.Add(dr, row);

                    t.Rows.Add(dr);
                }
            }
        }

        #region "Distinct Filter"
        /// <summary>
        /// Lists the distinct values of each selected visible column in a dialog and, on OK,
        /// filters the grid by the chosen values.
        /// </summary>
        private void miDistinctValues_Click(object sender, EventArgs e)
        {
            IEnumerable<DataGridViewColumn> columns = dataGridView.SelectedCells.Cast<DataGridViewCell>().Where(cell => cell.OwningColumn.Visible).Select(cell => cell.OwningColumn).Distinct();
            DataTable dt = new DataTable();             // добавление столбцов с заголовками в таблицу
            Dictionary<string, string> dictonary = new Dictionary<string, string>();
            foreach (DataGridViewColumn column in dataGridView.Columns)
            {
                if (columns.Contains(column))
                {
                    // Columns are added in grid order, with the column name as the table column
                    // and the header text kept for the dialog.
                    dt.Columns.Add(column.Name, column.ValueType);
                    dictonary.Add(column.Name, column.HeaderText);
                }
            }

            foreach (DataGridViewColumn column in columns)
            {
                // Values come from visible rows only, skip DBNull, and are sorted before Distinct.
                IEnumerable<object> list = dataGridView.Rows.Cast<DataGridViewRow>().Where(row => row.Visible && row.Cells[column.Index].Value != DBNull.Value).OrderBy(row => row.Cells[column.Index].Value).Select(row => row.Cells[column.Index].Value).Distinct();
                int index = 0;
                // Columns are filled side by side: row i holds the i-th value of each column, and
                // shorter columns leave DBNull below. Example: Level with 3 values and Type with 5
                // give 5 rows, with Level empty in the last two.
                foreach (object obj in list)
                {
                    DataRow dr;
                    if (index < dt.Rows.Count)
                    {
                        dr = dt.Rows[index];
                    }
                    else
                    {
                        dr = dt.NewRow();
                        dt.Rows.Add(dr);
                    }
                    dr[column.Name] = obj;
                    index = index + 1;
                }
            }

            DistinctValuesForm form = new DistinctValuesForm(dt, dictonary);
            form.ShowDialog();
            if (form.DialogResult == DialogResult.OK)
            {
                List<DataGridViewCell> cellSelected = new List<DataGridViewCell>();
                foreach (DataGridViewCell cell in form.SelectedCells)
                {
                    // Each chosen value is mapped to the first grid cell that holds it in the
                    // column of the same name, because FilterByCells reads grid column indices,
                    // which differ from the dialog table's.
                    foreach (DataGridViewRow row in dataGridView.Rows)
                    {
                        if (cell.Value.Equals(row.Cells[cell.OwningColumn.Name].Value))
                        {
                            cellSelected.Add(row.Cells[cell.OwningColumn.Name]);
                            break;
                        }
                    }
                }
                // The chosen values are also stored in RowFilterGrid, so SetUiData can reapply
                // them.
                RowFilterGrid = GetDictionary(cellSelected);
                FilterByCells(cellSelected);
            }
        }
        #endregion

        #region "Search"
        private void menuItemSearch_Click(object sender, EventArgs e)
        {
            InitializeSearchInSelectedColumn(dataGridView);
        }

        /// <summary>
        /// Asks for a search type and text, finds matching visible rows in the first selected
        /// cell's column, then filters the grid to the values found. Any failure is swallowed.
        /// </summary>
        private void InitializeSearchInSelectedColumn(DataGridView currentDataGridView)
        {
            try
            {
                // Each entry uses the same localised text as display and value; Search tells the
                // types apart by comparing with these texts.
                List<DisplayModel<string>> allSearchTypesList = new List<DisplayModel<string>>
                {
                    DisplayModelExtensions.ToDisplayModel(Ac.Mui.Localization.GetString("comboBoxItemSearchEquals"), Ac.Mui.Localization.GetString("comboBoxItemSearchEquals")),
                    DisplayModelExtensions.ToDisplayModel(Ac.Mui.Localization.GetString("comboBoxItemSearchDoesNotEqual"), Ac.Mui.Localization.GetString("comboBoxItemSearchDoesNotEqual")),
                    DisplayModelExtensions.ToDisplayModel(Ac.Mui.Localization.GetString("comboBoxItemSearchContains"), Ac.Mui.Localization.GetString("comboBoxItemSearchContains")),
                    DisplayModelExtensions.ToDisplayModel(Ac.Mui.Localization.GetString("comboBoxItemSearchDoesNotContain"), Ac.Mui.Localization.GetString("comboBoxItemSearchDoesNotContain")),
                    DisplayModelExtensions.ToDisplayModel(Ac.Mui.Localization.GetString("comboBoxItemSearchBeginsWith"), Ac.Mui.Localization.GetString("comboBoxItemSearchBeginsWith")),
                    DisplayModelExtensions.ToDisplayModel(Ac.Mui.Localization.GetString("comboBoxItemSearchDoesNotBeginWith"), Ac.Mui.Localization.GetString("comboBoxItemSearchDoesNotBeginWith")),
                    DisplayModelExtensions.ToDisplayModel(Ac.Mui.Localization.GetString("comboBoxItemSearchEndsWith"), Ac.Mui.Localization.GetString("comboBoxItemSearchEndsWith")),
                    DisplayModelExtensions.ToDisplayModel(Ac.Mui.Localization.GetString("comboBoxItemSearchDoesNotEndWith"), Ac.Mui.Localization.GetString("comboBoxItemSearchDoesNotEndWith"))
                };

                // Begins-with is the preselected type.
                DisplayModel<string> displayModelSearchTypeSelectedItem = allSearchTypesList.Find(x => x.Value == Ac.Mui.Localization.GetString("comboBoxItemSearchBeginsWith"));

                var combosViewModel = GetValueBySelection<string>.Create(allSearchTypesList, displayModelSearchTypeSelectedItem);
                combosViewModel.ComboboxLabel = Ac.Mui.Localization.GetString("labelSearchType") + ":";
                var win = (System.Windows.Window)GetValueComboboxWithText.Create(combosViewModel);
                win.Title = Ac.Mui.Localization.GetString("menuItemSearch");

                if (win.ShowDialog().GetValueOrDefault())
                {
                    string selectedSearchType = combosViewModel.SelectedItem.Value;
                    string searchValue = combosViewModel.TextValue;

                    List<DataGridViewRow> rows = Search(selectedSearchType, searchValue, currentDataGridView);
                    if (rows != null && rows.Count > 0) //Filter by search result.
                    {
                        // Each found row becomes the first grid cell with an equal value in the
                        // searched column, so rows sharing a value yield the same cell.
                        // FilterByCells then keeps all rows holding any of the found values.
                        // Example: begins with W on values Wall-1, Wall-2 and Door keeps the
                        // Wall-1 and Wall-2 rows.
                        List<DataGridViewCell> cellSelected = new List<DataGridViewCell>();
                        foreach (DataGridViewRow row in rows)
                        {
                            foreach (DataGridViewRow row2 in currentDataGridView.Rows)
                            {
                                if (row2.Cells[currentDataGridView.SelectedCells[0].OwningColumn.Name].Value.Equals(
                                    row.Cells[currentDataGridView.SelectedCells[0].OwningColumn.Name].Value))
                                {
                                    cellSelected.Add(row2.Cells[currentDataGridView.SelectedCells[0].OwningColumn.Name]);
                                    break;
                                }
                            }
                        }
                        RowFilterGrid = GetDictionary(cellSelected);
                        FilterByCells(cellSelected);
                    }
                    else
                    {
                        // Shown both for no matches and for a failed or unknown search, since
                        // Search then returns null.
                        MessageBoxUtilities.ShowMessage("messageSearchYieldedNoResults", System.Windows.Forms.MessageBoxIcon.Information);

                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Applies the chosen comparison to the text of the first selected cell's column, in
        /// visible rows only. DBNull and null cells never match, even for the negated types, and
        /// all comparisons are case-sensitive. An unknown type or any exception gives null.
        /// </summary>
        private List<DataGridViewRow> Search(string searchType, string searchValue, DataGridView searchDatagridView)
        {
            try
            {
                if (searchType.Equals(Ac.Mui.Localization.GetString("comboBoxItemSearchEquals")))
                {
                    return searchDatagridView.Rows.Cast<DataGridViewRow>().Where(row =>
                        row.Visible //Search through visible rows only
                        && row.Cells[searchDatagridView.SelectedCells[0].ColumnIndex].Value != DBNull.Value
                        && row.Cells[searchDatagridView.SelectedCells[0].ColumnIndex].Value != null
                        && row.Cells[searchDatagridView.SelectedCells[0].ColumnIndex].Value.ToString().Equals(searchValue)).ToList(); //Find rows with selected value in selected column.
                }
                else if (searchType.Equals(Ac.Mui.Localization.GetString("comboBoxItemSearchDoesNotEqual")))
                {
                    return searchDatagridView.Rows.Cast<DataGridViewRow>().Where(row =>
                        row.Visible //Search through visible rows only
                        && row.Cells[searchDatagridView.SelectedCells[0].ColumnIndex].Value != DBNull.Value
                        && row.Cells[searchDatagridView.SelectedCells[0].ColumnIndex].Value != null
                        && !row.Cells[searchDatagridView.SelectedCells[0].ColumnIndex].Value.ToString().Equals(searchValue)).ToList(); //Find all rows excluding rows with selected value in selected column.
                }
                else if (searchType.Equals(Ac.Mui.Localization.GetString("comboBoxItemSearchContains")))
                {
                    return searchDatagridView.Rows.Cast<DataGridViewRow>().Where(row =>
                        row.Visible
                        && row.Cells[searchDatagridView.SelectedCells[0].ColumnIndex].Value != DBNull.Value
                        && row.Cells[searchDatagridView.SelectedCells[0].ColumnIndex].Value != null
                        && row.Cells[searchDatagridView.SelectedCells[0].ColumnIndex].Value.ToString().Contains(searchValue)).ToList(); //Find rows contains selected value in selected column.
                }
                else if (searchType.Equals(Ac.Mui.Localization.GetString("comboBoxItemSearchDoesNotContain")))
                {
                    return searchDatagridView.Rows.Cast<DataGridViewRow>().Where(row =>
                        row.Visible
                        && row.Cells[searchDatagridView.SelectedCells[0].ColumnIndex].Value != DBNull.Value
                        && row.Cells[searchDatagridView.SelectedCells[0].ColumnIndex].Value != null
                        && !row.Cells[searchDatagridView.SelectedCells[0].ColumnIndex].Value.ToString().Contains(searchValue)).ToList(); //Find all rows excluding rows contains selected value in selected column.
                }
                else if (searchType.Equals(Ac.Mui.Localization.GetString("comboBoxItemSearchBeginsWith")))
                {
                    return searchDatagridView.Rows.Cast<DataGridViewRow>().Where(row =>
                        row.Visible
                        && row.Cells[searchDatagridView.SelectedCells[0].ColumnIndex].Value != DBNull.Value
                        && row.Cells[searchDatagridView.SelectedCells[0].ColumnIndex].Value != null
                        && row.Cells[searchDatagridView.SelectedCells[0].ColumnIndex].Value.ToString().StartsWith(searchValue)).ToList(); //Find rows starts with selected value in selected column.
                }
                else if (searchType.Equals(Ac.Mui.Localization.GetString("comboBoxItemSearchDoesNotBeginWith")))
                {
                    return searchDatagridView.Rows.Cast<DataGridViewRow>().Where(row =>
                        row.Visible
                        && row.Cells[searchDatagridView.SelectedCells[0].ColumnIndex].Value != DBNull.Value
                        && row.Cells[searchDatagridView.SelectedCells[0].ColumnIndex].Value != null
                        && !row.Cells[searchDatagridView.SelectedCells[0].ColumnIndex].Value.ToString().StartsWith(searchValue)).ToList(); //Find all rows excluding rows starts with selected value in selected column.
                }
                else if (searchType.Equals(Ac.Mui.Localization.GetString("comboBoxItemSearchEndsWith")))
                {
                    return searchDatagridView.Rows.Cast<DataGridViewRow>().Where(row =>
                        row.Visible
                        && row.Cells[searchDatagridView.SelectedCells[0].ColumnIndex].Value != DBNull.Value
                        && row.Cells[searchDatagridView.SelectedCells[0].ColumnIndex].Value != null
                        && row.Cells[searchDatagridView.SelectedCells[0].ColumnIndex].Value.ToString().EndsWith(searchValue)).ToList(); //Find rows ends with selected value in selected column.
                }
                else if (searchType.Equals(Ac.Mui.Localization.GetString("comboBoxItemSearchDoesNotEndWith")))
                {
                    return searchDatagridView.Rows.Cast<DataGridViewRow>().Where(row =>
                        row.Visible
                        && row.Cells[searchDatagridView.SelectedCells[0].ColumnIndex].Value != DBNull.Value
                        && row.Cells[searchDatagridView.SelectedCells[0].ColumnIndex].Value != null
                        && !row.Cells[searchDatagridView.SelectedCells[0].ColumnIndex].Value.ToString().EndsWith(searchValue)).ToList(); //Find all rows excluding rows ends with selected value in selected column.
                }
            }
            catch
            {
                return null;
            }

            return null;
        }
        #endregion

        /// <summary>
        /// Attaching any DataError handler stops DataGridView from showing its default error dialog
        /// when input cannot be converted to the column type.
        /// </summary>
        private void dataGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            //(Note: При вводе пустой строки вываливается ошибка. И появляется красный крестик. В формате double. )
        }

        /// <summary>
        /// Whenever a cell value changes, copies the whole displayed row into its mapped source
        /// row, so the source keeps the edits when another node is selected later.
        /// </summary>
        private void dataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Header cells report a row index of -1.
            if (e.RowIndex >= 0)
            {
                DataRow newRow = ((DataRowView)dataGridView.Rows[e.RowIndex].DataBoundItem).Row;
                if (_newOldRows.ContainsKey(newRow))
                {
                    DataRow oldRow = _newOldRows[newRow]; //Сохраняем старое значение, чтобы при обратном переходе от узла к узлу фильтрация правильно отображала строки
                    foreach (DataColumn column in newRow.Table.Columns)
                    {
                        // Per-column failures, such as a column missing from the source or a value
                        // the source column rejects, are swallowed so the remaining columns are
                        // still copied.
                        try
                        {
                            oldRow[column.ColumnName] = newRow[column.ColumnName];
                        }
                        catch { }
                    }
                }
            }
        }

        /// <summary>
        /// Prepares the grid menu on every opening: hides items according to the hide flags,
        /// removes a separator once if requested, and enables commands according to the selection.
        /// </summary>
        private void cmGrid_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (hideCopyRow)
            {
                menuItemCopyDataRow.Visible = false;
            }

            if (hideInserRow)
            {
                menuItemInsertNewDataRow.Visible = false;
            }

            if (hideSearch && menuItemSearch != null)
            {
                menuItemSearch.Visible = false;
            }

            if (hideLastSeparator)
            {
                try
                {
                    // The flag is cleared after removal, so later openings remove nothing more.
                    int index = GuiControlUtils.GetLastMenuSeparatorIndex(cmGrid.Items);
                    cmGrid.Items.RemoveAt(index);
                    hideLastSeparator = false;
                }
                catch { }
            }

            var columns = GetSelectedColumns();
            menuItemChangeValue.Enabled = false;
            menuItemSelectColumn.Enabled = false;
            if (menuItemSearch != null)
            {
                menuItemSearch.Enabled = false;
            }
            // Select Column, Search and Change Value need exactly one selected column; Change
            // Value also needs an editable column.
            if (columns.Count == 1)
            {
                menuItemSelectColumn.Enabled = true;
                if (menuItemSearch != null)
                {
                    menuItemSearch.Enabled = true;
                }
                if (!columns[0].ReadOnly)
                {
                    menuItemChangeValue.Enabled = true;
                }
            }
            // Delete needs whole rows selected, not just cells.
            if (dataGridView.SelectedRows.Count == 0)
            {
                menuItemDeleteRows.Enabled = false;
            }
            else
            {
                menuItemDeleteRows.Enabled = true;
            }
            // A single read-only cell disables Change Value for the whole selection.
            foreach (DataGridViewCell cell in dataGridView.SelectedCells)
            {
                if (cell.ReadOnly)
                {
                    menuItemChangeValue.Enabled = false;
                    break;
                }
            }

            // Search works only on text: any selected cell that is not a string text box cell
            // disables it.
            foreach (DataGridViewCell cell in dataGridView.SelectedCells)
            {
                if ((cell.ValueType != typeof(string)) || !(cell is DataGridViewTextBoxCell))
                {

                    menuItemSearch.Enabled = false;
                    break;
                }
            }
        }

        /// <summary>
        ///cm menu item click event handler to invoke value input form.
        ///Resulted value is inserted into all selected cells of the grid of the main form (one parameter for all. No matter how much elements are selected).
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void miChangeValue_Click(object sender, EventArgs e)
        {
            // Writes one value into every editable selected cell. A discipline column gets a
            // discipline picker; any other column gets the generic value form built from the first
            // selected cell.
            if (dataGridView.SelectedCells.Count > 0)
            {
                #region Discipline in Views - option with Revit.ViewDiscipline
                // The discipline case is recognised when the grid has an ZALTEZAElementHid column and
                // the first selected cell's column name equals the Revit label of the view
                // discipline parameter.
                if (dataGridView.Columns.Contains("ZALTEZAElementHid") && dataGridView.SelectedCells[0].OwningColumn.Name == this.GetDisciplineParameterName())
                {
                    var currentDisciplineRevitEnumAsString = Convert.ToString(dataGridView.SelectedCells[0].Value);
                    Autodesk.Revit.DB.ViewDiscipline initialDiscipline = Autodesk.Revit.DB.ViewDiscipline.Architectural;
                    // A cell holding a ViewDiscipline name preselects that value in the picker;
                    // otherwise the picker opens with Architectural.
                    if (!Enum.TryParse(currentDisciplineRevitEnumAsString, out initialDiscipline))
                    {
                        initialDiscipline = Autodesk.Revit.DB.ViewDiscipline.Architectural;
                    }
                    InvokeChangeValueForDiscipline(initialDiscipline);
                    return;
                } 
                #endregion
                else
                {
                    FormGetValue form = new FormGetValue(Ac.Mui.Localization.GetString("menuItemChangeValue"), dataGridView.SelectedCells[0]);
                    form.ShowDialog();
                    if (form.DialogResult == DialogResult.OK)
                    {
                        string sortColumnBeforeChange = "";
                        List<Tuple<DataRow, string>> rowsBeforeChange = new List<Tuple<DataRow, string>>();
                        // The grid's sort column and row state are captured before the writes and
                        // passed back to BidBrowserModify2 after them.
                        BidBrowserModify2.IfColumnSortedBeforeChange(dataGridView, out sortColumnBeforeChange, out rowsBeforeChange);
                        foreach (DataGridViewCell cell in dataGridView.SelectedCells)//For every selected cell of grid inside main form.
                        {
                            if (!cell.ReadOnly)
                            {
                                // Each write raises CellValueChanged, which copies the row into
                                // its source row.
                                cell.Value = form.ReturnValue; //Insert user input into grid cell.
                            }
                        }
                        BidBrowserModify2.IfColumnSortedAfterChange(dataGridView, sortColumnBeforeChange, rowsBeforeChange);
                        // Once all cells are written, focus leaves the grid for the export button.
                        this.buttonExportToExcel.Focus();
                    }
                }
            }
        }

        /// <summary>
        /// Particular invoce for discipline change
        /// </summary>
        /// <param name="initialDiscipline"></param>
        internal void InvokeChangeValueForDiscipline(Autodesk.Revit.DB.ViewDiscipline initialDiscipline)
        {
            // Offers six disciplines, each displayed by its enum name.
            List<DisplayModel<Autodesk.Revit.DB.ViewDiscipline>> allDisciplineTypes = new List<DisplayModel<ViewDiscipline>>
            {
                DisplayModelExtensions.ToDisplayModel(ViewDiscipline.Architectural, Enum.GetName(typeof(ViewDiscipline), ViewDiscipline.Architectural)),
                DisplayModelExtensions.ToDisplayModel(ViewDiscipline.Coordination, Enum.GetName(typeof(ViewDiscipline), ViewDiscipline.Coordination)),
                DisplayModelExtensions.ToDisplayModel(ViewDiscipline.Electrical, Enum.GetName(typeof(ViewDiscipline), ViewDiscipline.Electrical)),
                DisplayModelExtensions.ToDisplayModel(ViewDiscipline.Mechanical, Enum.GetName(typeof(ViewDiscipline), ViewDiscipline.Mechanical)),
                DisplayModelExtensions.ToDisplayModel(ViewDiscipline.Plumbing, Enum.GetName(typeof(ViewDiscipline), ViewDiscipline.Plumbing)),
                DisplayModelExtensions.ToDisplayModel(ViewDiscipline.Structural, Enum.GetName(typeof(ViewDiscipline), ViewDiscipline.Structural))
            };

            // Null when the current discipline is not one of the six.
            DisplayModel<Autodesk.Revit.DB.ViewDiscipline> disciplineSelectedItem = allDisciplineTypes.Find(x => x.Value == initialDiscipline);

            var combosViewModel = GetValueBySelection<Autodesk.Revit.DB.ViewDiscipline>.Create(allDisciplineTypes, disciplineSelectedItem);
            combosViewModel.ComboboxLabel = Ac.Mui.Localization.GetString("globalElevationCalculationPosition") + ":";
            var win = (System.Windows.Window)GetValueComboboxWithText.Create(combosViewModel);
            win.Title = Ac.Mui.Localization.GetString("ChangeValueForm");

            if (win.ShowDialog().GetValueOrDefault())
            {
                Autodesk.Revit.DB.ViewDiscipline selectedDisciplineValue = combosViewModel.SelectedItem.Value;

                string sortColumnBeforeChange = "";
                List<Tuple<DataRow, string>> rowsBeforeChange = new List<Tuple<DataRow, string>>();
                BidBrowserModify2.IfColumnSortedBeforeChange(dataGridView, out sortColumnBeforeChange, out rowsBeforeChange);
                foreach (DataGridViewCell cell in dataGridView.SelectedCells)//For every selected cell of grid inside main form.
                {
                    if (!cell.ReadOnly)
                    {
                        // Writes the enum name, the same form that miChangeValue_Click parses back
                        // next time.
                        cell.Value = Enum.GetName(typeof(ViewDiscipline), selectedDisciplineValue); //Insert user input into grid cell.
                    }
                }
                BidBrowserModify2.IfColumnSortedAfterChange(dataGridView, sortColumnBeforeChange, rowsBeforeChange);
            }
        }

        /// <summary>
        /// Get Revit Discipline Parameter Name
        /// </summary>
        /// <returns></returns>
        internal string GetDisciplineParameterName()
        {
            // Empty when the label lookup throws.
            var paramDisciplineName = string.Empty;

            try
            {
                paramDisciplineName = LabelUtils.GetLabelFor(BuiltInParameter.VIEW_DISCIPLINE);
            }
            catch { }

            return paramDisciplineName;
        }

        /// <summary>
        /// Deletes the selected whole rows from the displayed and source tables and, when
        /// RowDeleted has subscribers, the Revit elements behind them; then rebuilds the tree.
        /// </summary>
        private void miDeleteRows_Click(object sender, EventArgs e)
        {
            if (dataGridView.SelectedRows.Count > 0)
            {
                try
                {
                    if (BeforeDelete != null)
                    {
                        BeforeDelete(sender, e);
                    }
                    // Rows and elements are gathered before any deletion, while the grid rows are
                    // still bound.
                    List<DataRow> rows = new List<DataRow>(dataGridView.SelectedRows.Count);
                    ElementSet elementSetForDelete = new ElementSet();
                    foreach (DataGridViewRow row in dataGridView.SelectedRows)
                    {
                        rows.Add(((DataRowView)row.DataBoundItem).Row);
                        // Elements are gathered only when RowDeleted has subscribers and the grid
                        // has an ZALTEZAElementHid column, whose cells hold either an Element or an
                        // ElementInfoCS wrapping one.
                        if (RowDeleted != null && row.DataGridView.Columns.Contains("ZALTEZAElementHid"))
                        {
                            if (row.Cells["ZALTEZAElementHid"].Value is Element)
                            {
                                Element element4Delete = row.Cells["ZALTEZAElementHid"].Value as Element;
                                if (e != null)
                                {
                                    try
                                    {
                                        elementSetForDelete.Insert(element4Delete);
                                    }
                                    catch { }
                                }
                            }
                            if (row.Cells["ZALTEZAElementHid"].Value is ElementInfoCS)
                            {
                                ElementInfoCS ElementInfoCS4Delete = row.Cells["ZALTEZAElementHid"].Value as ElementInfoCS;
                                if (ElementInfoCS4Delete != null && ElementInfoCS4Delete.Element != null)
                                {
                                    try
                                    {
                                        elementSetForDelete.Insert(ElementInfoCS4Delete.Element);
                                    }
                                    catch { }
                                }
                            }
                        }
                    }

                    DataTable t = (DataTable)dataGridView.DataSource;

                    Progress.Show(Ac.Mui.Localization.GetString("messageBoxCaptionDeletingElements"), true, false);
                    Progress.ProgressMargue();

                    int elementsNumberDeleted = rows.Count;
                    int elementsNumberDeleting = rows.Count;
                    for (int i = 0; i < rows.Count; i++)
                    {
                        Progress.SetComment(string.Format(Ac.Mui.Localization.GetString("messageDeletingElement"), (i + 1).ToString(), elementsNumberDeleting));
                        // The source row is found through the map, and the link is removed before
                        // both rows are deleted.
                        DataRow rowOriginal = _newOldRows[rows[i]];                // получаем оригинальную строку исходной таблицы
                        _newOldRows.Remove(rows[i]);                               // удаляем связь отображаемой и оригинальной строк

                        // DataRow.Delete detaches a newly added row and marks any other row as
                        // Deleted; ViewGridRows skips both states.
                        rowOriginal.Delete();                                       // удаляем оригинальную строку

                        rows[i].Delete();                                           // удаляем строку из отображаемой таблицы

                        // True on the last iteration, so AfterDelete fires once after all rows and
                        // before the model deletion.
                        if (elementsNumberDeleted - 1 == i)         //последний элемент удалён, запускаем event аналогичный полному выполнению команды
                        {
                            if (AfterDelete != null && AfterDelete != null)
                            {
                                AfterDelete(sender, e);
                            }
                        }
                    }
                    if (RowDeleted != null)         //Удаляем элементы из модели
                    {
                        DeleteElements(elementSetForDelete);
                    }
                    Progress.Hide();
                    // UpdateTree without a node reselects the root, so the grid shows the
                    // remaining rows of the whole table.
                    UpdateTree();
                }
                catch (Exception exc)
                {
                    // On failure, the progress window is closed and AfterDelete is raised, so
                    // hosts still get their end signal; then the tree is rebuilt and the error shown.
                    Progress.Hide();
                    if (AfterDelete != null)
                    {
                        AfterDelete(sender, e);
                    }
                    UpdateTree();
                    System.Windows.Forms.MessageBox.Show(exc.Message, Ac.Mui.Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Deletes from the document that is active at the moment of deletion, not the one captured
        /// by Init. An empty set or a missing application does nothing, and exceptions are
        /// swallowed.
        /// </summary>
        private void DeleteElements(ElementSet elementSetForDelete)
        {
            try
            {
                if (elementSetForDelete != null && elementSetForDelete.Size > 0 && _uiApp != null)
                {
                    DocumentUtils.DeleteElement(_uiApp.ActiveUIDocument.Document, elementSetForDelete);
                }
            }
            catch { }
        }

        private void BidBrowser_Load(object sender, EventArgs e)
        {
            try
            {
                // When the grid is shorter than the tree, the grouping button's bottom margin is
                // padded by the difference. Example: tree 330 and grid 300 give a bottom margin of
                // 30.
                if (dataGridView.Height != treeView.Height && dataGridView.Height < treeView.Height)
                {
                    buttonConfigureGrouping.Margin = new Padding(buttonConfigureGrouping.Margin.Left, buttonConfigureGrouping.Margin.Top, buttonConfigureGrouping.Margin.Right, treeView.Height - dataGridView.Height);
                }
            }
            catch { }
        }


        /// <summary>
        /// Widths are keyed by column name, so they survive rebinding across node changes;
        /// ShowTmpTable applies them to the new columns.
        /// </summary>
        private void dataGridView_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            _columnsWidths[e.Column.Name] = e.Column.Width;
        }


        /// <summary>
        /// Swaps the source table only; call UpdateTree to rebuild the tree and grid from it.
        /// </summary>
        public void SetDataTable(DataTable dataTable)
        {
            _dataTable = dataTable;
        }


        #region "Sort Data"
        #region "Sort via Menu"
        /// <summary>
        /// Sort dialog over the grid's columns. On OK the grid is re-sorted by the chosen fields
        /// and the current cell is restored by position, so it lands on whatever row now occupies
        /// that index.
        /// </summary>
        private void miSort_Click(object sender, EventArgs e)
        {
            // The sort controller works from the grid and supplies the filter pair shown in the
            // dialog.
            BidBrowserSortControler d = new BidBrowserSortControler(dataGridView);
            ElementFilter filter = null;
            ElementFilterSelected filterSelected = null;
            d.GetFilter(out filter, out filterSelected);
            try
            {
                ColumnIndex = dataGridView.SelectedCells[0].ColumnIndex;
                RowIndex = dataGridView.SelectedCells[0].RowIndex;
            }
            catch
            {
                ColumnIndex = -1;
                RowIndex = -1;
            }
            FormConfgirueFilter f = new FormConfgirueFilter(filter, filterSelected, Ac.Mui.Localization.GetString("message052"));
            f.ShowDialog();
            if (f.DialogResult == DialogResult.OK)
            {
                try
                {
                    List<string> fields = filter.DeserializeSelected().Fields;
                    SortDataGridView(fields);
                    if (ColumnIndex >= 0 && RowIndex >= 0)
                    {
                        try
                        {
                            dataGridView.CurrentCell = dataGridView.Rows[RowIndex].Cells[ColumnIndex];
                        }
                        catch { }
                    }
                }
                catch (Exception) { }
            }
            ColumnIndex = -1;
            RowIndex = -1;
        }
        #endregion

        #region "SortDataGridView"
        /// <summary>
        /// Sort view of existed dataGridView with given data fields
        /// </summary>
        /// <param name="fields"></param>
        public void SortDataGridView(List<string> fields)
        {
            // With a SortDataEvent handler the work is delegated: the handler receives the bound
            // table, the empty target and the map, and the target is bound afterwards; Sort is not
            // updated in that branch. Otherwise the bound table's default view is sorted by the
            // fields and its rows are copied in that order.
            try
            {
                DataTable temp = dataGridView.DataSource as DataTable;
                Dictionary<DataRow, DataRow> sourceRows = new Dictionary<DataRow, DataRow>(_newOldRows);
                // Cleared before either branch, so the handler or the copy loop rebuilds it for
                // the new table.
                _newOldRows.Clear();

                if (temp != null)
                {
                    DataTable t = GetTmpTable();
                    
                    if (SortDataEvent != null)
                    {
                        BidBrowserSortDataEventArgs e = new BidBrowserSortDataEventArgs(temp, t, fields, _newOldRows);
                        SortDataEvent(this, e);
                        ShowTmpTable(t);
                    }
                    else
                    {
                        DataView dataView = temp.DefaultView;
                        dataView.Sort = LanmeNo.Revit.Extentions.Utilities.DataSetUtilities.GetSortString4DataView(fields);
                        Sort = fields;
                        foreach (DataRowView rowView in dataView)
                        {
                            DataRow row = t.NewRow();
                            foreach (DataColumn column in temp.Columns) 
                            {
                                // Only columns present in the target are copied; other columns of
                                // the bound table are dropped.
                                if (t.Columns.Contains(column.ColumnName))
                                {
                                    row[column.ColumnName] = rowView[column.ColumnName];
                                }
                            }
                            t.Rows.Add(row);
                            // Each copied row is linked to the source row behind the bound row,
                            // so later edits and deletions reach the source table.
                            _newOldRows.Add(row, sourceRows.ContainsKey(rowView.Row) ? sourceRows[rowView.Row] : rowView.Row);
                        }
                        ShowTmpTable(t);
                    }
                }
            }

            catch (Exception)
            {
                // A failed sort empties Sort, so SetUiData will not try it again.
                Sort = new List<string>();
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Загружаем параметры фильтрации дерева БД
        /// </summary>
        public void SetData()
        {
            // Reselects the saved tree path once; later calls return at once until
            // DataSettingsStarted is cleared.
            if (this.DataSettingsStarted)
            {
                return;
            }
            // Set before any node is selected, so the selection handler keeps RowFilter instead of
            // recomputing it.
            this.DataSettingsStarted = true;

            if (treeView.Nodes == null)
            {
                return;
            }
            // A usable tree has exactly one root, the document node built by UpdateTree.
            if (treeView.Nodes.Count != 1)
            {
                return;
            }

            bool allNodesFound = false;
            int index = 0;
            ExpandNodes(treeView.Nodes[0], ref index, ref allNodesFound);

            // When the path cannot be followed to its end, the saved path is dropped and the root
            // is selected instead.
            if (!allNodesFound)
            {
                try
                {
                    RowFilter = new List<KeyValue>();
                    treeView.SelectedNode = treeView.Nodes[0];
                    treeView.Focus();
                }
                catch { }
            }
        }

        /// <summary>
        /// Рекурвиный алгоритм фильтрации дерева БД, задаем путь к нужному узлу
        /// </summary>
        /// <param name="node"></param>
        /// <param name="index"></param>
        /// <param name="allNodesFound"></param>
        private void ExpandNodes(TreeNode node, ref int index, ref bool allNodesFound)
        {
            // Every saved caption has been matched, so the node reached is selected; with an empty
            // RowFilter, that node is the root.
            if (RowFilter.Count <= index)
            {
                treeView.SelectedNode = node;
                treeView.Focus();
                return;
            }
            bool childFound = false;

            // Matches by caption, so a saved value must equal a node's text, including the
            // localised caption of empty groups.
            foreach (TreeNode childNode in node.Nodes)
            {
                if (childNode.Text == RowFilter[index].Value)
                {
                    childNode.Expand();
                    index++;
                    allNodesFound = true;
                    childFound = true;
                    ExpandNodes(childNode, ref index, ref allNodesFound);
                    break;
                }
            }
            // Example: RowFilter L1, Walls. The root has L1, so L1 is expanded and its children
            // are searched for Walls. If Walls is missing, the inner call sets allNodesFound to
            // false, the outer call keeps it false, and SetData falls back to the root.
            if (!(childFound && allNodesFound))
            {
                allNodesFound = false;
            }
        }

        /// <summary>
        /// Задаем маршрут для фильтрации левого дерева
        /// </summary>
        /// <param name="node"></param>
        private void SetRowFilter(TreeNode node)
        {
            // A host form implementing IBidBrowserForm decides the path for the node; otherwise
            // RowFilter is cleared.
            IBidBrowserForm form = this.FindForm() as IBidBrowserForm;
            
            if (form != null)
            {
                form.SetRowFilter(node);
            }
            else
            {
                this.RowFilter.Clear();
            }
        }

        /// <summary>
        /// Collects the tags from the given node up to, but not including, the root, leaf first.
        /// </summary>
        private void SetRowFilter(TreeNode node, ref List<BidBrowserTreeViewTag> fields)
        {
            if (node.Parent != null)
            {
                fields.Add(node.Tag as BidBrowserTreeViewTag);
                SetRowFilter(node.Parent, ref fields);
            }
        }

        /// <summary>
        /// Marks that the grid sorted itself and remembers the current cell for the header click
        /// handler, which acts only while this flag is set.
        /// </summary>
        private void dataGridView_Sorted(object sender, EventArgs e)
        {
            sorted = true;
            try
            {
                ColumnIndex = dataGridView.SelectedCells[0].ColumnIndex;
                RowIndex = dataGridView.SelectedCells[0].RowIndex;
            }
            catch (Exception)
            {
                ColumnIndex = -1;
                RowIndex = -1;
            }
        }

        /// <summary>
        /// After a grid sort, Sort becomes the clicked column alone. With a SortDataEvent handler,
        /// the table is rebuilt through it and the handler's Temporary table is bound; without one,
        /// the grid's own sort stays. The current cell is then restored by position and the flag is
        /// cleared.
        /// </summary>
        private void dataGridView_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (sorted)
            {
                Sort = new List<string>();
                try
                {
                    Sort.Add(dataGridView.Columns[e.ColumnIndex].Name);
                    if (SortDataEvent != null)
                    {
                        DataTable temp = dataGridView.DataSource as DataTable;
                        _newOldRows.Clear();
                        if (temp != null)
                        {
                            DataTable t = GetTmpTable();
                            BidBrowserSortDataEventArgs args = new BidBrowserSortDataEventArgs(temp, t, Sort, _newOldRows);
                            SortDataEvent(this, args);
                            ShowTmpTable(args.Temporary);
                        }
                    }
                    SetCurrentCell();
                }
                catch (Exception)
                {
                }
                
                ColumnIndex = -1;
                RowIndex = -1;
                GC.Collect();
                sorted = false;
            }
        }

        /// <summary>
        /// Restores the current cell by index; the finally block resets the indices whether or not
        /// the cell exists.
        /// </summary>
        private void SetCurrentCell()
        {
            if (ColumnIndex >= 0 && RowIndex >= 0)
            {
                try
                {
                    dataGridView.CurrentCell = dataGridView.Rows[RowIndex].Cells[ColumnIndex];
                    return;
                }
                catch { }
                finally
                {
                    RowIndex = -1;
                    ColumnIndex = -1;
                }
            }
        }

        /// <summary>
        /// A mouse click on the tree lifts the SetData guard and asks the next selection pass to
        /// drop the grid cell filter.
        /// </summary>
        private void treeView_MouseClick(object sender, MouseEventArgs e)
        {
            DataSettingsStarted = false;
            _resetRowFilterGrid = true;
        }

        /// <summary>
        /// Builds the table a node would show without binding it; ViewGridRows still adds links for
        /// its rows to _newOldRows.
        /// </summary>
        public DataTable GetNodeData(TreeNode node)
        {
            DataTable t = GetTmpTable();
            ViewGridRows(t, node);
            return t;
        }

        /// <summary>
        /// Duplicates one row into the source table, placing the copy after the selected row with a
        /// fresh guid, then rebuilds the tree.
        /// </summary>
        private void menuItemCopyDataRow_Click(object sender, EventArgs e)
        {
            try
            {
                if (dataGridView.DataSource is DataTable)
                {
                    DataGridViewRow selectedRow = null;
                    // Accepts one selected whole row, or any selected cell when the grid holds a
                    // single row; otherwise it shows a message and stops.
                    if (dataGridView.SelectedRows.Count == 1)       // выбрана ОДНА строка, но не ячейка
                    {
                        selectedRow = dataGridView.SelectedRows[0];
                    }
                    else if (dataGridView.Rows.Count == 1 && dataGridView.SelectedCells.Count > 0)  // не выбрано ни одной строки, однако выбрана ОДНА ячейка
                    {
                        selectedRow = dataGridView.SelectedCells[0].OwningRow;
                    }
                    if (selectedRow == null)
                    {
                        System.Windows.Forms.MessageBox.Show(Ac.Mui.Localization.GetString("messagePleaseSelectOnlyOneRow"), Ac.Mui.Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                    TreeNode selectedNode = treeView.SelectedNode;
                    // CloneWithValues copies each grid cell into the source column of the same
                    // name.
                    DataRow newRow = _dataTable.NewRow();
                    newRow = CloneWithValues(selectedRow, newRow);
                    if (dataGridView.Rows.Count == _dataTable.Rows.Count)
                    {
                        //если количество строк в гриде совпадает с ко-вом строк в таблице, то новый элемент будет добавлен за выбранную строку
                        _dataTable.Rows.InsertAt(newRow, GetSourceInsertIndex(selectedRow));
                    }
                    else
                    {   //Поиск индекса строки элемента, за которым в будет добавлен новый элемент
                        // The grid shows fewer rows than the source, so the selected row's guid is
                        // looked up in the source and the copy is inserted after that row. If no
                        // source row matches, the grid index is used; without a guid column
                        // nothing is inserted.
                        var index = selectedRow.Index;
                        if (_dataTable.Columns.Contains("guid"))
                        {
                            for (int rowIndex = 0; rowIndex < _dataTable.Rows.Count; rowIndex++)
                            {
                                if (_dataTable.Rows[rowIndex]["guid"].ToString().Equals(selectedRow.Cells["guid"].Value.ToString()))
                                {
                                    index = rowIndex + 1;
                                    break;
                                }
                            }
                            _dataTable.Rows.InsertAt(newRow, index);
                        }
                    }
                    // UpdateTree finds the selected node again in the rebuilt tree by its caption path.
                    if (selectedNode.Parent != null)
                    {
                        //если в таблице вложено несколько групп, то заново строим дерево с сохранением выбранного узла
                        UpdateTree(selectedNode);
                    }
                    else
                    {
                        UpdateTree();
                    }
                }
            }
            catch (Exception exc)
            {
                System.Windows.Forms.MessageBox.Show(exc.Message, Ac.Mui.Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Copies cell values by column name into the new source row. A column named guid, in any
        /// letter case, gets a new Guid string instead. Example: cells Name=Wall and GUID=abc give
        /// Name=Wall and a freshly generated guid.
        /// </summary>
        private DataRow CloneWithValues(DataGridViewRow rowFrom, DataRow rowTo)
        {
            for (int i = 0; i < rowFrom.Cells.Count; i++)
            {
                if (rowFrom.Cells[i].OwningColumn.Name.ToLower().Equals("guid"))
                {
                    rowTo[rowFrom.Cells[i].OwningColumn.Name] = Guid.NewGuid().ToString();
                }
                else
                {
                    rowTo[rowFrom.Cells[i].OwningColumn.Name] = rowFrom.Cells[i].Value;
                }
            }
            return rowTo;
        }

        /// <summary>
        /// Position in _dataTable just after the source row behind the given grid row.
        /// </summary>
        private int GetSourceInsertIndex(DataGridViewRow selectedRow)
        {
            DataRowView view = selectedRow.DataBoundItem as DataRowView;
            DataRow sourceRow;
            if (view != null && _newOldRows.TryGetValue(view.Row, out sourceRow))
            {
                int sourceIndex = _dataTable.Rows.IndexOf(sourceRow);
                if (sourceIndex >= 0)
                {
                    return sourceIndex + 1;
                }
            }
            return selectedRow.Index + 1;
        }

        private void menuItemInsertNewDataRow_Click(object sender, EventArgs e)
        {
            if (InsertNewDataRow != null)
            {
                InsertNewDataRow(sender, e);
            }
        }

        /// <summary>
        /// Empty hooks wired to grid events in the designer; overrides in derived controls run on
        /// those events.
        /// </summary>
        protected virtual void dataGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
        }

        protected virtual void dataGridView_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
        }

        protected virtual void dataGridView_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
        }
    }

}
