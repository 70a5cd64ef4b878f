/*
 * The core piece of UcBidData: the controls UcBidData.Designer.cs builds, the state the other pieces
 * share (the bid data holder, the grouping fields, the tree's rows, the shown rows' sources), the
 * events a host form hooks in place of the built-in actions, and the members that tie grid, tree
 * and content controllers together: building the tree from the holder's table, filling the grid for
 * the selected node, coloring the cells by the kind of parameter behind them, and the handlers
 * the designer wires.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Ac.Mui;
using Autodesk.Revit.DB;
using LanmeNo.Common.Excecutors.AppDomainBasedStatic;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementExtentions.StorageClasses;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions.BIDGUI.BidDataFormInfoPersistance;
using LanmeNo.Revit.Extentions.BIDGUI.BidDataFormMultiConfiguration;
using LanmeNo.Revit.Extentions.BIDGUI.CommandsController;
using LanmeNo.Revit.Extentions.BIDGUI.Utils;
using LanmeNo.Revit.Extentions.Common.Controls;
using LanmeNo.Revit.Extentions.Migrate2013.Schedules;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Utilities.Extensions;
using ElementFilter = LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.ElementFilter;
using ElementFilterSelected = LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.ElementFilterSelected;

namespace LanmeNo.Revit.Extentions.BIDGUI.UserControls
{
    public partial class UcBidData : System.Windows.Forms.UserControl
    {
        #region Controls

        private System.ComponentModel.IContainer components = null;
        public SplitContainer splitContainerTreeAndDataGridView;
        public TableLayoutPanel tableLayoutPanelTree;
        public TableLayoutPanel tableLayoutPanelGrouping;
        public Button buttonConfigureGrouping;
        public Button buttonSelectCategories;
        public TreeView treeView;
        public TableLayoutPanel tableLayoutPanelLeftSide;
        public DataGridView dataGridView;
        public TableLayoutPanel tableLayoutPanelButtons;
        public Button buttonImportFromExcel;
        public Button buttonExporttoExcel;
        public Button buttonDrawTable;
        public Button buttonSelectElementParameters;
        public TableLayoutPanel tableLayoutPanelMainControl;
        public TableLayoutPanel tableLayoutPanelBottomStrip;
        public TableLayoutPanel tableLayoutPanelOKCancel;
        public Button buttonOK;
        public Button buttonCancel;
        public Label labelSelectedItems;
        public TableLayoutPanel tableLayoutPanelDynamic;

        #endregion

        #region Events a host replaces or follows the built-in actions with

        public event EventHandler SelectCategoriesClick;
        public event EventHandler SelectParametersClick;
        public event EventHandler AfterSelectParameters;
        public event EventHandler DrawTableClick;
        public event EventHandler Export2ExcelClick;
        public event EventHandler ImportFromExcelClick;
        public event EventHandler ConfigureGroupingClick;
        public event EventHandler BeforeConfigure;
        public event EventHandler AfterConfigure;
        public event EventHandler OKClick;
        public event EventHandler RefreshClick;
        public event EventHandler CancelClick;
        public event EventHandler RowCountChanged;
        public event EventHandler DataSourceChanged;
        public event EventHandler TreeAfterSelect;
        public event EventHandler BeforeDelete;
        public event EventHandler AfterDelete;
        public event EventHandler AfterDeletedAllOfSelected;
        public event DataGridViewCellCancelEventHandler CellBeginEdit;

        #endregion

        #region State

        /// <summary>The elements, parameters and the table behind the grid.</summary>
        public BidDataHolder BidDataHolder;

        /// <summary>The grid's sort, the tree path and cell filters, kept over rebuilds.</summary>
        public InternalFilterAndSortControl FilterAndSortControl;

        /// <summary>The selected-parameters and grouping files of the shown categories.</summary>
        public ElementInfoBidDataController FormContentController;

        /// <summary>The saved setups row above the grid; null when the host builds none.</summary>
        public MultiConfigurationController FormMultiConfigurationController;

        public BidDataCommandsController CommandsController;

        public ParameterDataManager ParameterData;

        /// <summary>True when the host form is modeless: the control then opens its own transactions.</summary>
        public bool IsModeless;

        /// <summary>The domain whose task executor runs document changes of a modeless host.</summary>
        public string ModelessDomainName;

        /// <summary>The folder of the library (families) the commands take from.</summary>
        public string LibraryLocation;

        /// <summary>False while the control changes the document itself, so an updater leaves the grid alone.</summary>
        public bool ExecuteUpdater = true;

        /// <summary>Set when a cell edit begins, so only a user's edit is written to the model.</summary>
        public bool AllowCellValueChanged;

        protected bool performColoring = true;

        public List<string> _groupFields = new List<string>();
        public Dictionary<TreeNode, List<DataRow>> _treeRows = new Dictionary<TreeNode, List<DataRow>>();

        /// <summary>Each shown row to the holder's row it was copied from.</summary>
        public Dictionary<DataRow, DataRow> _newOldRows = new Dictionary<DataRow, DataRow>();

        public List<DataGridViewCell> selected;
        public List<object> cellValues;

        public DocumentContainer DocumentHolder => BidDataHolder?.DocumentHolder;

        #endregion

        public UcBidData()
        {
            InitializeComponent();
            FilterAndSortControl = new InternalFilterAndSortControl(this);
        }

        public void EndTransaction()
        {
            EndTransaction(true);
        }

        /// <summary>
        /// New content controllers for the holder's categories: the selected-parameters and grouping
        /// files are named after the single category ("Default" for several), under the given prefix.
        /// A setups row is built when a folder is given or one exists already; a sort/filter controller
        /// goes with it when asked.
        /// </summary>
        public void InitializeContentControllers(bool scheduleColors, bool formulas, bool sortFilter, string multiConfigurationFolder, string filePrefix, string defaultConfigName)
        {
            List<string> categoryNames = BidDataHolder.GetBidDataCategoryNames();
            string name = categoryNames.Count == 1 ? categoryNames[0] : "Default";
            FormContentController = new ElementInfoBidDataController(filePrefix + "sg_" + name + ".xml", filePrefix + "sp_" + name + ".xml", LibraryLocation);
            FormContentController.FormDefaultParameters = BidDataHolder.FormDefaultParameters;
            FormContentController.FormDefaultGrouping = BidDataHolder.FormDefaultGrouping;
            if (FormMultiConfigurationController == null && !string.IsNullOrEmpty(multiConfigurationFolder))
            {
                FormMultiConfigurationController = new MultiConfigurationController(multiConfigurationFolder);
                if (sortFilter)
                {
                    FormMultiConfigurationController.SortFilterController = new SortFilterController(multiConfigurationFolder + "\\_SF");
                }
            }
            if (FormMultiConfigurationController != null)
            {
                FormMultiConfigurationController.InitController(this, FormMultiConfigurationController._tableLayoutPanelTopControls == null, formulas, defaultConfigName);
            }
            if (scheduleColors && BidDataHolder.ScheduleColorController == null)
            {
                BidDataHolder.ScheduleColorController = new Migrate2013.Schedules.SchedulableFieldColorController(OnSchedulableFieldColorCheckBoxChanged);
            }
            BidDataHolder.SelectedParameters = FormContentController.LoadSelectedParameters() ?? BidDataHolder.SelectedParameters;
        }

        /// <summary>True when formulas are loaded and the setups row asks for them to be recalculated.</summary>
        public bool RecalculateAvailable()
        {
            return FormMultiConfigurationController != null
                && FormMultiConfigurationController._formulasController != null
                && FormMultiConfigurationController._formulasController.AvailableFormulasForParameters != null
                && FormMultiConfigurationController._formulasController.AvailableFormulasForParameters.automaticRecalculateOnLoad;
        }

        #region Tree

        /// <summary>
        /// Rebuilds the tree from the holder's table along the grouping fields the content controller
        /// holds, then selects the root, which fills the grid with every row.
        /// </summary>
        public virtual void UpdateTree()
        {
            if (FormContentController != null)
            {
                FormContentController.GetFilter(out ElementFilter filter, out ElementFilterSelected filterSelected);
                _groupFields = filterSelected?.Fields ?? new List<string>();
            }
            _treeRows.Clear();
            treeView.Nodes.Clear();
            if (BidDataHolder == null || BidDataHolder.DT == null)
            {
                return;
            }
            AddNewDataRowentryToTreeView();
            if (treeView.Nodes.Count > 0)
            {
                treeView.Nodes[0].Expand();
                if (treeView.SelectedNode == treeView.Nodes[0])
                {
                    treeView_AfterSelect(treeView, new TreeViewEventArgs(treeView.Nodes[0]));
                }
                treeView.SelectedNode = treeView.Nodes[0];
            }
        }

        /// <summary>
        /// Fills the grid with the rows of the selected node and its descendants; the tree path
        /// becomes the row filter unless a saved path is being replayed.
        /// </summary>
        public virtual void treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                _newOldRows.Clear();
                DataTable tmpTable = GetTmpTable();
                FilterAndSortControl.SetRowFilter(e.Node);
                ViewGridRows(tmpTable, e.Node);
                ShowTmpTable(tmpTable);
                TreeAfterSelect?.Invoke(sender, e);
                RowCountChanged?.Invoke(dataGridView.Rows.Count, null);
            }
            catch
            {
            }
        }

        /// <summary>Copies the rows of a node's descendants, then its own, into t.</summary>
        public virtual void ViewGridRows(DataTable t, TreeNode node)
        {
            foreach (TreeNode childNode in node.Nodes)
            {
                ViewGridRows(t, childNode);
            }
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

        private void treeView_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                TreeNode node = treeView.GetNodeAt(e.X, e.Y);
                if (node != null)
                {
                    treeView.SelectedNode = node;
                }
            }
        }

        #endregion

        #region Grid

        /// <summary>
        /// Colors each cell by the parameter behind it: grouping columns, parameters set by a
        /// formula, columns a schedule of the category can't show (while that is switched on), read-only and type parameters each get their color, a cell of an element without
        /// the parameter the no-parameter color.
        /// </summary>
        public void ColorCells()
        {
            if (!performColoring || dataGridView == null || dataGridView.DataSource == null)
            {
                return;
            }
            try
            {
                HashSet<string> formulaParameters = new HashSet<string>();
                if (FormMultiConfigurationController?._formulasController?.AvailableFormulasForParameters?.Formulas != null)
                {
                    foreach (var formula in FormMultiConfigurationController._formulasController.AvailableFormulasForParameters.Formulas)
                    {
                        if (formula?.Parameter != null && formula.CurrentFormula != null && !string.IsNullOrWhiteSpace(formula.CurrentFormula.formulaTXT))
                        {
                            formulaParameters.Add(formula.Parameter.Name);
                        }
                    }
                }
                HashSet<string> notSchedulable = new HashSet<string>();
                SchedulableFieldColorController scheduleColors = BidDataHolder?.ScheduleColorController;
                if (scheduleColors != null && scheduleColors.IsChecked && scheduleColors.SchedulableFields.Count > 0)
                {
                    HashSet<string> schedulable = new HashSet<string>(scheduleColors.SchedulableFields.Select(f => f.GetName(DocumentHolder.CurrentProjectDocument)));
                    notSchedulable.UnionWith(dataGridView.Columns.Cast<DataGridViewColumn>().Select(c => c.Name).Where(n => !schedulable.Contains(n)));
                }
                foreach (DataGridViewRow row in dataGridView.Rows)
                {
                    ElementAndParameterInfoList element = dataGridView.Columns.Contains("ParameterInfoList") ? BidDataUtils.GetElementAndReadParameters(row) : null;
                    foreach (DataGridViewCell cell in row.Cells)
                    {
                        string columnName = cell.OwningColumn.Name;
                        System.Drawing.Color color = dataGridView.DefaultCellStyle.BackColor;
                        if (_groupFields.Contains(columnName))
                        {
                            color = GlobalColorValues.GroupingParameter;
                        }
                        else if (formulaParameters.Contains(columnName))
                        {
                            color = GlobalColorValues.Color_definedByFormula;
                        }
                        else if (notSchedulable.Contains(columnName))
                        {
                            color = GlobalColorValues.GetNotSchedulableFieldColor();
                        }
                        else if (element != null && cell.OwningColumn.Visible)
                        {
                            LanmeNo.ElementExtentions.ParameterInfo pI = element.GetParameterFromList(columnName);
                            if (pI == null)
                            {
                                color = GlobalColorValues.Color_noParameter;
                            }
                            else if (pI.IsReadOnly)
                            {
                                color = GlobalColorValues.Color_readOnlyValue;
                            }
                            else if (!pI.Instance)
                            {
                                color = GlobalColorValues.Color_typeParameter;
                            }
                        }
                        cell.Style.BackColor = color;
                    }
                }
            }
            catch
            {
            }
        }

        private void dataGridView_DataSourceChanged(object sender, EventArgs e)
        {
            if (dataGridView.Columns.Contains("ZALTEZAElementHid"))
            {
                dataGridView.Columns["ZALTEZAElementHid"].Visible = false;
            }
            if (dataGridView.Columns.Contains("ParameterInfoList"))
            {
                dataGridView.Columns["ParameterInfoList"].Visible = false;
            }
            if (BidDataHolder?.HiddenColumns != null)
            {
                foreach (string hiddenColumn in BidDataHolder.HiddenColumns)
                {
                    if (dataGridView.Columns.Contains(hiddenColumn))
                    {
                        dataGridView.Columns[hiddenColumn].Visible = false;
                    }
                }
            }
            dgvRowsChanged(sender, e);
        }

        /// <summary>A header click sorts the grid by that column alone; the sort is kept over rebuilds.</summary>
        private void dataGridView_Sorted(object sender, EventArgs e)
        {
            if (dataGridView.SortedColumn != null)
            {
                FilterAndSortControl.Sort = new List<string> { dataGridView.SortedColumn.Name };
            }
            ColorCells();
        }

        #endregion

        #region Commands the pieces queue

        /// <summary>
        /// Asks a value for the selected cells' column and writes it to the parameter of that name
        /// of each selected element, then refreshes those elements' values.
        /// </summary>
        public void menuItemChangeValue_ClickTask(object sender, EventArgs e)
        {
            ExecuteUpdater = false;
            try
            {
                if (dataGridView.SelectedCells.Count > 0)
                {
                    string parameterName = dataGridView.SelectedCells[0].OwningColumn.Name;
                    List<ElementAndParameterInfoList> elements = BidDataUtils.GetSelectedElementsAndReadParameters(dataGridView);
                    FormGetValue formGetValue = new FormGetValue(Localization.GetString("globalCaptionChangeValue"), dataGridView.SelectedCells[0]);
                    if (elements != null && elements.Count > 0 && formGetValue.ShowDialog() == DialogResult.OK)
                    {
                        StartTransaction(Localization.GetString("menuItemChangeValue"));
                        List<Element> changedElements = new List<Element>();
                        foreach (ElementAndParameterInfoList element in elements)
                        {
                            LanmeNo.ElementExtentions.ParameterInfo pI = element.GetParameterFromList(parameterName);
                            if (pI != null && !pI.IsReadOnly && !DocumentUtils.IsElementLinked(element.Element, DocumentHolder.CurrentProjectDocument)
                                && ParameterUtilsAc.SetParameterValueNonApi(DocumentHolder.CurrentProjectDocument, pI.P, formGetValue.ReturnValue))
                            {
                                changedElements.Add(element.Element);
                            }
                        }
                        if (changedElements.Count > 0)
                        {
                            EndTransaction(false);
                            RefreshDataLIGHT(changedElements, new List<string> { parameterName }, false);
                        }
                    }
                }
            }
            catch
            {
            }
            finally
            {
                EndTransaction();
            }
            ExecuteUpdater = true;
        }

        /// <summary>
        /// Creates a schedule of the single shown category whose fields are the shown columns that
        /// the category can schedule, in grid order, and opens it.
        /// </summary>
        public void menuItemCreateSchedule_ClickTask(object sender, EventArgs e)
        {
            try
            {
                if (BidDataHolder.Categories == null || BidDataHolder.Categories.Count != 1)
                {
                    return;
                }
                Document document = DocumentHolder.CurrentProjectDocument;
                ElementId categoryId = BidDataHolder.Categories[0].Id;
                IList<SchedulableField> schedulableFields = Migrate2013.Schedules.ScheduleManager.GetCategorySchedulableFields(document, categoryId);
                StartTransaction(sender.ToString());
                ViewSchedule schedule = ViewSchedule.CreateSchedule(document, categoryId);
                foreach (DataGridViewColumn column in dataGridView.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex))
                {
                    SchedulableField field = schedulableFields.FirstOrDefault(f => f.GetName(document) == column.Name);
                    if (field != null)
                    {
                        schedule.Definition.AddField(field);
                    }
                }
                EndTransaction(false);
                DocumentHolder.ActiveUiDocument.ActiveView = schedule;
            }
            catch
            {
            }
            finally
            {
                EndTransaction();
            }
        }

        #endregion
    }
}
