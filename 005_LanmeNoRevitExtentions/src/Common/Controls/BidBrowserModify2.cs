/*
 * Runs the browser: a tree on one side groups the rows of _dataTable, and the grid on the other
 * shows the rows under the selected node. Init stores the table, controller and document, then
 * calls UpdateTree. UpdateTree delegates to treeViewController, builds the clash tree, or nests
 * one level per grouping field and records each deepest node's rows in _treeRows. Every tree
 * selection copies the rows of the node and its descendants into a fresh display table and binds
 * it. _newOldRows maps each copy back to its source row, and edits, grid filters and deletions
 * rely on that map. CollectUiData and SetUiData carry sort, filters and current cell across a
 * regrouping.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementExtentions.StorageClasses;
using LanmeNo.ElementUtils;
using LanmeNo.Utilities.Extensions;
using LanmeNo.Revit.Extentions.Common.Controls.DataSerializations;
using LanmeNo.Revit.Extentions.Common.Controls.Modify2.Controllers;
using LanmeNo.Revit.Extentions.Common.Interfaces;
using LanmeNo.Revit.UnitUtilities;
using ElementFilter = LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.ElementFilter;
using LanmeNo.Revit.Extentions.VB;
using ElementFieldGroups = LanmeNo.Global.ElementFieldGroups;
using Form = System.Windows.Forms.Form;

namespace LanmeNo.Revit.Extentions.Common.Controls
{
    public partial class BidBrowserModify2 : UserControl
    {
        /// <summary>
        /// When set, builds and binds the grid's display table in place of the default code in
        /// GetTmpTable and ShowTmpTable, and makes ViewGridRows list parents before children.
        /// </summary>
        public IDislapayDataTable _displayDTController;
        private List<Document> _allDocuments;
        /// <summary>
        /// Element list re-read together with _allDocuments when FillMoreElementInfoIfNeeded loads
        /// new field groups.
        /// </summary>
        public List<ElementInfoCS> _elements;
        public List<ParameterInfo> _allParameters;
        public List<ParameterInfo> _selectedParameter;
        /// <summary>
        /// Main element → elements it clashes with. When non-empty and no treeViewController is
        /// set, UpdateTree builds the clash tree instead of the grouping tree.
        /// </summary>
        public Dictionary<Element, List<Element>> ElementsDictionary;
        public LanmeNo.Revit.Extentions.Utilities.InterferenceCheckInterferenceRun.IInterferenceRun InterferenceRunManager;
        public LanmeNo.Revit.Extentions.Common.InterferenceCheck.WithTable.IInterferenceRun InterferenceRunManagerTable;
        public ParameterDataManager ParameterData;
        public DataTable _dataTable;
        /// <summary>
        /// True while SetData re-selects a saved tree path. While it is set, AfterSelect does not
        /// recompute RowFilter, and SetData will not run again until a tree click or SetUiData
        /// clears it.
        /// </summary>
        public bool DataSettingsStarted;
        /// <summary>
        /// When true, the default view is sorted by the grouping fields while the grouping tree is
        /// built, so sibling nodes appear in sorted order. The sort is removed afterwards.
        /// </summary>
        public bool SortTreeView;
        public EventHandler BeforeConfigure;
        public EventHandler AfterConfigure;
        public EventHandler AfterConfigureQuantity;
        /// <summary>
        /// Optional hook applied to the collected elements just before they are deleted from the
        /// model; its result is what gets deleted.
        /// </summary>
        public Func<ElementSet, ElementSet> FilterElementsForDelete;
        /// <summary>
        /// When true, every grid row is selected after each tree selection.
        /// </summary>
        public bool SelectAllRowsAfterTreeViewSelectionChanged;
        public bool initTransaction4Modless;
        public bool UniformatReader;
        public List<LanmeNo.Revit.Extentions.UniformatClasificationReader.UniformatEntry> UniformatEntries;
        public List<LanmeNo.Revit.Extentions.UniformatClasificationReader.CCSSEntry> CCSSEntries;
        public LanmeNo.Revit.Extentions.UniformatClasificationReader.Controls.TreeSearchText treeSearch;
        protected bool ConfigureGroupingOK;
        protected DocumentContainer _docH;
        public BidBrowserControler _controler;
        /// <summary>
        /// Tree node → source rows of _dataTable shown when that node or an ancestor is selected.
        /// Only the deepest group nodes and the clash element nodes have entries.
        /// </summary>
        public Dictionary<TreeNode, List<DataRow>> _treeRows;
        public ElementFilter _filter;
        public ElementFilterSelected _filterSelected;
        public List<string> _groupFields;
        /// <summary>
        /// Displayed copy row → source row in _dataTable. It is rebuilt on every tree selection and
        /// carried through grid filters, so cell edits and deletions in the grid reach the source
        /// rows.
        /// </summary>
        private Dictionary<DataRow, DataRow> _newOldRows;
        public List<string> _visibleColumns;
        public Dictionary<string, int> _columnsWidths;
        /// <summary>
        /// Set by the grid's Sorted event and consumed by the next column header click.
        /// </summary>
        private bool sorted;
        /// <summary>
        /// Makes the next AfterSelect drop RowFilterGrid.
        /// </summary>
        public bool _resetRowFilterGrid;
        private List<DataGridViewCell> selected;
        public bool SelectingAllRows;
        /// <summary>
        /// When set, replaces the change-value dialog entirely; it receives the grid.
        /// </summary>
        public Func<DataGridView, bool> changeValueCustom;
        public List<DocumentInfo> SelectedLinkedDocumentInformationData;
        /// <summary>
        /// Pairs ElementID with JoinsToElementID unique ids; AdditionalInfo holds UNIQUE_ID →
        /// SpatialElementId.
        /// </summary>
        public DataTable ElementRelations;
        public DataTable AdditionalInfo;

        /// <summary>
        /// Column names of the sort applied last, replayed by SetUiData after regrouping.
        /// </summary>
        public List<string> Sort = new List<string>();
        /// <summary>
        /// Tree-path filter, one key/value per grouping level; SetData walks it to re-select the
        /// node.
        /// </summary>
        public List<KeyValue> RowFilter = new List<KeyValue>();
        /// <summary>
        /// Cell-value filter from the grid menus, reapplied by SetUiData.
        /// </summary>
        public List<KeyValue> RowFilterGrid = new List<KeyValue>();
        /// <summary>
        /// Saved current cell; -1 in either index means none is saved.
        /// </summary>
        public int ColumnIndex = -1;
        public int RowIndex = -1;
        /// <summary>
        /// When false, the next default ShowTmpTable skips binding once and sets it back to true.
        /// </summary>
        public bool RefreshDataNeeded = true;
        public bool isFlat = true;
        /// <summary>
        /// Copies held only between CollectUiData and SetUiData.
        /// </summary>
        private List<string> _sortTmp = new List<string>();
        public List<KeyValue> _rowFilterTmp = new List<KeyValue>();
        public string Column_Code = LanmeNo.Revit.Extentions.UniformatClasificationReader.GlobalParameters.Column_Code;

        public event EventHandler DataSourceChanged;
        public event EventHandler TreeAfterSelect;
        public event EventHandler DataUpdate;
        public event DataRowChangeEventHandler RowDeleted;
        public event EventHandler BeforeSelectColumns;
        public event EventHandler AfterSelectColumns;
        public event EventHandler RowCountChanged;
        public event EventHandler AfterDeletedAllOfSelected;
        public event EventHandler BeforeDelete;
        public event EventHandler AfterDelete;
        public event ListOfObjectsEventHandler SetRowFilterEvent;
        public event SortDataEventHandler SortDataEvent;

        public delegate void ListOfObjectsEventHandler(object sender, ListOfObjectsEventArgs e);
        public delegate bool ShowRow<T>(T x);
        public delegate void SortDataEventHandler(object sender, BidBrowserSortDataEventArgs e);

        public DocumentContainer DocH
        {
            get { return _docH; }
            set { _docH = value; }
        }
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
        public DataTable DataTable
        {
            get { return _dataTable; }
            set { _dataTable = value; }
        }
        public List<string> GroupFields
        {
            get { return _groupFields; }
        }
        public ElementFilterSelected FilterSelected
        {
            get { return _filterSelected; }
        }
        public Button GenericButton
        {
            get { return btGeneric; }
        }
        public Button GenericButton1
        {
            get { return btGeneric1; }
        }
        public Button ConfigureGroupingButton
        {
            get { return buttonConfigureGrouping; }
        }
        public TreeView TreeView
        {
            get { return treeView; }
        }
        public string TreeViewRootName { get; set; }

        /// <summary>
        /// The draw-table button starts hidden. Outside design mode the texts are localized and the
        /// lookup dictionaries created. The action buttons and grid menu stay disabled until an
        /// Init method supplies data.
        /// </summary>
        public BidBrowserModify2()
        {
            InitializeComponent();
            try
            {
                if (buttonDrawTable != null)
                {
                    buttonDrawTable.Visible = false;
                }
                if (!DesignMode)
                {
                    Ac.Mui.Localization.SetControlsText(this);
                    SetMenuItemsMultiLanguage();
                    _treeRows = new Dictionary<TreeNode, List<DataRow>>();
                    _newOldRows = new Dictionary<DataRow, DataRow>();
                    _columnsWidths = new Dictionary<string, int>();
                    buttonConfigureGrouping.Enabled = false;
                    buttonExport2Excel.Enabled = false;
                    buttonDrawTable.Enabled = false;
                    cmGrid.Enabled = false;
                }
            }
            catch { }
        }

        /// <summary>
        /// Distinct columns owning the selected cells. cmGrid_Opening enables the column actions
        /// only when exactly one comes back.
        /// </summary>
        public List<DataGridViewColumn> GetSelectedColumns()
        {
            return dataGridView.SelectedCells.Cast<DataGridViewCell>().Select(c => c.OwningColumn).Distinct().ToList();
        }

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
        }

        public void setRowCount()
        {
        }

        /// <summary>
        /// Stores the table and controller, wraps the active document, reads the grouping fields
        /// and builds the tree. The fields must be read before UpdateTree, which nests one tree
        /// level per field. If reading throws, _groupFields keeps its previous value. Buttons are
        /// enabled only after the tree exists.
        /// </summary>
        public virtual void Init(UIApplication uiApp, DataTable dataTable, BidBrowserControler controler)
        {
            _dataTable = dataTable;
            _controler = controler;
            _docH = new DocumentContainer(uiApp, false, true);
            try
            {
                _controler.GetFilter(out _filter, out _filterSelected);
                _groupFields = _filter.DeserializeSelected().Fields;
            }
            catch { }
            UpdateTree();
            buttonConfigureGrouping.Enabled = true;
            buttonExport2Excel.Enabled = true;
            buttonDrawTable.Enabled = true;
            cmGrid.Enabled = true;
        }
        /// <summary>
        /// Sets the visible grid columns before the shared Init builds the tree; null means all
        /// table columns.
        /// </summary>
        public void Init(UIApplication uiApp, DataTable dataTable, List<string> visibleColumns, BidBrowserControler controler)
        {
            _visibleColumns = visibleColumns;
            Init(uiApp, dataTable, controler);
        }
        /// <summary>
        /// Also keeps the element list and documents that FillMoreElementInfoIfNeeded refills from.
        /// </summary>
        public void Init(UIApplication uiApp, DataTable dataTable, List<string> visibleColumns, BidBrowserControler controler, List<ElementInfoCS> elements, List<Document> allDocuments)
        {
            _allDocuments = allDocuments;
            _elements = elements;
            _visibleColumns = visibleColumns;
            Init(uiApp, dataTable, controler);
        }
        /// <summary>
        /// Clash variant: stores the clash map, the stored element-to-space ids and the run
        /// manager, and indexes the main elements before the shared Init. UpdateTree therefore
        /// already sees the clash data and builds the clash tree when no tree view controller is
        /// set.
        /// </summary>
        public void Init(UIApplication uiApp, DataTable dataTable, List<string> visibleColumns, BidBrowserControler controler, List<ElementInfoCS> elements, Dictionary<Element, List<Element>> elementsDictionary, List<Document> allDocuments, Dictionary<long, long> elementSpaceDictionary, LanmeNo.Revit.Extentions.Utilities.InterferenceCheckInterferenceRun.IInterferenceRun InterferenceRunManager)
        {
            _allDocuments = allDocuments;
            _elements = elements;
            ElementsDictionary = elementsDictionary;
            this.elementSpaceDictionary = elementSpaceDictionary;
            this.InterferenceRunManager = InterferenceRunManager;
            if (ElementsDictionary != null && ElementsDictionary.Count > 0)
            {
                if (mainInterferenceCheckElements == null)
                {
                    mainInterferenceCheckElements = new Dictionary<long, Element>();
                }
                foreach (var d in ElementsDictionary)
                {
                    try
                    {
                        if (d.Key.Id != null && !mainInterferenceCheckElements.ContainsKey(d.Key.Id.IntOrLong()))
                        {
                            mainInterferenceCheckElements.Add(d.Key.Id.IntOrLong(), d.Key);
                        }
                    }
                    catch { }
                }
            }
            _visibleColumns = visibleColumns;
            Init(uiApp, dataTable, controler);
        }

        /// <summary>
        /// Exports only when the grid has a data source.
        /// </summary>
        public virtual void buttonExport2Excel_Click(object sender, EventArgs e)
        {
            if (dataGridView != null && dataGridView.DataSource != null)
            {
                LanmeNo.Revit.Extentions.Export.Excel.ExportToExcel(dataGridView);
            }
        }
        public virtual void buttonImportFromExcel_Click(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// The host form counts as modeless when it exists and is not modal. Only then is the
        /// modeless task executor looked up and handed to the table form, which also gets
        /// initTransaction4Modless set. Adding rows is switched off first, so the grid has no
        /// new-row line when it is passed on.
        /// </summary>
        public virtual void buttonDrawTable_Click(object sender, EventArgs e)
        {
            bool isModeless = false;
            Form form = FindForm();
            if (form != null && !form.Modal)
            {
                isModeless = true;
            }
            Action<Action> taskExecutor = null;
            if (isModeless)
            {
                taskExecutor = LanmeNo.Common.Excecutors.AppDomainBasedStatic.TaskExecutor.GetModellesTaskExecutor("LanmeNo.Revit.Extentions.Modeless_Task_Executor");
            }
            dataGridView.AllowUserToAddRows = false;
            new LanmeNo.Revit.Extentions.DrawDataTable.TableDataFormatForm(dataGridView, _docH.UiApp, taskExecutor) { initTransaction4Modless = !form.Modal }.ShowDialog();
        }

        /// <summary>
        /// From a modeless form the deletion is queued on the modeless task executor, and if none
        /// is returned nothing happens. From a modal form it runs directly.
        /// </summary>
        private void miDeleteRows_Click(object sender, EventArgs e)
        {
            if (!FindForm().Modal)
            {
                Action<Action> taskExecutor = LanmeNo.Common.Excecutors.AppDomainBasedStatic.TaskExecutor.GetModellesTaskExecutor("LanmeNo.Revit.Extentions.Modeless_Task_Executor");
                if (taskExecutor != null)
                {
                    taskExecutor(() => miDeleteRows_ClickTask(sender, e));
                }
            }
            else
            {
                miDeleteRows_ClickTask(sender, e);
            }
        }
        /// <summary>
        /// Deletes the fully selected grid rows from the display and from _dataTable. Only when
        /// RowDeleted has subscribers does it also delete the model elements held in the hidden
        /// ZALTEZAElementHid column. A transaction is opened only for a modeless form. On any exception
        /// the transaction is rolled back, the progress bar hidden and AfterDelete raised. On
        /// success the tree is rebuilt before committing.
        /// </summary>
        private void miDeleteRows_ClickTask(object sender, EventArgs e)
        {
            if (dataGridView.SelectedRows.Count > 0)
            {
                Transaction transaction = null;
                try
                {
                    Form form = FindForm();
                    if (!form.Modal)
                    {
                        transaction = TransactionUtilities.Start(_docH.Doc, form.Text);
                    }
                    BeforeDelete?.Invoke(sender, e);
                    var rows = new List<DataRow>(dataGridView.SelectedRows.Count);
                    var elementsForDelete = new ElementSet();
                    foreach (DataGridViewRow gridRow in dataGridView.SelectedRows)
                    {
                        rows.Add(((DataRowView)gridRow.DataBoundItem).Row);
                        // RowDeleted is not raised here; having subscribers is the switch that
                        // makes elements be collected and deleted from the model.
                        if (RowDeleted != null && gridRow.DataGridView.Columns.Contains("ZALTEZAElementHid"))
                        {
                            // The hidden column may hold an Element or an ElementInfoCS; both are
                            // collected.
                            if (gridRow.Cells["ZALTEZAElementHid"].Value is Element)
                            {
                                var element = gridRow.Cells["ZALTEZAElementHid"].Value as Element;
                                if (e != null)
                                {
                                    try
                                    {
                                        elementsForDelete.Insert(element);
                                    }
                                    catch { }
                                }
                            }
                            if (gridRow.Cells["ZALTEZAElementHid"].Value is ElementInfoCS)
                            {
                                var elementInfo = gridRow.Cells["ZALTEZAElementHid"].Value as ElementInfoCS;
                                if (elementInfo != null && elementInfo.Element != null)
                                {
                                    try
                                    {
                                        elementsForDelete.Insert(elementInfo.Element);
                                    }
                                    catch { }
                                }
                            }
                        }
                    }
                    LanmeNo.ProgressBar.Progress.Show(Ac.Mui.Localization.GetString("messageBoxCaptionDeletingElements"), true, false);
                    LanmeNo.ProgressBar.Progress.ProgressMargue();
                    int count = rows.Count;
                    for (int i = 0; i < rows.Count; i++)
                    {
                        LanmeNo.ProgressBar.Progress.SetComment(string.Format(Ac.Mui.Localization.GetString("messageDeletingElement"), (i + 1).ToString(), count));
                        // Each displayed copy must be in _newOldRows; a missing one throws and
                        // sends the whole deletion to the rollback path. Both the source row and
                        // its copy are marked deleted.
                        DataRow oldRow = _newOldRows[rows[i]];
                        _newOldRows.Remove(rows[i]);
                        oldRow.Delete();
                        rows[i].Delete();
                        // AfterDelete fires once, after the last row: with 3 rows, count - 1 == i
                        // holds only for i = 2.
                        if (count - 1 == i && AfterDelete != null)
                        {
                            AfterDelete(sender, e);
                        }
                    }
                    if (RowDeleted != null)
                    {
                        if (FilterElementsForDelete != null)
                        {
                            // The hook may narrow or replace the set before the model deletion.
                            elementsForDelete = FilterElementsForDelete(elementsForDelete);
                        }
                        DeleteElements(elementsForDelete);
                    }
                    AfterDeletedAllOfSelected?.Invoke(sender, e);
                    LanmeNo.ProgressBar.Progress.Hide();
                    // Rebuilds the tree. Deleted rows drop out because the default view and
                    // AddNodeRows both skip them.
                    UpdateTree();
                    if (transaction != null)
                    {
                        TransactionUtilities.Commit(transaction);
                    }
                }
                catch (Exception)
                {
                    TransactionUtilities.RollBack(transaction);
                    LanmeNo.ProgressBar.Progress.Hide();
                    AfterDelete?.Invoke(sender, e);
                }
            }
        }

        private void miCopyToClipboard_Click(object sender, EventArgs e)
        {
            // The clipboard is cleared even when nothing is selected.
            Clipboard.Clear();
            if (dataGridView.SelectedCells.Count > 0)
            {
                Clipboard.SetDataObject(dataGridView.GetClipboardContent());
            }
        }

        private void miSelectColumn_Click(object sender, EventArgs e)
        {
            BeforeSelectColumns?.Invoke(sender, e);
            // Takes the first visible column among the selected cells and selects that column's
            // cell in every row; other selected columns are ignored.
            DataGridViewColumn column = dataGridView.SelectedCells.Cast<DataGridViewCell>()
                .Where(cell => cell.OwningColumn.Visible)
                .Select(cell => cell.OwningColumn)
                .Distinct()
                .FirstOrDefault();
            if (column != null)
            {
                foreach (DataGridViewRow row in dataGridView.Rows)
                {
                    row.Cells[column.Index].Selected = true;
                }
            }
            AfterSelectColumns?.Invoke(sender, e);
        }

        /// <summary>
        /// Rebuilds the grid for the current tree node by replaying AfterSelect with the selected
        /// node.
        /// </summary>
        public void Refresh()
        {
            var args = new TreeViewEventArgs(treeView.SelectedNode);
            treeView_AfterSelect(treeView, args);
        }

        /// <summary>
        /// Replays the current tree selection with _resetRowFilterGrid set, so the cell filter is
        /// dropped and the grid again shows all rows of the node. RowCountChanged receives the row
        /// count as its sender.
        /// </summary>
        private void miRemoveFilter_Click(object sender, EventArgs e)
        {
            var args = new TreeViewEventArgs(treeView.SelectedNode);
            _resetRowFilterGrid = true;
            treeView_AfterSelect(sender, args);
            RowCountChanged?.Invoke(dataGridView.Rows.Count, null);
        }

        /// <summary>
        /// Groups chosen in the controller's filter that _filterSelected does not hold yet.
        /// </summary>
        public ElementFieldGroups GetSelectedGrouping()
        {
            ElementFilterSelected filterSelected;
            ElementFilter filter;
            _controler.GetFilter(out filter, out filterSelected);
            return GetNewlyAddedGroups(filterSelected.Groups);
        }
        /// <summary>
        /// All groups chosen in the controller's filter, as flags.
        /// </summary>
        public ElementFieldGroups GetSelectedGroups()
        {
            ElementFilterSelected filterSelected;
            ElementFilter filter;
            _controler.GetFilter(out filter, out filterSelected);
            return GetAllGroups(filterSelected.Groups);
        }

        /// <summary>
        /// If the controller's filter now names groups not loaded yet, refills _dataTable with only
        /// those field groups for _elements across _allDocuments and rebuilds the tree. Otherwise
        /// nothing happens.
        /// </summary>
        public void FillMoreElementInfoIfNeeded(object sender, EventArgs e)
        {
            ElementFilterSelected filterSelected;
            ElementFilter filter;
            _controler.GetFilter(out filter, out filterSelected);
            ElementFieldGroups newGroups = GetNewlyAddedGroups(filterSelected.Groups);
            if (newGroups != default(ElementFieldGroups))
            {
                var elementsToDataTable = new ElementsToDataTable(false);
                var parameters = new Dictionary<string, ParameterInfo>();
                var keys = new HashSet<string>();
                var parametersCopy = new Dictionary<string, ParameterInfo>(parameters);
                _dataTable = elementsToDataTable.RefillDataTable(_elements, keys, ref parameters, ref parametersCopy, _allDocuments, true, _dataTable, newGroups, _allDocuments);
                UpdateTree();
            }
        }

        /// <summary>
        /// Maps group names to flags, keeping only names absent from _filterSelected.Groups.
        /// Example: _filterSelected.Groups = [Common] and groupList = [Common, Costs, Other] gives
        /// Costs alone. Names are matched exactly and unknown ones are ignored. With nothing new,
        /// the result is the default value, which callers test for.
        /// </summary>
        public ElementFieldGroups GetNewlyAddedGroups(List<string> groupList)
        {
            ElementFieldGroups groups = default(ElementFieldGroups);
            foreach (string group in groupList)
            {
                if (!_filterSelected.Groups.Contains(group))
                {
                    if (group == "Architectural")
                    {
                        groups |= ElementFieldGroups.Architectural;
                    }
                    if (group == "Common")
                    {
                        groups |= ElementFieldGroups.Common;
                    }
                    if (group == "Host")
                    {
                        groups |= ElementFieldGroups.Host;
                    }
                    if (group == "Mechanical")
                    {
                        groups |= ElementFieldGroups.Mechanical;
                    }
                    if (group == "Costs")
                    {
                        groups |= ElementFieldGroups.Cost;
                    }
                    if (group == "Assembly")
                    {
                        groups |= ElementFieldGroups.Assembly;
                    }
                }
            }
            return groups;
        }
        /// <summary>
        /// Same mapping without the new-only check: [Host, Assembly] gives Host | Assembly, and an
        /// empty list gives the default value.
        /// </summary>
        public ElementFieldGroups GetAllGroups(List<string> groupList)
        {
            ElementFieldGroups groups = default(ElementFieldGroups);
            foreach (string group in groupList)
            {
                if (group == "Architectural")
                {
                    groups |= ElementFieldGroups.Architectural;
                }
                if (group == "Common")
                {
                    groups |= ElementFieldGroups.Common;
                }
                if (group == "Host")
                {
                    groups |= ElementFieldGroups.Host;
                }
                if (group == "Mechanical")
                {
                    groups |= ElementFieldGroups.Mechanical;
                }
                if (group == "Costs")
                {
                    groups |= ElementFieldGroups.Cost;
                }
                if (group == "Assembly")
                {
                    groups |= ElementFieldGroups.Assembly;
                }
            }
            return groups;
        }

        /// <summary>
        /// Opens the grouping dialog on a freshly read filter. On OK, sort, filters and current
        /// cell are saved first, because UpdateTree rebuilds the tree and the grid from scratch.
        /// Then the new grouping fields are read, the tree rebuilt, the events raised and the saved
        /// state replayed. On cancel only BeforeConfigure has run.
        /// </summary>
        protected virtual void buttonConfigureGrouping_Click(object sender, EventArgs e)
        {
            BeforeConfigure?.Invoke(sender, e);
            ConfigureGroupingOK = false;
            _controler.GetFilter(out _filter, out _filterSelected);
            var form = new LanmeNo.Revit.Extentions.Forms.FormConfgirueFilter(_filter, _filterSelected, ((Button)sender).Text);
            form.ShowDialog();
            if (form.DialogResult == DialogResult.OK)
            {
                CollectUiData();
                _groupFields = _filter.DeserializeSelected().Fields;
                UpdateTree();
                ConfigureGroupingOK = true;
                AfterConfigure?.Invoke(sender, e);
                // This event receives the data table as its sender.
                AfterConfigureQuantity?.Invoke(_dataTable, e);
                SetUiData();
            }
        }

        /// <summary>
        /// Snapshot taken before a rebuild: clones of Sort and RowFilter, plus the first selected
        /// cell's position, or -1/-1 when nothing is selected.
        /// </summary>
        public void CollectUiData()
        {
            _sortTmp = LanmeNo.Utilities.StringUtils.Clone(Sort);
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
        /// Replays the snapshot in the order the rebuild needs. The tree path comes first, since
        /// selecting a node rebuilds the grid. Then come the cell filter and the sort, which both
        /// work on the rows already shown. Last is the current cell, if its indexes still exist.
        /// The snapshot and the saved cell are cleared afterwards.
        /// </summary>
        public void SetUiData()
        {
            try
            {
                if (_rowFilterTmp.Count > 0)
                {
                    RowFilter = KeyValue.Clone(_rowFilterTmp);
                    // Clears the guard so SetData can run for this replay.
                    DataSettingsStarted = false;
                    SetData();
                    // The path is reselected, so later selections update RowFilter again.
                    DataSettingsStarted = false;
                }
                try
                {
                    if (RowFilterGrid.Count > 0)
                    {
                        FilterByCells(RowFilterGrid);
                    }
                }
                catch { }
                if (_sortTmp.Count > 0)
                {
                    Sort = LanmeNo.Utilities.StringUtils.Clone(_sortTmp);
                    SortDataGridView(Sort);
                }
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

        /// <summary>
        /// Three ways to build the tree: a tree view controller gets the grouping fields and builds
        /// it itself. Without a controller, an empty clash map gives the grouping tree and a
        /// non-empty one gives the clash tree.
        /// </summary>
        public virtual void UpdateTree()
        {
            if (treeViewController == null)
            {
                if (ElementsDictionary == null || (ElementsDictionary != null && ElementsDictionary.Count == 0))
                {
                    // Nodes and row lists are cleared together so no stale node keeps rows.
                    _treeRows.Clear();
                    treeView.Nodes.Clear();
                    treeView.BeginUpdate();
                    TreeNode rootNode = null;
                    // Root caption is TreeViewRootName if set, otherwise the project name,
                    // otherwise the localized document caption.
                    if (string.IsNullOrEmpty(TreeViewRootName))
                    {
                        if (_docH != null && _docH.Doc != null && _docH.Doc.ProjectInformation != null && !string.IsNullOrEmpty(_docH.Doc.ProjectInformation.Name))
                        {
                            rootNode = treeView.Nodes.Add(_docH.Doc.ProjectInformation.Name);
                        }
                        else
                        {
                            rootNode = treeView.Nodes.Add(Ac.Mui.Localization.GetString("globalCaptionDocument"));
                        }
                    }
                    else
                    {
                        rootNode = treeView.Nodes.Add(TreeViewRootName);
                    }
                    if (SortTreeView)
                    {
                        try
                        {
                            string sortString = LanmeNo.Revit.Extentions.Utilities.DataSetUtilities.GetSortString4DataView(_groupFields);
                            _dataTable.DefaultView.Sort = sortString;
                        }
                        catch { }
                    }
                    // Walks the default view, so its current filter and sort decide which rows
                    // enter the tree and in what order. Each row descends one level per grouping
                    // field present in the table and is recorded at the deepest node reached.
                    // Example: fields [Level, Category] and a row with Level 1 and Walls ends
                    // under root → Level 1 → Walls. With no grouping fields, every row is recorded
                    // at the root.
                    foreach (DataRowView rowView in _dataTable.DefaultView)
                    {
                        DataRow row = rowView.Row;
                        TreeNode parentNode = rootNode;
                        foreach (string field in _groupFields)
                        {
                            if (_dataTable.Columns.Contains(field))
                            {
                                object value = row[field];
                                TreeNode fieldNode = null;
                                foreach (TreeNode node in parentNode.Nodes)
                                {
                                    var tag = node.Tag as BidBrowserTreeViewTag;
                                    // Siblings are matched on the tagged raw value with
                                    // object.Equals. Values of different types therefore never
                                    // share a node, while DBNull values all share one.
                                    if (value.Equals(tag.FieldValue))
                                    {
                                        fieldNode = node;
                                        break;
                                    }
                                }
                                if (fieldNode == null)
                                {
                                    // DBNull is not null but prints as an empty string, so it also
                                    // gets the empty caption.
                                    if (value == null || string.IsNullOrEmpty(value.ToString()))
                                    {
                                        fieldNode = parentNode.Nodes.Add(LanmeNo.Revit.Extentions.Utilities.TranslationUtilities.GetMessageText("globalCaptionEmptyPlus"));
                                    }
                                    else
                                    {
                                        fieldNode = parentNode.Nodes.Add(value.ToString());
                                    }
                                    // The tag keeps field name and raw value so later rows can
                                    // find this node.
                                    fieldNode.Tag = new BidBrowserTreeViewTag(field, value, null);
                                }
                                parentNode = fieldNode;
                            }
                        }
                        if (!_treeRows.ContainsKey(parentNode))
                        {
                            _treeRows.Add(parentNode, new List<DataRow>());
                        }
                        _treeRows[parentNode].Add(row);
                    }
                    treeView.EndUpdate();
                    // Selecting the root fires AfterSelect, which fills the grid with every row.
                    rootNode.Expand();
                    treeView.SelectedNode = rootNode;
                    if (SortTreeView)
                    {
                        // Removes the temporary grouping sort from the default view.
                        _dataTable.DefaultView.Sort = "";
                    }
                }
                else
                {
                    if (_groupFields != null)
                    {
                        // Grouping fields are cleared for the clash tree, so GetTmpTable adds no
                        // grouping columns and ShowTmpTable colors none.
                        _groupFields.Clear();
                    }
                    // The clash tree is built only when the tree is empty; later calls, such as
                    // the one after a deletion, keep the existing nodes.
                    if (treeView.Nodes.Count == 0)
                    {
                        // Until the switch checkbox exists, the tree is grouped by each element's
                        // own space.
                        if (_checkBoxInverseTreeDependence == null)
                        {
                            CreateTreeByDocumentCategoryElementDependence();
                        }
                        else if (_checkBoxInverseTreeDependence.Checked)
                        {
                            CreateTreeByDocumentCategoryClashElementElement();
                        }
                        else
                        {
                            CreateTreeByDocumentCategoryElementDependence();
                        }
                    }
                    treeView.EndUpdate();
                    // Selects the root when nothing is selected, which fills the grid; otherwise
                    // only expands the current node.
                    if (treeView.Nodes.Count > 0 && treeView.SelectedNode == null)
                    {
                        treeView.SelectedNode = treeView.Nodes[0];
                    }
                    else if (treeView.SelectedNode != null)
                    {
                        treeView.SelectedNode.Expand();
                    }
                    if (SortTreeView)
                    {
                        _dataTable.DefaultView.Sort = "";
                    }
                }
            }
            else
            {
                treeViewController.UpdateTree(_groupFields);
            }
        }

        /// <summary>
        /// Linear scan of the default view for the first row whose Column_Code value equals code by
        /// object.Equals, so the column must hold strings. Rows where the read throws are skipped.
        /// </summary>
        public DataRow GetDataRowByUniformatCode(string code)
        {
            foreach (DataRowView rowView in _dataTable.DefaultView)
            {
                DataRow row = rowView.Row;
                try
                {
                    if (row[Column_Code].Equals(code))
                    {
                        return row;
                    }
                }
                catch { }
            }
            return null;
        }

        /// <summary>
        /// Fills the grid for the selected node. Command nodes go to the host form's
        /// ITreeViewNodeCommandsProceeder, and nothing else happens. Otherwise the copy map is
        /// cleared and a new empty display table made. The tree-path filter is recomputed unless
        /// SetData is running. The rows of the node and all its descendants are copied in, and the
        /// table is bound before the events fire. Any exception is swallowed.
        /// </summary>
        public virtual void treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                if (e.Node.Tag is TreeViewNodeCommands)
                {
                    var proceeder = FindForm() as ITreeViewNodeCommandsProceeder;
                    if (proceeder != null)
                    {
                        proceeder.AfterSelect(ref dataGridView, e.Node);
                    }
                    return;
                }
                _newOldRows.Clear();
                DataTable tmpTable = GetTmpTable();
                if (!DataSettingsStarted)
                {
                    // Skipped while SetData walks a saved path, so the path being replayed is not
                    // overwritten.
                    SetRowFilter(e.Node);
                    if (_resetRowFilterGrid)
                    {
                        RowFilterGrid = new List<KeyValue>();
                        _resetRowFilterGrid = false;
                    }
                }
                ViewGridRows(tmpTable, e.Node);
                ShowTmpTable(tmpTable);
                TreeAfterSelect?.Invoke(sender, e);
                RowCountChanged?.Invoke(dataGridView.Rows.Count, null);
                if (SelectAllRowsAfterTreeViewSelectionChanged && dataGridView != null && dataGridView.Rows.Count > 0)
                {
                    SelectAllRows(sender, e);
                }
            }
            catch { }
        }

        /// <summary>
        /// Removes the rows whose Id is in the set from _dataTable and from the grid. Id must hold
        /// a boxed int; any other type throws out of the first loop. Removed rows become detached,
        /// so AddNodeRows skips them even though _treeRows and the nodes are left as they are.
        /// Errors while removing grid rows are swallowed.
        /// </summary>
        public void RemoveElementsFromDataTableTreeView(HashSet<long> ElementIdsForRemove)
        {
            if (ElementIdsForRemove != null && ElementIdsForRemove.Count > 0)
            {
                var rowsForRemove = new HashSet<DataRow>();
                foreach (DataRow row in _dataTable.Rows)
                {
                    if (ElementIdsForRemove.Contains((long)(int)row["Id"]) && !rowsForRemove.Contains(row))
                    {
                        rowsForRemove.Add(row);
                    }
                }
                if (rowsForRemove != null && rowsForRemove.Count > 0)
                {
                    foreach (DataRow row in rowsForRemove)
                    {
                        _dataTable.Rows.Remove(row);
                    }
                    // Commits the removals in the table.
                    _dataTable.AcceptChanges();
                }
                try
                {
                    var gridRowsForRemove = new HashSet<DataGridViewRow>();
                    foreach (DataGridViewRow gridRow in dataGridView.Rows)
                    {
                        if (ElementIdsForRemove.Contains((long)(int)gridRow.Cells["Id"].Value) && !gridRowsForRemove.Contains(gridRow))
                        {
                            gridRowsForRemove.Add(gridRow);
                        }
                    }
                    if (gridRowsForRemove != null && gridRowsForRemove.Count > 0)
                    {
                        foreach (DataGridViewRow gridRow in gridRowsForRemove)
                        {
                            dataGridView.Rows.Remove(gridRow);
                        }
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Adds rows to the grouping tree without clearing it. The first root node is reused, or
        /// one is created when the tree is empty. Each row of _dataTable, not only those in the
        /// view, descends the grouping levels as in UpdateTree. A row already recorded at the node
        /// it reaches is not added again.
        /// </summary>
        public void AddNewDataRowentryToTreeView()
        {
            treeView.BeginUpdate();
            TreeNode rootNode = null;
            if (treeView.Nodes == null || treeView.Nodes.Count == 0)
            {
                if (_docH != null && _docH.Doc != null && _docH.Doc.ProjectInformation != null && !string.IsNullOrEmpty(_docH.Doc.ProjectInformation.Name))
                {
                    rootNode = treeView.Nodes.Add(_docH.Doc.ProjectInformation.Name);
                }
                else
                {
                    rootNode = treeView.Nodes.Add(Ac.Mui.Localization.GetString("globalCaptionDocument"));
                }
            }
            else
            {
                rootNode = treeView.Nodes[0];
            }
            foreach (DataRow row in _dataTable.Rows)
            {
                TreeNode parentNode = rootNode;
                foreach (string field in _groupFields)
                {
                    if (_dataTable.Columns.Contains(field))
                    {
                        object value = row[field];
                        TreeNode fieldNode = null;
                        foreach (TreeNode node in parentNode.Nodes)
                        {
                            var tag = node.Tag as BidBrowserTreeViewTag;
                            if (value.Equals(tag.FieldValue))
                            {
                                fieldNode = node;
                                break;
                            }
                        }
                        if (fieldNode == null)
                        {
                            if (value == null || string.IsNullOrEmpty(value.ToString()))
                            {
                                fieldNode = parentNode.Nodes.Add(LanmeNo.Revit.Extentions.Utilities.TranslationUtilities.GetMessageText("globalCaptionEmptyPlus"));
                            }
                            else
                            {
                                fieldNode = parentNode.Nodes.Add(value.ToString());
                            }
                            fieldNode.Tag = new BidBrowserTreeViewTag(field, value, null);
                        }
                        parentNode = fieldNode;
                    }
                }
                if (!_treeRows.ContainsKey(parentNode))
                {
                    _treeRows.Add(parentNode, new List<DataRow>());
                }
                if (!_treeRows[parentNode].Contains(row))
                {
                    _treeRows[parentNode].Add(row);
                }
            }
            treeView.EndUpdate();
        }

        /// <summary>
        /// Finds the row whose hidden ZALTEZAElementHid ElementInfoCS has the given id. Only rows
        /// visible in the default view are searched, and rows without such an object are skipped.
        /// </summary>
        public DataRow GetDataRowByElementId(long elementId)
        {
            foreach (DataRowView rowView in _dataTable.DefaultView)
            {
                DataRow row = rowView.Row;
                try
                {
                    var elementInfo = row["ZALTEZAElementHid"] as ElementInfoCS;
                    if (elementInfo != null && elementInfo.Id == elementId)
                    {
                        return row;
                    }
                }
                catch { }
            }
            return null;
        }
        /// <summary>
        /// Same search keyed on the wrapped element's own id; an ElementInfoCS without an element
        /// throws and is skipped.
        /// </summary>
        public DataRow GetDataRowByElementIdEPP(int elementId)
        {
            foreach (DataRowView rowView in _dataTable.DefaultView)
            {
                DataRow row = rowView.Row;
                try
                {
                    var elementInfo = row["ZALTEZAElementHid"] as ElementInfoCS;
                    if (elementInfo != null && elementInfo.Element.Id.IntOrLong() == elementId)
                    {
                        return row;
                    }
                }
                catch { }
            }
            return null;
        }

        /// <summary>
        /// Turns the selected cells into column/value pairs kept in RowFilterGrid, so SetUiData can
        /// reapply them after a rebuild, then filters the grid by them.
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
            RowCountChanged?.Invoke(dataGridView.Rows.Count, null);
        }

        /// <summary>
        /// One pair per cell, in selection order, with the value as text; two cells of the same
        /// column give two pairs.
        /// </summary>
        private List<KeyValue> GetDictionary(List<DataGridViewCell> cells)
        {
            var result = new List<KeyValue>();
            foreach (DataGridViewCell cell in cells)
            {
                result.Add(new KeyValue(cell.OwningColumn.Name, cell.Value.ToString()));
            }
            return result;
        }

        /// <summary>
        /// Keeps a grid row when, in every column touched by the cells, its value equals one of the
        /// selected values there. Values within one column are alternatives, and all columns must
        /// match. Example: cells Level=L1, Level=L2 and Category=Walls keep rows on L1 or L2 whose
        /// category is Walls. The table is rebuilt from the rows now in the grid, so the filter
        /// narrows whatever the tree selection and earlier filters left.
        /// </summary>
        private void FilterByCells(List<DataGridViewCell> cells)
        {
            DataTable tmpTable = GetTmpTable();
            var columnMatches = new Dictionary<int, bool>(cells.Count);
            foreach (DataGridViewRow gridRow in dataGridView.Rows)
            {
                columnMatches.Clear();
                foreach (DataGridViewCell cell in cells)
                {
                    if (!columnMatches.ContainsKey(cell.ColumnIndex))
                    {
                        columnMatches.Add(cell.ColumnIndex, false);
                    }
                    if (gridRow.Cells[cell.ColumnIndex].Value.Equals(cell.Value))
                    {
                        columnMatches[cell.ColumnIndex] = true;
                    }
                }
                bool show = true;
                foreach (bool match in columnMatches.Values)
                {
                    if (!match)
                    {
                        show = false;
                        break;
                    }
                }
                DataRow row = ((DataRowView)gridRow.DataBoundItem).Row;
                DataRow oldRow = null;
                // The copy's source row is carried over to the new copy, and a grid row with no
                // entry is treated as its own source. Entries of dropped rows are removed.
                if (_newOldRows.ContainsKey(row))
                {
                    oldRow = _newOldRows[row];
                    _newOldRows.Remove(row);
                }
                else
                {
                    oldRow = row;
                }
                if (show)
                {
                    DataRow newRow = tmpTable.NewRow();
                    foreach (DataColumn column in tmpTable.Columns)
                    {
                        newRow[column.ColumnName] = row[column.ColumnName];
                    }
                    tmpTable.Rows.Add(newRow);
                    _newOldRows.Add(newRow, oldRow);
                }
            }
            ShowTmpTable(tmpTable);
        }
        /// <summary>
        /// Same rule as the cell overload, but columns are found by name and values are compared as
        /// text, so it also works from pairs saved before a rebuild.
        /// </summary>
        public void FilterByCells(List<KeyValue> filterData)
        {
            DataTable tmpTable = GetTmpTable();
            var columnMatches = new Dictionary<int, bool>(filterData.Count);
            foreach (DataGridViewRow gridRow in dataGridView.Rows)
            {
                columnMatches.Clear();
                foreach (KeyValue filterValue in filterData)
                {
                    DataGridViewColumn column = dataGridView.Columns[filterValue.Key];
                    if (!columnMatches.ContainsKey(column.Index))
                    {
                        columnMatches.Add(column.Index, false);
                    }
                    if (gridRow.Cells[column.Index].Value.ToString() == filterValue.Value)
                    {
                        columnMatches[column.Index] = true;
                    }
                }
                bool show = true;
                foreach (bool match in columnMatches.Values)
                {
                    if (!match)
                    {
                        show = false;
                        break;
                    }
                }
                DataRow row = ((DataRowView)gridRow.DataBoundItem).Row;
                DataRow oldRow = null;
                if (_newOldRows.ContainsKey(row))
                {
                    oldRow = _newOldRows[row];
                    _newOldRows.Remove(row);
                }
                else
                {
                    oldRow = row;
                }
                if (show)
                {
                    DataRow newRow = tmpTable.NewRow();
                    foreach (DataColumn column in tmpTable.Columns)
                    {
                        newRow[column.ColumnName] = row[column.ColumnName];
                    }
                    tmpTable.Rows.Add(newRow);
                    _newOldRows.Add(newRow, oldRow);
                }
            }
            ShowTmpTable(tmpTable);
        }

        /// <summary>
        /// Keeps the grid rows for which showRow returns true; a null predicate empties the grid.
        /// Every grid row must have an entry in _newOldRows, since the indexer throws otherwise.
        /// Copy columns that fail are left empty.
        /// </summary>
        public void FilterRows(ShowRow<object> showRow)
        {
            DataTable tmpTable = GetTmpTable();
            foreach (DataGridViewRow gridRow in dataGridView.Rows)
            {
                DataRow row = ((DataRowView)gridRow.DataBoundItem).Row;
                DataRow oldRow = _newOldRows[row];
                _newOldRows.Remove(row);
                if (showRow != null && showRow(row))
                {
                    DataRow newRow = tmpTable.NewRow();
                    foreach (DataColumn column in tmpTable.Columns)
                    {
                        try
                        {
                            newRow[column.ColumnName] = row[column.ColumnName];
                        }
                        catch { }
                    }
                    tmpTable.Rows.Add(newRow);
                    _newOldRows.Add(newRow, oldRow);
                }
            }
            ShowTmpTable(tmpTable);
        }

        /// <summary>
        /// Binds a display table to the grid. Without a display controller, a false
        /// RefreshDataNeeded skips this one binding and re-arms the flag. Otherwise the grid is
        /// unbound and rebound, tooltips and grouping-column colors are applied, and
        /// DataSourceChanged is raised. Column widths are re-fitted in every case.
        /// </summary>
        public virtual void ShowTmpTable(DataTable t)
        {
            if (_displayDTController == null)
            {
                if (!RefreshDataNeeded)
                {
                    RefreshDataNeeded = true;
                    return;
                }
                dataGridView.DataSource = null;
                GC.Collect();
                dataGridView.DataSource = t;
                if (ParameterData != null)
                {
                    ParameterData.SetToolTips(ref dataGridView);
                }
                foreach (string field in _groupFields)
                {
                    if (_dataTable.Columns.Contains(field))
                    {
                        dataGridView.Columns[field].DefaultCellStyle.BackColor = GlobalColorValues.GroupingParameter;
                    }
                }
                DataSourceChanged?.Invoke(dataGridView, new EventArgs());
            }
            else
            {
                _displayDTController.ShowTmpTable(t, RefreshDataNeeded, dataGridView, _groupFields, _dataTable, ParameterData, DataSourceChanged, _columnsWidths);
            }
            LanmeNo.Utilities.DgvUtils.SetAutoColumnWidths(dataGridView, null, 25, true);
        }

        /// <summary>
        /// Builds the empty display table. Grouping columns come first and are read-only. Then come
        /// the visible columns in their listed order, or all remaining table columns in table order
        /// when no list is set. Example: grouping [Level] and visible [Name, Level, Cost] give
        /// Level (read-only), Name, Cost. Names missing from _dataTable are left out.
        /// </summary>
        public virtual DataTable GetTmpTable()
        {
            if (_displayDTController == null)
            {
                var tmpTable = new DataTable();
                foreach (string field in _groupFields)
                {
                    if (_dataTable.Columns.Contains(field) && !tmpTable.Columns.Contains(field))
                    {
                        tmpTable.Columns.Add(field, _dataTable.Columns[field].DataType).ReadOnly = true;
                    }
                }
                if (_visibleColumns != null)
                {
                    foreach (string columnName in _visibleColumns)
                    {
                        if (ExtensionMethods.Contains(_dataTable.Columns, columnName, true) && !_groupFields.Contains(columnName) && !ExtensionMethods.Contains(tmpTable.Columns, columnName, true))
                        {
                            tmpTable.Columns.Add(columnName, _dataTable.Columns[columnName].DataType);
                        }
                    }
                }
                else
                {
                    foreach (DataColumn column in _dataTable.Columns)
                    {
                        if (!_groupFields.Contains(column.ColumnName) && !tmpTable.Columns.Contains(column.ColumnName))
                        {
                            tmpTable.Columns.Add(column.ColumnName, column.DataType);
                        }
                    }
                }
                return tmpTable;
            }
            return _displayDTController.GetTmpTable(_dataTable, _groupFields, _visibleColumns);
        }

        /// <summary>
        /// Selects every grid row when the option is on. SelectingAllRows is true only while
        /// SelectAll runs, and the select-column events bracket the call.
        /// </summary>
        public void SelectAllRows(object sender, TreeViewEventArgs e)
        {
            if (SelectAllRowsAfterTreeViewSelectionChanged && dataGridView != null && dataGridView.Rows.Count > 0)
            {
                try
                {
                    BeforeSelectColumns?.Invoke(sender, e);
                    SelectingAllRows = true;
                    dataGridView.SelectAll();
                    SelectingAllRows = false;
                    AfterSelectColumns?.Invoke(sender, e);
                }
                catch { }
            }
        }

        /// <summary>
        /// Copies the rows of a node and all its descendants into t. By default children come
        /// before the node; with a display controller the node comes before its children. Example:
        /// a root with rows r and children A (a1) and B (b1) gives a1, b1, r by default and r, a1,
        /// b1 with a controller.
        /// </summary>
        public virtual void ViewGridRows(DataTable t, TreeNode node)
        {
            bool childrenFirst = true;
            try
            {
                if (_displayDTController != null)
                {
                    childrenFirst = false;
                }
            }
            catch { }
            if (childrenFirst)
            {
                foreach (TreeNode childNode in node.Nodes)
                {
                    ViewGridRows(t, childNode);
                }
                AddNodeRows(t, node);
            }
            else
            {
                AddNodeRows(t, node);
                foreach (TreeNode childNode in node.Nodes)
                {
                    ViewGridRows(t, childNode);
                }
            }
        }
        /// <summary>
        /// Copies each live row recorded for the node into t, using only the columns t has, and
        /// maps the copy back to its source. Deleted and detached rows are skipped.
        /// </summary>
        private void AddNodeRows(DataTable t, TreeNode node)
        {
            if (_treeRows.ContainsKey(node))
            {
                foreach (DataRow row in _treeRows[node])
                {
                    if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
                    {
                        DataRow newRow = t.NewRow();
                        foreach (DataColumn column in t.Columns)
                        {
                            newRow[column.ColumnName] = row[column.ColumnName];
                        }
                        _newOldRows.Add(newRow, row);
                        t.Rows.Add(newRow);
                    }
                }
            }
        }

        /// <summary>
        /// Shows the distinct values of the selected visible columns and filters the grid by the
        /// ones picked. Each column is filled on its own, so row i holds the i-th smallest distinct
        /// value of each column, and shorter columns leave empty cells below. Example: Level has
        /// L1, L2, L3 and Category only Walls, which gives three rows with Walls only in the first.
        /// </summary>
        private void miDistinctValues_Click(object sender, EventArgs e)
        {
            var selectedColumns = dataGridView.SelectedCells.Cast<DataGridViewCell>()
                .Where(cell => cell.OwningColumn.Visible)
                .Select(cell => cell.OwningColumn)
                .Distinct();
            var distinctTable = new DataTable();
            var headers = new Dictionary<string, string>();
            foreach (DataGridViewColumn column in dataGridView.Columns)
            {
                if (selectedColumns.Contains(column) && !ExtensionMethods.Contains(distinctTable.Columns, column.Name, true))
                {
                    distinctTable.Columns.Add(column.Name, column.ValueType);
                    headers.Add(column.Name, column.HeaderText);
                }
            }
            foreach (DataGridViewColumn column in selectedColumns)
            {
                // Only visible grid rows with a value count, and values are sorted before
                // duplicates are removed.
                var values = dataGridView.Rows.Cast<DataGridViewRow>()
                    .Where(row => row.Visible && row.Cells[column.Index].Value != DBNull.Value)
                    .OrderBy(row => row.Cells[column.Index].Value)
                    .Select(row => row.Cells[column.Index].Value)
                    .Distinct();
                int rowIndex = 0;
                foreach (object value in values)
                {
                    DataRow row;
                    if (rowIndex < distinctTable.Rows.Count)
                    {
                        row = distinctTable.Rows[rowIndex];
                    }
                    else
                    {
                        row = distinctTable.NewRow();
                        distinctTable.Rows.Add(row);
                    }
                    row[column.Name] = value;
                    rowIndex++;
                }
            }
            var form = new DistinctValuesForm(distinctTable, headers);
            // 120 per column, applied only when that is wider than 300 and narrower than this
            // control.
            double width = distinctTable.Columns.Count * 120;
            if (width < Width && width > 300d)
            {
                form.Width = (int)width;
            }
            form.ShowDialog();
            if (form.DialogResult == DialogResult.OK)
            {
                // Each picked value is replaced by the first grid cell in the same column holding
                // it, so the filter can compare grid cells; RowFilterGrid keeps the pairs for
                // replay.
                var cells = new List<DataGridViewCell>();
                foreach (DataGridViewCell selectedCell in form.SelectedCells)
                {
                    foreach (DataGridViewRow gridRow in dataGridView.Rows)
                    {
                        if (selectedCell.Value.Equals(gridRow.Cells[selectedCell.OwningColumn.Name].Value))
                        {
                            cells.Add(gridRow.Cells[selectedCell.OwningColumn.Name]);
                            break;
                        }
                    }
                }
                RowFilterGrid = GetDictionary(cells);
                FilterByCells(cells);
            }
            RowCountChanged?.Invoke(dataGridView.Rows.Count, null);
        }

        private void dataGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }

        /// <summary>
        /// Writes every column of the edited display row back to its source row, so grid edits
        /// reach _dataTable. A column that cannot be written is skipped, and rows without a mapped
        /// source are left alone.
        /// </summary>
        private void dataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
            {
                DataRow row = ((DataRowView)dataGridView.Rows[e.RowIndex].DataBoundItem).Row;
                if (_newOldRows.ContainsKey(row))
                {
                    DataRow oldRow = _newOldRows[row];
                    foreach (DataColumn column in row.Table.Columns)
                    {
                        try
                        {
                            oldRow[column.ColumnName] = row[column.ColumnName];
                        }
                        catch { }
                    }
                }
            }
        }

        /// <summary>
        /// Change Value and Select Column start disabled and are enabled only for a selection
        /// within one column. Change Value also needs a writable column and no read-only selected
        /// cell. When the delete item is visible, ElementInfoControler sets its state.
        /// </summary>
        private void cmGrid_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            List<DataGridViewColumn> columns = GetSelectedColumns();
            menuItemChangeValue.Enabled = false;
            menuItemSelectColumn.Enabled = false;
            if (columns.Count == 1)
            {
                menuItemSelectColumn.Enabled = true;
                if (!columns[0].ReadOnly)
                {
                    menuItemChangeValue.Enabled = true;
                }
            }
            if (menuItemDeleteRows != null && menuItemDeleteRows.Visible)
            {
                ElementInfoControler.EnableElementDeleteMenu(ref menuItemDeleteRows, dataGridView, _docH.UiApp);
            }
            foreach (DataGridViewCell cell in dataGridView.SelectedCells)
            {
                if (cell.ReadOnly)
                {
                    menuItemChangeValue.Enabled = false;
                    return;
                }
            }
        }

        /// <summary>
        /// With no custom handler, asks for one value, seeding the dialog from the first selected
        /// cell, and writes it into every writable selected cell. When the grid is sorted by that
        /// column, the sort is lifted during the writes so the selected rows keep their places,
        /// then restored with the same cells reselected. The analytics event is sent whether or not
        /// a value was written.
        /// </summary>
        public virtual void miChangeValue_Click(object sender, EventArgs e)
        {
            if (changeValueCustom == null)
            {
                if (dataGridView.SelectedCells.Count > 0)
                {
                    var form = new FormGetValue(Ac.Mui.Localization.GetString("menuItemChangeValue"), dataGridView.SelectedCells[0]);
                    form.ShowDialog();
                    if (form.DialogResult == DialogResult.OK)
                    {
                        string sort = "";
                        var selectedPrior = new List<Tuple<DataRow, string>>();
                        IfColumnSortedBeforeChange(dataGridView, out sort, out selectedPrior);
                        foreach (DataGridViewCell cell in dataGridView.SelectedCells)
                        {
                            if (!cell.ReadOnly)
                            {
                                cell.Value = form.ReturnValue;
                            }
                        }
                        IfColumnSortedAfterChange(dataGridView, sort, selectedPrior);
                        buttonExport2Excel.Focus();
                    }
                }
            }
            else
            {
                changeValueCustom(dataGridView);
            }
            LanmeNo.DataAnalytics.GoogleAnalytics.Ga4Helper.SendSuccessEventToGa("ModifyFamiliesFormChangeValueClick", "None");
        }

        /// <summary>
        /// Deletes the set from the current document only when it is non-empty; errors are
        /// swallowed.
        /// </summary>
        private void DeleteElements(ElementSet elementSetForDelete)
        {
            try
            {
                if (elementSetForDelete != null && elementSetForDelete.Size > 0 && _docH != null)
                {
                    LanmeNo.ElementUtils.DocumentUtils.DeleteElement(_docH.Doc, elementSetForDelete);
                }
            }
            catch { }
        }

        /// <summary>
        /// When the grid is shorter than the tree, the grouping button's bottom margin grows by the
        /// difference: a tree of 330 and a grid of 300 give a margin of 30.
        /// </summary>
        private void BidBrowser_Load(object sender, EventArgs e)
        {
            try
            {
                if (dataGridView.Height != treeView.Height && dataGridView.Height < treeView.Height)
                {
                    buttonConfigureGrouping.Margin = new Padding(buttonConfigureGrouping.Margin.Left, buttonConfigureGrouping.Margin.Top, buttonConfigureGrouping.Margin.Right, treeView.Height - dataGridView.Height);
                }
            }
            catch { }
        }

        private void dataGridView_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
        }

        /// <summary>
        /// Replaces the table without rebuilding the tree; _treeRows keeps rows of the old table
        /// until UpdateTree runs.
        /// </summary>
        public void SetDataTable(DataTable dataTable)
        {
            _dataTable = dataTable;
        }

        /// <summary>
        /// Asks for sort columns through a filter built from the grid's columns, applies them and
        /// puts the current cell back. The saved cell is cleared in every case.
        /// </summary>
        private void miSort_Click(object sender, EventArgs e)
        {
            var sortControler = new BidBrowserSortControler(dataGridView);
            ElementFilter filter = null;
            ElementFilterSelected filterSelected = null;
            sortControler.GetFilter(out filter, out filterSelected);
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
            var form = new LanmeNo.Revit.Extentions.Forms.FormConfgirueFilter(filter, filterSelected, Ac.Mui.Localization.GetString("message052"));
            form.ShowDialog();
            if (form.DialogResult == DialogResult.OK)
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

        /// <summary>
        /// Sorts the rows now bound to the grid. By default the bound table's view is sorted with a
        /// sort string built from fields, its rows are copied in that order into a new display
        /// table, and fields is stored as Sort. With a SortDataEvent subscriber, the subscriber
        /// fills the new table and the row map instead. Any failure empties Sort.
        /// </summary>
        public void SortDataGridView(List<string> fields)
        {
            try
            {
                DataTable source = dataGridView.DataSource as DataTable;
                Dictionary<DataRow, DataRow> sourceRows = new Dictionary<DataRow, DataRow>(_newOldRows);
                _newOldRows.Clear();
                if (source != null)
                {
                    DataTable tmpTable = GetTmpTable();
                    if (SortDataEvent == null)
                    {
                        DataView view = source.DefaultView;
                        view.Sort = LanmeNo.Revit.Extentions.Utilities.DataSetUtilities.GetSortString4DataView(fields);
                        Sort = fields;
                        foreach (DataRowView rowView in view)
                        {
                            DataRow newRow = tmpTable.NewRow();
                            foreach (DataColumn column in source.Columns)
                            {
                                if (tmpTable.Columns.Contains(column.ColumnName))
                                {
                                    newRow[column.ColumnName] = rowView[column.ColumnName];
                                }
                            }
                            tmpTable.Rows.Add(newRow);
                            _newOldRows.Add(newRow, sourceRows.ContainsKey(rowView.Row) ? sourceRows[rowView.Row] : rowView.Row);
                        }
                    }
                    else
                    {
                        var args = new BidBrowserSortDataEventArgs(source, tmpTable, fields, _newOldRows);
                        SortDataEvent(this, args);
                    }
                    ShowTmpTable(tmpTable);
                }
            }
            catch (Exception)
            {
                Sort = new List<string>();
            }
        }

        /// <summary>
        /// Re-selects the tree node named by RowFilter after a rebuild. It runs once until
        /// DataSettingsStarted is cleared, and only when the tree has exactly one root. If the path
        /// cannot be followed to its end, RowFilter is emptied and the root selected.
        /// </summary>
        public void SetData()
        {
            if (DataSettingsStarted)
            {
                return;
            }
            DataSettingsStarted = true;
            if (treeView.Nodes == null)
            {
                return;
            }
            if (treeView.Nodes.Count != 1)
            {
                return;
            }
            bool allNodesFound = false;
            int index = 0;
            ExpandNodes(treeView.Nodes[0], ref index, ref allNodesFound);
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
        /// Follows RowFilter values down from node, one level per value, and expands each match. A
        /// node matches on its text, or on the empty caption for an empty value. When all values
        /// are used, the node reached is selected. Example: [L1, Walls] selects root → L1 → Walls;
        /// if Walls is missing, allNodesFound comes back false and SetData falls back to the root.
        /// </summary>
        private void ExpandNodes(TreeNode node, ref int index, ref bool allNodesFound)
        {
            if (RowFilter.Count <= index)
            {
                treeView.SelectedNode = node;
                treeView.Focus();
                return;
            }
            bool found = false;
            foreach (TreeNode childNode in node.Nodes)
            {
                if (childNode.Text == RowFilter[index].Value.ToString() || (childNode.Text == LanmeNo.Revit.Extentions.Utilities.TranslationUtilities.GetMessageText("globalCaptionEmptyPlus") && string.IsNullOrEmpty(RowFilter[index].Value.ToString())))
                {
                    childNode.Expand();
                    index++;
                    allNodesFound = true;
                    found = true;
                    ExpandNodes(childNode, ref index, ref allNodesFound);
                    break;
                }
            }
            // A level that matched counts only when everything below it matched as well.
            if (!(found & allNodesFound))
            {
                allNodesFound = false;
            }
        }

        /// <summary>
        /// Works out RowFilter for a selected node by asking, in turn, the host form as
        /// IBidBrowserForm, the host form's sort-filter controller, then SetRowFilterEvent
        /// subscribers. The first one available decides. With none, RowFilter is emptied.
        /// </summary>
        private void SetRowFilter(TreeNode node)
        {
            Form form = FindForm();
            var bidBrowserForm = form as IBidBrowserForm;
            if (bidBrowserForm != null)
            {
                bidBrowserForm.SetRowFilter(node);
                return;
            }
            var sortFilterForm = form as IBidBrowserSortFilter2;
            if (sortFilterForm != null && sortFilterForm.SortFilterController != null)
            {
                sortFilterForm.SortFilterController.SetRowFilter(this, node);
                return;
            }
            if (SetRowFilterEvent != null)
            {
                var args = new ListOfObjectsEventArgs(new List<object> { node });
                SetRowFilterEvent(this, args);
                return;
            }
            RowFilter.Clear();
        }

        /// <summary>
        /// Records that the grid sorted itself and saves the selected cell for the header click
        /// handler.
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
        /// Acts only when a Sorted event came before this click. Sort becomes the clicked column
        /// alone, a SortDataEvent subscriber rebuilds the display table and the row map, and the
        /// saved cell is restored. The flag and the saved cell are reset afterwards.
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
                        DataTable source = dataGridView.DataSource as DataTable;
                        _newOldRows.Clear();
                        if (source != null)
                        {
                            DataTable tmpTable = GetTmpTable();
                            var args = new BidBrowserSortDataEventArgs(source, tmpTable, Sort, _newOldRows);
                            SortDataEvent(this, args);
                            ShowTmpTable(args.Temporary);
                        }
                    }
                    SetCurrentCell();
                }
                catch (Exception) { }
                ColumnIndex = -1;
                RowIndex = -1;
                GC.Collect();
                sorted = false;
            }
        }

        /// <summary>
        /// Restores the saved cell if there is one, and always clears the saved indexes, even when
        /// the cell no longer exists.
        /// </summary>
        private void SetCurrentCell()
        {
            if (ColumnIndex >= 0 && RowIndex >= 0)
            {
                try
                {
                    dataGridView.CurrentCell = dataGridView.Rows[RowIndex].Cells[ColumnIndex];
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
        /// A user click on the tree lets later selections recompute RowFilter and drop the cell
        /// filter.
        /// </summary>
        private void treeView_MouseClick(object sender, MouseEventArgs e)
        {
            DataSettingsStarted = false;
            _resetRowFilterGrid = true;
        }

        /// <summary>
        /// Groups elements by host and makes one assembly per host. A selection within one row, or
        /// a single cell, uses every grid row, not only the selected one. Otherwise the selected
        /// rows plus the rows of any other selected cells are used.
        /// </summary>
        public void menuItemCreateAssembly_Click(object sender, EventArgs e)
        {
            string nameTemplate = "";
            if (dataGridView.SelectedRows.Count == 1 || dataGridView.SelectedCells.Count == 1 || IsSelectedCellsOnSameRow(dataGridView.SelectedCells))
            {
                var elements = new List<ElementInfoCS>();
                foreach (DataGridViewRow row in dataGridView.Rows)
                {
                    elements.Add(row.Cells["ZALTEZAElementHid"].Value as ElementInfoCS);
                }
                GroupByHostIdAndCreateAssemblystFromElementInfo(elements, nameTemplate);
                return;
            }
            if (dataGridView.SelectedRows.Count > 1 || !IsSelectedCellsOnSameRow(dataGridView.SelectedCells))
            {
                var elements = new List<ElementInfoCS>();
                var rowIndexes = new List<int>();
                foreach (DataGridViewRow row in dataGridView.SelectedRows)
                {
                    elements.Add(row.Cells["ZALTEZAElementHid"].Value as ElementInfoCS);
                    rowIndexes.Add(row.Index);
                }
                foreach (DataGridViewCell cell in dataGridView.SelectedCells)
                {
                    if (!rowIndexes.Contains(cell.RowIndex))
                    {
                        elements.Add(cell.OwningRow.Cells["ZALTEZAElementHid"].Value as ElementInfoCS);
                    }
                }
                GroupByHostIdAndCreateAssemblystFromElementInfo(elements, nameTemplate);
            }
        }

        /// <summary>
        /// True when all selected cells lie in one row, and also for an empty selection.
        /// </summary>
        private bool IsSelectedCellsOnSameRow(DataGridViewSelectedCellCollection dataGridViewSelectedCellCollection)
        {
            int rowIndex = -1;
            foreach (DataGridViewCell cell in dataGridViewSelectedCellCollection)
            {
                if (rowIndex != -1)
                {
                    if (cell.RowIndex == rowIndex)
                    {
                        continue;
                    }
                    return false;
                }
                rowIndex = cell.RowIndex;
            }
            return true;
        }

        /// <summary>
        /// Creates one assembly per host id, in host id order, inside a single transaction whose
        /// failure preprocessor hides creation messages. The user first picks a host parameter
        /// whose value names each assembly; cancelling stops before any transaction starts. A
        /// second pass then applies the names as assembly type names.
        /// </summary>
        private void GroupByHostIdAndCreateAssemblystFromElementInfo(List<ElementInfoCS> elementsForAssemblies, string nameTemplate)
        {
            var assemblyController = new AssemblyCreationController();
            // HostID is text, so ordering is by string: 10 sorts before 9.
            var groups = elementsForAssemblies.GroupBy(element => element.HostID).OrderBy(g => g.Key);
            int assemblyIndex = 1;
            Definition hostParameterDefinition = FindHostElementsParameters(elementsForAssemblies);
            if (hostParameterDefinition == null)
            {
                return;
            }
            int createdCount = 0;
            var assemblyNames = new Dictionary<AssemblyInstance, string>();
            var transaction = new Transaction(_docH.Doc);
            transaction.SetName("Create Assembly Instance");
            FailureHandlingOptions options = transaction.GetFailureHandlingOptions();
            options.SetFailuresPreprocessor(new NewAssemblyCreatedMessageSwallower());
            options.SetClearAfterRollback(true);
            transaction.SetFailureHandlingOptions(options);
            transaction.Start();
            foreach (var group in groups)
            {
                ElementId categoryId = null;
                var elementIds = new List<ElementId>();
                int hostId;
                string assemblyName = "";
                // Groups whose host id is not a number get no host, no name and no category, but
                // their elements still go into the assembly.
                if (int.TryParse(group.Key, out hostId))
                {
                    ElementId hostElementId = ElementIdWrapper.Create((long)hostId);
                    Element host = CollectorUtils.GetElement(_docH.Doc, hostElementId);
                    if (hostParameterDefinition != null)
                    {
                        Parameter parameter = ParameterUtilsAc.GetParameter(host, hostParameterDefinition);
                        // The name comes from the chosen parameter of the host. Doubles go through
                        // MyUnit.CovertFromApiWithRounding, Yes/No integers become true or false,
                        // and other integers become their number. Element ids give the referenced
                        // element's name; a negative id, or a host without the parameter, gives an empty name.
                        switch (parameter?.StorageType)
                        {
                            case StorageType.Double:
                                assemblyName = MyUnit.CovertFromApiWithRounding(parameter, false).ToString();
                                break;
                            case StorageType.String:
                                assemblyName = parameter.AsString();
                                break;
                            case StorageType.Integer:
                                if (parameter.Definition.GetDataType() == SpecTypeId.Boolean.YesNo)
                                {
                                    assemblyName = parameter.AsInteger() > 0 ? "true" : "false";
                                }
                                else
                                {
                                    assemblyName = parameter.AsInteger().ToString();
                                }
                                break;
                            case StorageType.ElementId:
                                ElementId valueId = parameter.AsElementId();
                                if (valueId != null && valueId.IntOrLong() >= 0L)
                                {
                                    assemblyName = CollectorUtils.GetElement(_docH.Doc, valueId).Name;
                                }
                                else
                                {
                                    assemblyName = "";
                                }
                                break;
                        }
                    }
                    if (host != null && host.Category != null)
                    {
                        categoryId = host.Category.Id;
                    }
                    // A host id of -1 skips the whole group; otherwise the host is added first to
                    // the assembly members.
                    if (hostElementId == null || hostElementId.IntOrLong() == -1L)
                    {
                        continue;
                    }
                    elementIds.Add(hostElementId);
                }
                // Members whose Id read throws or equals -1 are left out.
                foreach (ElementInfoCS elementInfo in group)
                {
                    long id = -1L;
                    try
                    {
                        id = elementInfo.Id;
                    }
                    catch
                    {
                        continue;
                    }
                    ElementId elementId = ElementIdWrapper.Create(id);
                    if (elementId != null && elementId.IntOrLong() != -1L)
                    {
                        elementIds.Add(elementId);
                    }
                }
                if (assemblyController.CreateAssembly(elementIds, categoryId, _docH.Doc, assemblyName, ref assemblyIndex, ref assemblyNames))
                {
                    createdCount++;
                }
            }
            // The creations are committed before names are set, and the same transaction object is
            // started again for the renames.
            transaction.Commit();
            transaction.Start();
            foreach (var assemblyEntry in assemblyNames)
            {
                string typeName = assemblyEntry.Value;
                int suffix = 1;
                // Retries with a growing suffix until the name is accepted: if L1 is taken, L11 is
                // tried, then L12. Blank names leave the type name unchanged, and so do names
                // Revit refuses whatever the suffix.
                while (true)
                {
                    try
                    {
                        if (!string.IsNullOrWhiteSpace(typeName))
                        {
                            assemblyEntry.Key.AssemblyTypeName = typeName;
                        }
                        break;
                    }
                    catch (Exception)
                    {
                        if (!NamingUtils.IsValidName(typeName))
                        {
                            break;
                        }
                        typeName = assemblyEntry.Value + suffix.ToString();
                        suffix++;
                    }
                }
            }
            transaction.Commit();
            if (createdCount != 0)
            {
                // Reported only when at least one assembly was created.
                MessageBox.Show(createdCount.ToString() + " assembly(-s) created.", Ac.Mui.Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Lists the parameter names of the first element's host, sorted, and lets the user pick
        /// one; the picked index refers to the sorted list. Returns the definition of the first
        /// host parameter with that name. Returns null when the host id is missing or not a number,
        /// or when the dialog is cancelled. The element list must not be empty.
        /// </summary>
        private Definition FindHostElementsParameters(List<ElementInfoCS> elementsForAssemblies)
        {
            int hostId;
            if (elementsForAssemblies.First().HostID != null && int.TryParse(elementsForAssemblies.First().HostID, out hostId))
            {
                ElementId hostElementId = ElementIdWrapper.Create((long)hostId);
                Element host = CollectorUtils.GetElement(_docH.Doc, hostElementId);
                var parameterNames = new List<string>();
                foreach (Parameter parameter in ParameterUtilsAc.ParametersSet(host))
                {
                    if (parameter != null && parameter.Definition != null)
                    {
                        parameterNames.Add(parameter.Definition.Name);
                    }
                }
                parameterNames.Sort();
                var form = new LanmeNo.Revit.Extentions.CalculateValue.SelectParameterListForm(parameterNames, string.Format(Ac.Mui.Localization.GetString("globalCaptionSelectParameterForCategory"), host.Category.Name));
                if (form.ShowDialog() == DialogResult.OK && form.SelectedId >= 0)
                {
                    string selectedName = "";
                    try
                    {
                        selectedName = parameterNames[form.SelectedId];
                    }
                    catch (Exception) { }
                    foreach (Parameter parameter in ParameterUtilsAc.ParametersSet(host))
                    {
                        if (parameter != null && parameter.Definition != null && parameter.Definition.Name == selectedName)
                        {
                            return parameter.Definition;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// A row passes only when the grid is bound to a DataTable and the row meets both RowFilter
        /// and RowFilterGrid; any exception counts as failing.
        /// </summary>
        internal bool CheckRowFilter(DataRow row)
        {
            try
            {
                DataTable source = dataGridView.DataSource as DataTable;
                if (source == null)
                {
                    return false;
                }
                if (!CheckRowFilter(RowFilter, source, row))
                {
                    return false;
                }
                if (!CheckRowFilter(RowFilterGrid, source, row))
                {
                    return false;
                }
                return true;
            }
            catch (Exception) { }
            return false;
        }
        /// <summary>
        /// Every pair must name a column of dt and equal the row's value as text. A null list
        /// passes, and an exception fails.
        /// </summary>
        private bool CheckRowFilter(List<KeyValue> list, DataTable dt, DataRow row)
        {
            try
            {
                if (list != null)
                {
                    foreach (KeyValue filterValue in list)
                    {
                        if (!dt.Columns.Contains(filterValue.Key))
                        {
                            return false;
                        }
                        if (row[filterValue.Key].ToString() != filterValue.Value)
                        {
                            return false;
                        }
                    }
                }
                return true;
            }
            catch (Exception) { }
            return false;
        }

        /// <summary>
        /// Keyboard row deletion is always cancelled, so rows are removed only through the delete
        /// menu, which also updates the source rows.
        /// </summary>
        private void dataGridView_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            e.Cancel = true;
        }

        /// <summary>
        /// Clears the selection and selects the first cell of the first row.
        /// </summary>
        public void SelectFirstCellOfGrid()
        {
            try
            {
                if (dataGridView != null && dataGridView.Rows != null && dataGridView.Rows.Count > 0)
                {
                    dataGridView.ClearSelection();
                    dataGridView.Rows[0].Cells[0].Selected = true;
                }
            }
            catch { }
        }

        public DataGridView GetDataGridView()
        {
            return dataGridView;
        }
    }
}
