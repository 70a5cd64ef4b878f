/*
 * Shows a piping system's element tree beside a parameter grid and lets the user browse, filter,
 * edit and export those parameters, mark design points, and write a computed qvz value onto pipes.
 * Init turns the given SystemTreeElement into ElementInfoCS rows and builds the master _dataTable
 * once. It then mirrors the tree into TreeView nodes and links each node to its own DataRow
 * through _treeRows. Selecting a node copies the rows of that node and its descendants into a new
 * table narrowed to selectedParameters and binds it; every filter then builds another such table
 * from the rows currently shown. Grid edits go straight to the Revit parameters named by the
 * columns, and the grid selection is mirrored into the Revit selection, while the SK counts that
 * CalculateTreeFixtures builds over the tree drive the captions, design points and qvz.
 */
using Autodesk.Revit.DB.Plumbing;
using System.Windows.Forms;
using LanmeNo.ElementExtentions;
using Autodesk.Revit.UI;
using System.Collections.Generic;
using LanmeNo.Revit.Extentions.Common.Controls;
using Autodesk.Revit.DB;
using System.Data;
using System.Linq;
using LanmeNo.Revit.Extentions.DrawDataTable;
using Autodesk.Revit.DB.Mechanical;
using System;
using LanmeNo.Revit.Extentions.Utilities;
using System.Drawing;
using System.ComponentModel;
using System.Collections;
using Ac.Mui;
using LanmeNo.Utilities.AppDomainUtils;
using LanmeNo.Utilities;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Utilities.Extensions;
using LanmeNo.ElementUtils;
using LanmeNo.ProgressBar;

namespace LanmeNo.Revit.Extentions.MEP.SystemElementsWalker
{
    public class SystemElementsForm : System.Windows.Forms.Form, IF1Help
    {
        /// <summary>
        /// Gives access to the active document, which is used for unit conversion, element lookup
        /// and the Revit selection; it is set once in the constructor.
        /// </summary>
        private UIApplication uiApp;
        /// <summary>
        /// Master table built once by Init, with one row per collected element; the grid is never
        /// bound to it directly, only to tables copied from it.
        /// </summary>
        private DataTable _dataTable;
        /// <summary>
        /// Documents handed to BuildTable; the constructor puts only the active document in it.
        /// </summary>
        private List<Document> allDocuments;
        /// <summary>
        /// Maps each TreeNode to the DataRows of that node alone; ViewGridRows adds the
        /// descendants' rows by walking the node's children. Elements without a row in _dataTable
        /// get no TreeNode.
        /// </summary>
        public Dictionary<TreeNode, List<DataRow>> _treeRows;
        /// <summary>
        /// Column names that stay invisible even when selected; Init creates the set empty and
        /// hands it to BuildTable, and dataGridView_DataSourceChanged reads it.
        /// </summary>
        private HashSet<string> hiddenColumns;
        /// <summary>
        /// allParameters and commonParameters are filled by BuildTable through ref and passed on to
        /// the parameter selection dialog.
        /// </summary>
        private Dictionary<string, ParameterInfo> allParameters;
        private Dictionary<string, ParameterInfo> commonParameters;
        /// <summary>
        /// Column widths keyed by column name; every user resize is recorded here and ShowTmpTable
        /// reapplies them on each rebind, so widths survive node changes and filters within one
        /// form instance.
        /// </summary>
        private Dictionary<string, int> columnsWidths;
        /// <summary>
        /// Names of the columns to show, in display order; GetTmpTable creates its columns in
        /// exactly this order, and AddSpecialColumns appends the two bookkeeping columns the
        /// handlers depend on.
        /// </summary>
        private List<string> selectedParameters;
        private SystemTreeElement _mainPlumbingTreeElement;

        /// <summary>
        /// Fixture information for pipe elements only, keyed by element id; Init fills it for the
        /// root and FillPipeFixtureInformationDictionary for the descendants, and the qvz
        /// calculation reads it.
        /// </summary>
        private Dictionary<long, PipeFixtureInformation> pipeFixtureInformationDictionary = new Dictionary<long, PipeFixtureInformation>();

        /// <summary>
        /// Ids of fittings CheckLeaves has already marked; the list persists across SetDesignPoints
        /// calls, so no element is added to setElements twice.
        /// </summary>
        public List<ElementId> setPointElements = new List<ElementId>();

        public bool DesignPointMode = false;
        /// <summary>
        /// These are static, so the last closed window's position and size are shared by every
        /// instance in the process; a locationX of 0 means nothing has been saved yet.
        /// </summary>
        private static int locationX = 0;
        private static int locationY = 0;
        private static int height = 0;
        private static int width = 0;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TreeView treeViewIn;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelGrid;
        private System.Windows.Forms.DataGridView dataGridView;
        private System.Windows.Forms.ContextMenuStrip cmGrid;
        private System.Windows.Forms.ToolStripMenuItem menuItemChangeValue;
        private System.Windows.Forms.ToolStripMenuItem menuItemDeleteRows;
        private System.Windows.Forms.ToolStripMenuItem menuItemSelectColumn;
        private System.Windows.Forms.ToolStripMenuItem menuItemfilterBySelectedData;
        private System.Windows.Forms.ToolStripMenuItem menuItemdistinctValuesInColumn;
        private System.Windows.Forms.ToolStripMenuItem menuItemRemoveAllFilters;
        private System.Windows.Forms.ToolStripMenuItem menuItemCopyToClipboard;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel5;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelMain;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelExportDrawSelect;
        private System.Windows.Forms.Button buttonSelectParameters;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelOKCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonExcel;
        private System.Windows.Forms.Button buttonDrawTable;

        /// <summary>
        /// Builds the controls, hides the Draw Table button, localizes the menu texts and sets up
        /// editability; the tree and grid stay empty until Init is called.
        /// </summary>
        public SystemElementsForm(UIApplication uiApp, bool readOnly, string text)
        {
            columnsWidths = new Dictionary<string, int>();
            InitializeComponent();
            try
            {
                if (buttonDrawTable != null)
                {
                    buttonDrawTable.Visible = false;
                }
            }
            catch { }
            // SetControlsText localizes the form's controls; the context menu items are then set
            // one by one, each using its own name as the key.
            Ac.Mui.Localization.SetControlsText(this);
            menuItemChangeValue.Text = Ac.Mui.Localization.GetString("menuItemChangeValue");
            menuItemDeleteRows.Text = Ac.Mui.Localization.GetString("menuItemDeleteRows");
            menuItemSelectColumn.Text = Ac.Mui.Localization.GetString("menuItemSelectColumn");
            menuItemfilterBySelectedData.Text = Ac.Mui.Localization.GetString("menuItemfilterBySelectedData");
            menuItemdistinctValuesInColumn.Text = Ac.Mui.Localization.GetString("menuItemdistinctValuesInColumn");
            menuItemRemoveAllFilters.Text = Ac.Mui.Localization.GetString("menuItemRemoveAllFilters");
            menuItemCopyToClipboard.Text = Ac.Mui.Localization.GetString("menuItemCopyToClipboard");
            // A null or empty text keeps the caption set in InitializeComponent.
            if (!string.IsNullOrEmpty(text))
            {
                Text = text;
            }
            this.uiApp = uiApp;
            // Only the active document is collected, so BuildTable always receives a single
            // document.
            allDocuments = new List<Document>();
            allDocuments.Add(uiApp.ActiveUIDocument.Document);
            // In read-only mode the edit handlers are never attached, so nothing is written back
            // to Revit and no cell is grayed or locked individually; the whole grid already
            // refuses edits.
            if (readOnly)
            {
                dataGridView.ReadOnly = true;
            }
            else
            {
                dataGridView.CellValueChanged += new DataGridViewCellEventHandler(DataGridView_CellValueChanged);
                dataGridView.CellFormatting += new DataGridViewCellFormattingEventHandler(DataGridView_CellFormatting);
                dataGridView.CellBeginEdit += new DataGridViewCellCancelEventHandler(DataGridView_CellBeginEdit);
            }
        }
     

        /// <summary>
        /// Writes an edited cell straight to the Revit parameter whose name equals the column name,
        /// on the element held in the row's ZALTEZAElementHid cell. Rows whose ElementInfoCS is
        /// ReadOnly, and columns with no matching parameter, are ignored. The cell value is unboxed
        /// to the exact type the storage type expects, so the column data type must match: a Double
        /// parameter needs a double cell, and an Integer parameter needs an int cell, or a bool
        /// cell for Yes/No.
        /// </summary>
        private void DataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            var row = dataGridView.Rows[e.RowIndex];
            var elementInfo = (ElementInfoCS)row.Cells[SystemGlobalParameters.ZALTEZAElementHid_ParameterName].Value;
            if (elementInfo.ReadOnly)
                return;
            var element = elementInfo.Element;
            var name = dataGridView.Columns[e.ColumnIndex].Name;
            var parameter = element.GetParameter(name);
            if (parameter == null)
                return;
            if (row.Cells[e.ColumnIndex].Value is DBNull)
                return;
            // Storage types other than Double, Integer and String, such as ElementId, match no
            // case and are left unchanged.
            switch (parameter.StorageType)
            {
                case StorageType.Double:
                    // Double values go through Parameter_DUT_ToApi with the target parameter
                    // before Set, rather than being written as they appear in the cell.
                    double value = (double)row.Cells[e.ColumnIndex].Value;
                    double parameterValue = value.Parameter_DUT_ToApi(parameter);
                    parameter.Set(parameterValue);
                    break;
                case StorageType.Integer:
                    // Yes/No parameters are stored as integers, so a checked cell is written as 1
                    // and an unchecked one as 0.
                    if (parameter.Definition.GetDataType() == SpecTypeId.Boolean.YesNo)
                    {
                        parameter.Set((bool)row.Cells[e.ColumnIndex].Value == true ? 1 : 0);
                    }
                    else
                        parameter.Set((int)row.Cells[e.ColumnIndex].Value);
                    break;
                case StorageType.String:
                    parameter.Set((string)row.Cells[e.ColumnIndex].Value);
                    break;
            }
        }

        /// <summary>
        /// prevent editing certain cells with incomplete information
        /// </summary>
        private void DataGridView_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {

            // The row's ZALTEZAElementHIDParameters cell holds the set of parameter names that may be
            // edited for that element. If the column is not in that set, or the row's element info
            // is ReadOnly, the edit is cancelled before the editor opens.
            var grid = (DataGridView)sender;
            HashSet<string> hash = (HashSet<string>)grid.Rows[e.RowIndex].Cells[SystemGlobalParameters.ZALTEZAElementHIDParameters_ParameterName].Value;
            var elementInfo = (ElementInfoCS)grid.Rows[e.RowIndex].Cells[SystemGlobalParameters.ZALTEZAElementHid_ParameterName].Value;
            if (!hash.Contains(grid.Columns[e.ColumnIndex].Name) || elementInfo.ReadOnly)
            {
                e.Cancel = true;
            }
        }

        private void DataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Applies the same test as CellBeginEdit when the cell is formatted: blocked cells in
            // editable columns turn light gray and become ReadOnly. Because the flag is set here,
            // cmGrid_Opening and Change Value see a cell as read-only only after it has been
            // formatted. Columns that are already read-only are skipped, since they need no
            // per-cell marking.
            var grid = (DataGridView)sender;
            HashSet<string> hash = (HashSet<string>)grid.Rows[e.RowIndex].Cells[SystemGlobalParameters.ZALTEZAElementHIDParameters_ParameterName].Value;
            var elementInfo = (ElementInfoCS)grid.Rows[e.RowIndex].Cells[SystemGlobalParameters.ZALTEZAElementHid_ParameterName].Value;
            if (!hash.Contains(grid.Columns[e.ColumnIndex].Name) || elementInfo.ReadOnly)
            {
                if (!grid.Columns[e.ColumnIndex].ReadOnly)
                {
                    e.CellStyle.BackColor = System.Drawing.Color.LightGray;
                    grid.Rows[e.RowIndex].Cells[e.ColumnIndex].ReadOnly = true;
                }
            }
        }


        /// <summary>
        /// Builds everything from the tree root; a null root leaves the form empty, with no grid
        /// handlers attached. The order matters. selectedParameters and the special columns must
        /// exist before the table is built and shown. Rows must exist before the tree lookups run.
        /// The tree must be complete before SelectedNode is set, because that assignment raises
        /// AfterSelect, which fills the grid.
        /// </summary>
        public void Init(SystemTreeElement te)
        {
            if (te != null)
            {
                // Reads the saved selection; null means none was stored or it could not be read,
                // and in that case a default list holding only the Mark parameter is saved and
                // used.
                var selectedParameters = LoadSelectedParameters();
                if (selectedParameters != null)
                {
                    this.selectedParameters = new List<string>(selectedParameters.Select(x => x.Name));
                }
                else
                {
                    selectedParameters = DefaultColumnsInitialization(selectedParameters);
                    SaveSelectedParameters(selectedParameters);
                    this.selectedParameters = new List<string>(selectedParameters.Select(x => x.Name));
                }
                AddSpecialColumns();
                var tableConstructive = new ElementsToDataTable(false);
                allParameters = new Dictionary<string, ParameterInfo>();
                hiddenColumns = new HashSet<string>();
                // allParameters is still empty at this point, so commonParameters also starts
                // empty; BuildTable fills both through ref.
                commonParameters = new Dictionary<string, ParameterInfo>(allParameters);
                var elements = new List<ElementInfoCS>();
                CollectElements(elements, te);
                _dataTable = tableConstructive.BuildTable(elements, 
                    hiddenColumns, ref allParameters, ref commonParameters, allDocuments);
                // Pressures are converted for the active document and rounded to three decimals
                // for the caption, so 12.34567 becomes 12.346.
                var pressureDrop = Math.Round(te.PressureDrop.Document_Pressure_DUT_FromApi(uiApp.ActiveUIDocument.Document), 3);
                var totalLineDrop = Math.Round(te.TotalLineDrop.Document_Pressure_DUT_FromApi(uiApp.ActiveUIDocument.Document), 3);
                TreeNode rootNode = null;
                pipeFixtureInformationDictionary = new Dictionary<long, PipeFixtureInformation>();
                _treeRows = new Dictionary<TreeNode, List<DataRow>>();
                if (te.Element != null)
                {
                    // Looks up the root's row by element id; the caption, the fixture information
                    // and the _treeRows entry below are handled only when a row exists.
                    var dataRow = GetDataRowByElementId(te.Element.Id.IntOrLong());
                    if (dataRow != null)
                    {
                        // Fixture information is computed only when the tree element does not
                        // already carry it, and the result is stored back on the element.
                        if (te.PipeFixtureInformation == null)
                        {
                            var pipeFixturInformationTmp = new PipeFixtureInformation();
                            pipeFixturInformationTmp = CalculateTreeFixtures(te, pipeFixturInformationTmp);
                            te.PipeFixtureInformation = pipeFixturInformationTmp;
                        }
                        // Only pipe curves go into the dictionary that the qvz calculation uses.
                        if (!pipeFixtureInformationDictionary.ContainsKey(te.Element.Id.IntOrLong()) 
                            && te.Element.Category != null && te.Element.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_PipeCurves)
                        {
                            pipeFixtureInformationDictionary.Add(te.Element.Id.IntOrLong(), te.PipeFixtureInformation);
                        }
                        if (!te.DesignPoint)
                        {
                            // The caption reads "Category: PD=x;  LPD=y; NPF=z", where z is the SK
                            // count. A design point gets a localized prefix and red text, and its
                            // design parameter is set to 1 on the element.
                            rootNode = treeViewIn.Nodes.Add(te.Element.Category.Name + ": PD=" + pressureDrop.ToString() + ";  LPD=" + totalLineDrop.ToString()
                            + "; NPF=" + te.PipeFixtureInformation.SK.ToString());
                        }
                        else
                        {
                            rootNode = treeViewIn.Nodes.Add(Localization.GetString("globalCaptionDesingPoint") + " - " + te.Element.Category.Name + ": PD=" + pressureDrop.ToString() + ";  LPD=" + totalLineDrop.ToString()
                            + "; NPF=" + te.PipeFixtureInformation.SK.ToString());
                            rootNode.ForeColor = System.Drawing.Color.Red;
                            SystemGlobalParameters.SetDesignParameterForElement(te.Element, 1);
                        }
                        if (!_treeRows.ContainsKey(rootNode))
                        {
                            _treeRows.Add(rootNode, new List<DataRow>());
                        }
                        _treeRows[rootNode].Add(dataRow);
                    }
                }
                else
                {
                    // A root without an element gets a fixed caption and no row, so selecting it
                    // shows only the rows of its descendants.
                    rootNode = treeViewIn.Nodes.Add(SystemGlobalParameters.treeParentNodeName);
                }
                rootNode.Tag = te;
                BuildTree(rootNode, te);
                _mainPlumbingTreeElement = te;
                // The root was added above; this call adds the pipes among its descendants, using
                // the values BuildTree has just stored.
                FillPipeFixtureInformationDictionary(te);
                // Setting SelectedNode raises AfterSelect, which binds the grid. SelectionChanged
                // is attached only afterwards, so this first binding does not replace the Revit
                // selection.
                treeViewIn.SelectedNode = rootNode;
                dataGridView.SelectionChanged += new EventHandler(dataGridView_SelectionChanged);
                dataGridView.ColumnWidthChanged += new DataGridViewColumnEventHandler(dataGridView_ColumnWidthChanged);
            }
        }

        /// <summary>
        /// Mirrors the SystemTreeElement children under rootNode depth first, creating one TreeNode
        /// with one DataRow per child. A child whose element has no row in _dataTable is skipped
        /// together with its whole subtree, because the recursion only happens when the row is
        /// found. Each lookup scans the whole table, so the work grows with nodes times rows.
        /// </summary>
        private void BuildTree(TreeNode rootNode, SystemTreeElement e)
        {
            foreach (var childNode in e.Childs)
            {
                var dataRow = GetDataRowByElementId(childNode.Element.Id.IntOrLong());
                if (dataRow != null)
                {
                    var pressureDrop = Math.Round(childNode.PressureDrop.Document_Pressure_DUT_FromApi(uiApp.ActiveUIDocument.Document), 3);
                    var totalLineDrop = Math.Round(childNode.TotalLineDrop.Document_Pressure_DUT_FromApi(uiApp.ActiveUIDocument.Document), 3);
                    // Uses the same lazy fixture computation and caption rules as the root in
                    // Init.
                    if (childNode.PipeFixtureInformation == null)
                    {
                        var pipeFixturInformationTmp = new PipeFixtureInformation();
                        pipeFixturInformationTmp = CalculateTreeFixtures(childNode, pipeFixturInformationTmp);
                        childNode.PipeFixtureInformation = pipeFixturInformationTmp;
                    }
                    TreeNode childTreeNode = null;
                    if (!childNode.DesignPoint)
                    {
                        childTreeNode = rootNode.Nodes.Add(childNode.Element.Category.Name + ": PD=" + pressureDrop.ToString() + ";  LPD=" + totalLineDrop.ToString()
                        + "; NPF=" + childNode.PipeFixtureInformation.SK.ToString());
                    }
                    else
                    {
                        childTreeNode = rootNode.Nodes.Add(Localization.GetString("globalCaptionDesingPoint") + " - " + childNode.Element.Category.Name + ": PD=" + pressureDrop.ToString() + ";  LPD=" + totalLineDrop.ToString()
                        + "; NPF=" + childNode.PipeFixtureInformation.SK.ToString());
                        childTreeNode.ForeColor = System.Drawing.Color.Red;
                        SystemGlobalParameters.SetDesignParameterForElement(childNode.Element, 1);
                    }
                    childTreeNode.Tag = childNode;
                    if (!_treeRows.ContainsKey(childTreeNode))
                    {
                        _treeRows.Add(childTreeNode, new List<DataRow>());
                    }
                    _treeRows[childTreeNode].Add(dataRow);
                    BuildTree(childTreeNode, childNode);
                }
            }
        }

        /// <summary>
        /// Recomputes the fixture information of every node below e, top down, and resets the
        /// design parameter of each pipe fitting to 0, which clears earlier design-point marks.
        /// Errors while resetting e itself are ignored. When a child is directly connected to a
        /// pipe, e.PipeFixtureInformation must already be set.
        /// </summary>
        public void CalculateFixtureElements(SystemTreeElement e)
        {
            try
            {
                if (e.Element != null && e.Element.Category != null && e.Element.Category.Id != null && e.Element.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_PipeFitting)
                {
                    SystemGlobalParameters.SetDesignParameterForElement(e.Element, 0);
                }
            }
            catch
            {
            }

            foreach (var childNode in e.Childs)
            {
                var pipeFixturInformationTmp = new PipeFixtureInformation();
                pipeFixturInformationTmp = CalculateTreeFixtures(childNode, pipeFixturInformationTmp);
                // A child connected directly to a pipe takes the parent's SK minus the SK of
                // directly connected siblings with a lower orderNumber. Example: parent SK 10, A
                // (order 1, SK 3), B (order 2, SK 4), C (order 3): A gets 10, B gets 10 - 3 = 7
                // and C gets 10 - 3 - 4 = 3. Sibling counts are recomputed with
                // CalculateTreeFixtures rather than taken from their adjusted values.
                if (childNode.directConnectionToPipe && childNode.Parent != null)
                {
                    var itemsToSubtract = 0;
                    foreach (var item in e.Childs)
                    {
                        if (item != null && item.directConnectionToPipe && item.orderNumber < childNode.orderNumber)
                        {
                            var pipeFixturInformationTmpItemsToSubtract = new PipeFixtureInformation();
                            pipeFixturInformationTmpItemsToSubtract = CalculateTreeFixtures(item, pipeFixturInformationTmpItemsToSubtract);
                            itemsToSubtract += pipeFixturInformationTmpItemsToSubtract.SK;
                        }
                    }
                    pipeFixturInformationTmp.SK = e.PipeFixtureInformation.SK - itemsToSubtract;
                }
                childNode.PipeFixtureInformation = pipeFixturInformationTmp;
                if (childNode.Element != null && childNode.Element.Category != null && childNode.Element.Category.Id != null && childNode.Element.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_PipeFitting)
                {
                    SystemGlobalParameters.SetDesignParameterForElement(childNode.Element, 0);
                }
                // The recursion runs after the child's information has been stored, so the child's
                // own children can use it as their parent value.
                CalculateFixtureElements(childNode);
            }
        }

        /// <summary>
        /// Walks the whole tree and passes each pipe fitting whose SK is above FireRatingMaxValue
        /// to CheckLeaves. It then still descends into that fitting, so nested fittings are checked
        /// too, and setPointElements stops those repeated visits from marking an element twice.
        /// setElements collects the newly marked elements and is created if null.
        /// showDesignPointParameterMissing lets the missing-parameter message appear at most once
        /// during the walk.
        /// </summary>
        public void SetDesignPoints(SystemTreeElement e, ref List<Element> setElements, ref bool showDesignPointParameterMissing)
        {
            if (setElements == null)
                setElements = new List<Element>();

            foreach (var childNode in e.Childs)
            {
                // Every child must already have PipeFixtureInformation, as set by Init or
                // CalculateFixtureElements.
                if (childNode.Element != null && childNode.Element.Category != null && childNode.Element.Category.Id != null && childNode.Element.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_PipeFitting
                   && childNode.PipeFixtureInformation.SK > SystemElementsWalkerManager.FireRatingMaxValue)
                {
                    CheckLeaves(childNode, ref setElements, ref showDesignPointParameterMissing);
                }
                SetDesignPoints(childNode, ref setElements, ref showDesignPointParameterMissing);
            }
        }

        /// <summary>
        /// Searches below a fitting for the fitting at which to place a design point. Only children
        /// with SK at or above FireRatingMaxValue are considered; otherwise the search goes one
        /// level deeper. With threshold T, a fitting with SK equal to T is always marked, and one
        /// above T is marked only if all its children are below T. Once a fitting is marked, or is
        /// found already marked, the method returns and the remaining siblings are not searched.
        /// </summary>
        private void CheckLeaves(SystemTreeElement e, ref List<Element> setElements, ref bool showDesignPointParameterMissing)
        {
            foreach (var childNode in e.Childs)
            {
                if (childNode.PipeFixtureInformation.SK >= SystemElementsWalkerManager.FireRatingMaxValue)
                {
                    if (childNode.Element != null && childNode.Element.Category != null && childNode.Element.Category.Id != null && childNode.Element.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_PipeFitting)
                    {
                        bool IsDesignPointPossible = true;
                        foreach (var elem in childNode.Childs)
                        {
                            if (elem.PipeFixtureInformation.SK >= SystemElementsWalkerManager.FireRatingMaxValue)
                            {
                                IsDesignPointPossible = false;
                            }
                        }
                        if (childNode.PipeFixtureInformation.SK <= SystemElementsWalkerManager.FireRatingMaxValue ||  IsDesignPointPossible)
                        {
                            childNode.DesignPoint = true;
                            if (childNode.Element != null)
                            {
                                // The parameter check runs only for the first element marked while
                                // the flag is true. Either way the flag is then cleared, so later
                                // elements are marked without a check and no second message
                                // appears.
                                if (showDesignPointParameterMissing)
                                {
                                    try
                                    {
                                        if (childNode.Element.GetParameter(SystemGlobalParameters.DesignPoint_ParameterName) !=
                                            null)
                                        {
                                            showDesignPointParameterMissing = false;
                                        }
                                        else
                                        {
                                            // The progress window is hidden while the message is
                                            // shown and shown again afterwards.
                                            if (Progress.IsShown)
                                                Progress.Hide();
                                            // If reading the localized category name fails, the
                                            // message is shown with the literal category text
                                            // instead.
                                            try
                                            {
                                                MessageBox.Show(
                                                    string.Format(Ac.Mui.Localization.GetString("messageNoDesignPoint"),
                                                        SystemGlobalParameters.DesignPoint_ParameterName,
                                                        uiApp.ActiveUIDocument.Document.Settings.Categories[
                                                                BuiltInCategory.OST_PipeFitting].Name), LanmeNo.Utilities.AppDomainUtils.ConfigAppDomain
                                                                .GetComponentName(),
                                                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                                            }
                                            catch
                                            {
                                                MessageBox.Show(
                                                   string.Format(Ac.Mui.Localization.GetString("messageNoDesignPoint"),
                                                       SystemGlobalParameters.DesignPoint_ParameterName,
                                                       "Pipe Fittings"), LanmeNo.Utilities.AppDomainUtils.ConfigAppDomain
                                                                .GetComponentName(),
                                                   MessageBoxButtons.OK, MessageBoxIcon.Information);
                                            }
                                              
                                            showDesignPointParameterMissing = false;
                                            if (!Progress.IsShown)
                                                Progress.Show(false, false);
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                                // SetDesignParameterForElement is called even when the design
                                // parameter is missing; the message only informs the user.
                                SystemGlobalParameters.SetDesignParameterForElement(childNode.Element, 1);
                                if(setPointElements.Contains(childNode.Element.Id))
                                {
                                    return;
                                }
                                setPointElements.Add(childNode.Element.Id);
                                setElements.Add(childNode.Element);
                            }
                            return;
                        }
                    }
                    CheckLeaves(childNode, ref setElements, ref showDesignPointParameterMissing);
                }
            }
        }

        /// <summary>
        /// Builds an empty table with the master table's column names, types and ReadOnly flags,
        /// copies in the rows of the selected node and all its descendants, then narrows it to
        /// selectedParameters and binds it. Because the grid is bound to copies, grid edits are not
        /// written back to _dataTable, and selecting the node again rebuilds the view from
        /// _dataTable. Removing all filters works through this same rebuild.
        /// </summary>
        private void treeViewIn_AfterSelect(object sender, TreeViewEventArgs e)
        {
            var tmpTable = new DataTable();
            foreach (DataColumn tableColumn in _dataTable.Columns)
            {
                if (!tmpTable.Columns.Contains(tableColumn.ColumnName))
                {
                    tmpTable.Columns.Add(tableColumn.ColumnName, _dataTable.Columns[tableColumn.ColumnName].DataType);
                    tmpTable.Columns[tableColumn.ColumnName].ReadOnly = _dataTable.Columns[tableColumn.ColumnName].ReadOnly;
                }
            }
            ViewGridRows(tmpTable, e.Node);
            // GetTmpTable creates its columns from names and types only, so the ReadOnly flags
            // copied above do not reach the bound table; cell locking comes from the edit
            // handlers.
            ShowTmpTable(GetTmpTable(tmpTable, true));
        }

        /// <summary>
        /// Copies depth first, adding a node's own rows before its children's, so the grid lists
        /// rows in tree order. Rows in the Deleted or Detached state are skipped. Values are copied
        /// column by column, so the ZALTEZAElementHid cells hold the same ElementInfoCS instances as
        /// _dataTable.
        /// </summary>
        private void ViewGridRows(DataTable t, TreeNode node)
        {
            if (_treeRows.ContainsKey(node))
            {
                foreach (var row in _treeRows[node])
                {
                    if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
                    {
                        DataRow tmpRaw = t.NewRow();
                        foreach (DataColumn column in _dataTable.Columns)
                        {
                            tmpRaw[column.ColumnName] = row[column.ColumnName];
                        }
                        t.Rows.Add(tmpRaw);
                    }
                }
            }
            foreach (TreeNode childNode in node.Nodes)
            {
                ViewGridRows(t, childNode);
            }
        }

        /// <summary>
        /// Scans the master table's default view for the row whose ZALTEZAElementHid cell holds an
        /// ElementInfoCS with the given id, and returns the first match or null. Rows whose cell
        /// holds another type, and any exception while reading a row, are passed over.
        /// </summary>
        public DataRow GetDataRowByElementId(long elementId)
        {
            DataRow result = null;
            foreach (DataRowView drv in _dataTable.DefaultView)
            {
                var currentRow = drv.Row;
                try
                {
                    var currentRowInfo = currentRow["ZALTEZAElementHid"] as ElementInfoCS;
                    if (currentRowInfo != null && currentRowInfo.Id == elementId)
                    {
                        return currentRow;
                    }
                }
                catch { }
            }
            return result;
        }

        /// <summary>
        /// Stores the width under the column name. ShowTmpTable detaches this handler while
        /// rebinding, so widths set during binding do not overwrite the stored ones.
        /// </summary>
        private void dataGridView_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            columnsWidths[e.Column.Name] = e.Column.Width;
        }

        /// <summary>
        /// The argument is ignored; the method returns a new list containing only the Mark
        /// parameter.
        /// </summary>
        private List<ParameterInfo> DefaultColumnsInitialization(List<ParameterInfo> list)
        {
            list = new List<ParameterInfo>();
            list.Add(ParameterInfo.GetMarkParameterInfo());
            return list;
        }

        /// <summary>
        /// Replaces the Revit selection with the elements of every row that has at least one
        /// selected cell. The old selection is always cleared first, so an empty grid selection
        /// leaves nothing selected in Revit. Errors while selecting are swallowed, and the view is
        /// refreshed in every case.
        /// </summary>
        private void dataGridView_SelectionChanged(object sender, EventArgs e)
        {
            var rows = dataGridView.SelectedCells.Cast<DataGridViewCell>().Select(c => c.OwningRow).Distinct();
            var uiDocument = uiApp.ActiveUIDocument;
            uiDocument.ClearSelection();
            try
            {
                var elements = new List<Element>();
                foreach (var row in rows)
                {
                    var elementInfo = (ElementInfoCS)row.Cells[SystemGlobalParameters.ZALTEZAElementHid_ParameterName].Value;
                    if (elementInfo != null && elementInfo.Element != null)
                    {
                        elements.Add(elementInfo.Element);
                    }
                }
                if (!elements.IsNullOrEmptyIList())
                    uiDocument.SelectElementsInDocument(elements, false);
            }
            catch { }
            uiDocument.RefreshActiveView();
        }

        /// <summary>
        /// Adds to pipeFixtureInformation every plumbing fixture and sprinkler among the
        /// descendants of e, not e itself, and returns the same object. SK grows by one on every
        /// visit, while FixturIdList keeps each id only once, so a fixture reached along two paths
        /// counts twice in SK but appears once in the list. For a leaf, the passed object comes
        /// back unchanged.
        /// </summary>
        public PipeFixtureInformation CalculateTreeFixtures(SystemTreeElement e, PipeFixtureInformation pipeFixtureInformation)
        {
            foreach (var childNode in e.Childs)
            {
                if (childNode.Element.Category != null)
                {
                    if (childNode.Element.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_PlumbingFixtures || //OST_PlumbingFixtures
                        childNode.Element.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_Sprinklers) //OST_Sprinklers
                    {
                        pipeFixtureInformation.SK++;
                        if (!pipeFixtureInformation.FixturIdList.Contains(childNode.Element.Id.IntOrLong()))
                        {
                            pipeFixtureInformation.FixturIdList.Add(childNode.Element.Id.IntOrLong());
                        }
                    }
                }
                pipeFixtureInformation = CalculateTreeFixtures(childNode, pipeFixtureInformation);
            }
            return pipeFixtureInformation;
        }

        /// <summary>
        /// Adds every descendant pipe curve to the dictionary with the PipeFixtureInformation
        /// already stored on its tree element, so it must run after BuildTree has filled those
        /// values; for each id the first entry is kept.
        /// </summary>
        private void FillPipeFixtureInformationDictionary(SystemTreeElement e)
        {
            foreach (var childNode in e.Childs)
            {
                if (!pipeFixtureInformationDictionary.ContainsKey(childNode.Element.Id.IntOrLong()) 
                    && childNode.Element.Category != null && childNode.Element.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_PipeCurves)
                {
                    pipeFixtureInformationDictionary.Add(childNode.Element.Id.IntOrLong(), childNode.PipeFixtureInformation);

                }
                FillPipeFixtureInformationDictionary(childNode);
            }
        }

        /// <summary>
        /// Computes qvz for each selected pipe row and writes it to the pipe's qvz parameter. It
        /// takes the largest type parameter qpt among the pipe's fixtures, and reads qhmax and U
        /// from the pipe's MEP system. Then q0 = qhmax * U / (maxQpt * number of plumbing fixtures
        /// in the system), Q = the pipe's SK * q0, and qvz = 5 * maxQpt * alpha, with alpha chosen
        /// by range of Q. Pipes lacking a dictionary entry, fixtures, qpt or system parameters are
        /// skipped silently.
        /// </summary>
        private void menuItemCalculateQvz_Click(object sender, EventArgs e)
        {
            MEPSystem system = null;
            IEnumerable<DataGridViewRow> rows = dataGridView.SelectedCells.Cast<DataGridViewCell>().Select(c => c.OwningRow).Distinct();
            var uiDocument = uiApp.ActiveUIDocument;
            foreach (var row in rows)
            {
                var tmpElementInfo = (ElementInfoCS)row.Cells[SystemGlobalParameters.ZALTEZAElementHid_ParameterName].Value;
                if (tmpElementInfo != null && tmpElementInfo.Element != null && tmpElementInfo.Element.Category != null 
                    && tmpElementInfo.Element.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_PipeCurves)
                {
                    try
                    {
                        MEPCurve pipe = tmpElementInfo.Element as MEPCurve;
                        if (pipe != null)
                        {
                            // system follows the current pipe's MEP system, so each pipe is
                            // computed with its own system's qhmax and U.
                            if (system == null || (system != null && system.Id.IntOrLong() != pipe.MEPSystem.Id.IntOrLong()))
                                system = pipe.MEPSystem;

                            // Looks the pipe up in pipeFixtureInformationDictionary; a missing key
                            // gives a default pair whose Value is null, which skips the pipe.
                            var pipeFixturInformationTmpList = pipeFixtureInformationDictionary.Where(trE => trE.Key == tmpElementInfo.Element.Id.IntOrLong()).SingleOrDefault();
                            if (pipeFixturInformationTmpList.Value != null)
                            {
                                var pipeFixturInformationTmp = pipeFixturInformationTmpList.Value;

                                if (pipeFixturInformationTmp.FixturIdList != null && pipeFixturInformationTmp.FixturIdList.Count > 0)
                                {
                                    double maxQpt = Double.MinValue;
                                    FamilyInstance particularFi = null;
                                    Parameter parameterQPT = null;

                                    Parameter parameterQHMAX = system.GetParameter("qhmax");
                                    Parameter parameterU = system.GetParameter("U");

                                    // Picks the fixture whose type has the largest qpt, reading
                                    // the parameter from the type rather than the instance; on
                                    // ties the first one in FixturIdList is kept because the
                                    // comparison is strict.
                                    for (int i = 0; i < pipeFixturInformationTmp.FixturIdList.Count; i++)
                                    {
                                        var placedFi = uiDocument.Document.GetElement(pipeFixturInformationTmp.FixturIdList[i]) as FamilyInstance;
                                        if (placedFi != null && placedFi.Symbol != null)
                                        {
                                            Parameter qptParameter = placedFi.Symbol.GetParameter("qpt");
                                            if (qptParameter != null)
                                            {
                                                var qptValue = qptParameter.AsDouble();
                                                if (qptValue > maxQpt)
                                                {
                                                    particularFi = placedFi;
                                                    parameterQPT = qptParameter;
                                                    maxQpt = qptValue;
                                                }
                                            }
                                        }
                                    }

                                    if (particularFi != null && parameterQPT != null && parameterQHMAX != null && parameterU != null)
                                    {
                                        var paramU = parameterU.AsInteger();
                                        var skTmp = pipeFixturInformationTmp.SK;
                                        // The divisor counts the plumbing fixtures in the whole
                                        // system, not the pipe's SK; SK is used there only when
                                        // the system or its element set is null.
                                        if (pipe.MEPSystem != null && pipe.MEPSystem.Elements != null)
                                        {
                                            skTmp = 0;
                                            foreach (Element el in pipe.MEPSystem.Elements)
                                            {
                                                if (el.Category != null && el.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_PlumbingFixtures)
                                                    skTmp++;
                                            }
                                        }

                                        var q0 = parameterQHMAX.AsDouble() * paramU / (maxQpt * skTmp);
                                        var alpha = 0.0;
                                        var result = pipeFixturInformationTmp.SK;
                                        var Q = (double) (result) * q0;
                                        // Worked example: qhmax 2, U 5, maxQpt 0.5 and 20 fixtures
                                        // in the system give q0 = 10 / 10 = 1. With SK 4, Q = 4, Q
                                        // - 0.015 = 3.985, 3.985^0.686 ≈ 2.58, alpha ≈ 0.2 + 0.777
                                        // * 2.58 ≈ 2.21, and qvz ≈ 5 * 0.5 * 2.21 ≈ 5.52. Below
                                        // 0.015 alpha is 0.2; above 10 neither branch runs, so
                                        // alpha stays 0 and qvz is 0.
                                        if (0.015 <= Q && Q <= 10)
                                        {
                                            var Q015 = Q - 0.015;
                                           alpha =  0.2 + 0.777 * Math.Pow(Q015, 0.686);
                                        }
                                        else if (Q < 0.015)
                                        {
                                            alpha = 0.2;
                                        }

                                        var qvz = 5.0 * maxQpt * alpha;
                                        var qvzParam = tmpElementInfo.Element.GetParameter("qvz");

                                        // A failed Set, including a pipe with no qvz parameter, is
                                        // swallowed and the loop goes on to the next row.
                                        try
                                        {
                                            qvzParam.Set(qvz);
                                        }
                                        catch (Exception ex)
                                        {
                                            var que = ex.Message;
                                        }

                                    }

                                }
                            }
                        }
                    }
                    catch (Exception ex1)
                    {
                        // Any other error for a pipe is shown in a message box, and the next
                        // selected row is still processed.
                        MessageBox.Show(ex1.Message, LanmeNo.Utilities.AppDomainUtils.ConfigAppDomain.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
        }

        /// <summary>
        /// Rebinds the grid to dt and reapplies the stored widths. The width handler is detached
        /// first so that binding and the widths set here are not recorded, then attached again.
        /// Setting DataSource raises DataSourceChanged, which sets column visibility.
        /// </summary>
        private void ShowTmpTable(DataTable dt)
        {
            dataGridView.ColumnWidthChanged -= new DataGridViewColumnEventHandler(dataGridView_ColumnWidthChanged);
            dataGridView.DataSource = null;
            dataGridView.DataSource = dt;
            foreach (var key in columnsWidths.Keys)
            {
                if (dataGridView.Columns.Contains(key))
                {
                    dataGridView.Columns[key].Width = columnsWidths[key];
                }
            }
            dataGridView.ColumnWidthChanged += new DataGridViewColumnEventHandler(dataGridView_ColumnWidthChanged);
        }

        /// <summary>
        /// Builds a table holding only the selectedParameters columns that exist in table, in
        /// selectedParameters order, with names and types only. With withData false it returns the
        /// empty schema that the filters fill; with true it copies every row.
        /// </summary>
        private DataTable GetTmpTable(DataTable table, bool withData)
        {
            var filteredTable = new DataTable();
            foreach (var key in selectedParameters)
            {
                if (table.Columns.Contains(key))
                {
                    filteredTable.Columns.Add(key, table.Columns[key].DataType);
                }
            }
            if (withData)
            {
                foreach (DataRow row in table.Rows)
                {
                    var newRow = filteredTable.NewRow();
                    foreach (DataColumn column in filteredTable.Columns)
                    {
                        newRow[column] = row[column.ColumnName];
                    }
                    filteredTable.Rows.Add(newRow);
                }
            }
            return filteredTable;
        }

        /// <summary>
        /// Keeps the ZALTEZAElementHid and ZALTEZAElementHIDParameters columns in the grid whatever the
        /// user selects, because the edit, selection, filter and qvz handlers read them by name. It
        /// must run after every reassignment of selectedParameters.
        /// </summary>
        private void AddSpecialColumns()
        {
            if (!selectedParameters.Contains(SystemGlobalParameters.ZALTEZAElementHid_ParameterName))
                selectedParameters.Add(SystemGlobalParameters.ZALTEZAElementHid_ParameterName);
            if (!selectedParameters.Contains(SystemGlobalParameters.ZALTEZAElementHIDParameters_ParameterName))
                selectedParameters.Add(SystemGlobalParameters.ZALTEZAElementHIDParameters_ParameterName);
        }

        /// <summary>
        /// Walks the tree in preorder and wraps every non-null element as an ElementInfoCS with
        /// true as the second argument; an element that appears twice in the tree produces two
        /// entries.
        /// </summary>
        private void CollectElements(List<ElementInfoCS> elements, SystemTreeElement e)
        {
                if (e.Element != null)
                {
                    {
                        elements.Add(new ElementInfoCS(e.Element, true));
                    }
                }
            foreach (var ce in e.Childs)
            {
                CollectElements(elements, ce);
            }
        }

        /// <summary>
        /// A column is shown only if it is selected and not hidden; since GetTmpTable binds only
        /// selected columns, hiddenColumns is what decides in practice.
        /// </summary>
        private void dataGridView_DataSourceChanged(object sender, EventArgs e)
        {
            var dtv = (DataGridView)sender;
            foreach (DataGridViewColumn column in dtv.Columns)
            {
                column.Visible = !hiddenColumns.Contains(column.Name) && selectedParameters.Contains(column.Name);
            }
        }

        /// <summary>
        /// Any failure to read or deserialize the stored list returns null, which Init treats as
        /// having no saved selection.
        /// </summary>
        private List<ParameterInfo> LoadSelectedParameters()
        {
            try
            {
                return
                    (List<ParameterInfo>)
                        AppDomainUtils.ApplicationData.DeserializeXml(typeof (List<ParameterInfo>),
                            SystemGlobalParameters.SelectedParametersRadiatorsDataFile);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Write errors are reported in a message box and not rethrown, so callers continue with
        /// the in-memory list.
        /// </summary>
        private void SaveSelectedParameters(List<ParameterInfo> selectedParameters)
        {
            try
            {
                AppDomainUtils.ApplicationData.SerializeXml(selectedParameters,
                    SystemGlobalParameters.SelectedParametersRadiatorsDataFile);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, AppDomainUtils.ConfigAppDomain.GetComponentName(),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Opens the parameter dialog seeded from the saved file rather than the in-memory list. On
        /// OK the choice is saved, selectedParameters is rebuilt and the special columns are
        /// restored. The elements currently shown are then remembered, the selected node is rebuilt
        /// with the new columns, and the grid is filtered back to those elements, so an active
        /// filter survives the column change.
        /// </summary>
        private void btSelectParameters_Click(object sender, EventArgs e)
        {
            var selectElementsForm = new SelectElementsForm(allParameters, commonParameters, LoadSelectedParameters());
            selectElementsForm.ShowDialog();
            if (selectElementsForm.DialogResult == DialogResult.OK)
            {
                SaveSelectedParameters(selectElementsForm.SelectedParameters);
                selectedParameters = new List<string>(selectElementsForm.SelectedParameters.Select(x => x.Name));
                AddSpecialColumns();
                if (treeViewIn.SelectedNode != null)
                {
                    var selectedElements = new HashSet<ElementInfoCS>();
                    // If the ZALTEZAElementHid column is absent, no elements are remembered and the
                    // filter below leaves the grid empty.
                    foreach (DataGridViewRow row in dataGridView.Rows)
                    {
                        if (dataGridView.Columns.Contains(SystemGlobalParameters.ZALTEZAElementHid_ParameterName))
                        {
                            var elementInfoCs = (ElementInfoCS)row.Cells[SystemGlobalParameters.ZALTEZAElementHid_ParameterName].Value;
                            selectedElements.Add(elementInfoCs);
                        }
                    }
                    treeViewIn_AfterSelect(treeViewIn, new TreeViewEventArgs(treeViewIn.SelectedNode));
                    FilterRows((x) => { return selectedElements.Contains((ElementInfoCS)((DataRow)x)[SystemGlobalParameters.ZALTEZAElementHid_ParameterName]); });
                }
            }
            selectElementsForm.Dispose();
        }

        /// <summary>
        /// Copies the rows now in the grid that pass showRow into a new table with the same
        /// selected columns and binds it, so filters only narrow the view and never bring back rows
        /// already filtered out. A null predicate gives an empty grid. Every grid row must be
        /// data-bound; the designer sets AllowUserToAddRows to false, so there is no placeholder
        /// row.
        /// </summary>
        private void FilterRows(ShowRow<object> showRow)
        {
            var t = GetTmpTable((DataTable)dataGridView.DataSource, false);
            foreach (DataGridViewRow gridRow in dataGridView.Rows)
            {
                var rowView = (DataRowView)gridRow.DataBoundItem;
                var row = rowView.Row;
                if (showRow != null && showRow(row))
                {
                    var v = t.NewRow();
                    foreach (DataColumn column in t.Columns)
                    {
                        v[column.ColumnName] = row[column.ColumnName];
                    }
                    t.Rows.Add(v);
                }
            }
            ShowTmpTable(t);
        }

        /// <summary>
        /// Contravariant predicate used by FilterRows, which passes each DataRow as an object.
        /// </summary>
        delegate bool ShowRow<in T>(T x);

        private void btOk_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btExcel_Click(object sender, EventArgs e)
        {
            // Receives the grid as it is currently bound and filtered.
            Export.Excel.ExportToExcel(dataGridView);
        }

        /// <summary>
        /// Turns off the new-row placeholder before handing the grid to TableDataFormatForm; the
        /// constructor hides this button.
        /// </summary>
        private void btDrawTable_Click(object sender, EventArgs e)
        {
            var form = FindForm();
            dataGridView.AllowUserToAddRows = false;
            var frm = new TableDataFormatForm(dataGridView, uiApp, null);
            frm.ShowDialog();
        }

        private void copyToClipboardToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The clipboard is cleared first, so with no selected cells it ends up empty.
            Clipboard.Clear();
            if (dataGridView.SelectedCells.Count > 0)
            {
                Clipboard.SetDataObject(dataGridView.GetClipboardContent());
            }
        }

        private void selectColumnToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Takes the first visible column among the selected cells and adds every cell in it to
            // the selection. SelectionChanged is detached meanwhile so the Revit selection is not
            // rebuilt once per cell. It is attached again afterwards, so Revit keeps its previous
            // selection until the next change.
            var column = dataGridView.SelectedCells.Cast<DataGridViewCell>().Where(cell => cell.OwningColumn.Visible)
                                .Select(cell => cell.OwningColumn).Distinct()
                                .FirstOrDefault();
            if (column != null)
            {
                dataGridView.SelectionChanged -= new EventHandler(dataGridView_SelectionChanged);
                foreach (DataGridViewRow row in dataGridView.Rows)
                {
                    row.Cells[column.Index].Selected = true;
                }
                dataGridView.SelectionChanged += new EventHandler(dataGridView_SelectionChanged);
            }
        }

        /// <summary>
        /// Asks for one value, seeded from the first selected cell, and writes it to every selected
        /// cell that is not read-only. Each assignment raises CellValueChanged, so the value
        /// reaches each matching Revit parameter. The BidBrowserModify2 call after the loop
        /// receives the sorted column name and row list captured before the change.
        /// </summary>
        private void changeValueToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (dataGridView.SelectedCells.Count > 0)
            {
                var frm = new FormGetValue(Localization.GetString("globalCaptionChangeValue"), dataGridView.SelectedCells[0]);
                frm.ShowDialog();
                if (frm.DialogResult == DialogResult.OK)
                {
                    var sortedColumnBefore = String.Empty;
                    List<Tuple<DataRow, string>> predSortedProb = null;
                    BidBrowserModify2.IfColumnSortedBeforeChange(dataGridView, out sortedColumnBefore, out predSortedProb);
                    foreach (DataGridViewCell cell in dataGridView.SelectedCells)
                    {
                        if (!cell.ReadOnly)
                        {
                            cell.Value = frm.ReturnValue;
                        }
                    }
                    BidBrowserModify2.IfColumnSortedAfterChange(dataGridView, sortedColumnBefore,
                        predSortedProb);
                    buttonExcel.Focus();
                }
            }
        }

        /// <summary>
        /// Filters on all selected cells at once; FilterByCells decides how several cells combine.
        /// </summary>
        private void filterBySelectedDataToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var cells = new System.Collections.Generic.List<DataGridViewCell>();
            foreach (DataGridViewCell cell in dataGridView.SelectedCells)
            {
                cells.Add(cell);
            }
            FilterByCells(cells);
        }

        /// <summary>
        /// Keeps a grid row when, for every column among cells, the row's value equals at least one
        /// given cell in that column, so values within one column are alternatives and different
        /// columns must all match. Example: cells A=1, A=2 and B=x keep the rows where A is 1 or 2
        /// and B is x. With no cells every row is kept. The result is built from the rows now in
        /// the grid and rebound.
        /// </summary>
        private void FilterByCells(System.Collections.Generic.List<DataGridViewCell> cells)
        {
            var t = GetTmpTable((DataTable)dataGridView.DataSource, false);
            var dictSuitableCells = new Dictionary<int, bool>(cells.Count);
            foreach (DataGridViewRow gridRow in dataGridView.Rows)
            {
                dictSuitableCells.Clear();
                foreach (DataGridViewCell cell in cells)
                {
                    if (!dictSuitableCells.ContainsKey(cell.ColumnIndex))
                    {
                        dictSuitableCells.Add(cell.ColumnIndex, false);
                    }
                    // DBNull cells match other DBNull cells, since DBNull.Value is a single
                    // instance.
                    if (gridRow.Cells[cell.ColumnIndex].Value.Equals(cell.Value))
                    {
                        dictSuitableCells[cell.ColumnIndex] = true;
                    }
                }
                var res = true;
                foreach (bool b in dictSuitableCells.Values)
                {
                    if (!b)
                    {
                        res = false;
                        break;
                    }
                }
                var rowView = (DataRowView)gridRow.DataBoundItem;
                var row = rowView.Row;
                if (res)
                {
                    var v = t.NewRow();
                    foreach (DataColumn column in t.Columns)
                    {
                        v[column.ColumnName] = row[column.ColumnName];
                    }
                    t.Rows.Add(v);
                }
            }
            ShowTmpTable(t);
        }

        /// <summary>
        /// Clears filters by rebuilding the grid from the selected tree node, which restores all of
        /// that node's rows.
        /// </summary>
        private void removeAllFiltersToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var arg = new TreeViewEventArgs(treeViewIn.SelectedNode);
            treeViewIn_AfterSelect(sender, arg);
        }

        /// <summary>
        /// Builds a side table with one column per visible selected column, in grid order, and
        /// fills each with the sorted distinct non-DBNull values from visible rows, stacked from
        /// the top. Columns are filled independently, so its rows are not records: with three
        /// values in A and one in B, B has a value only in the first row and DBNull below.
        /// </summary>
        private void distinctValuesInColumnToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var visibleColumns = dataGridView.SelectedCells.Cast<DataGridViewCell>().Where(cell => cell.OwningColumn.Visible)
                                .Select(cell => cell.OwningColumn).Distinct();
            var d = new DataTable();
            foreach (DataGridViewColumn column in dataGridView.Columns)
            {
                if (visibleColumns.Contains(column))
                {
                    d.Columns.Add(column.Name, column.ValueType);
                }
            }
            foreach (var column in visibleColumns)
            {
                var distinctValues = dataGridView.Rows.Cast<DataGridViewRow>()
                    .Where(row => row.Visible && row.Cells[column.Index].Value != DBNull.Value)
                    .OrderBy(row => row.Cells[column.Index].Value)
                    .Select(row => row.Cells[column.Index].Value).Distinct();
                int index = 0;
                foreach (var value in distinctValues)
                {
                    DataRow row;
                    if (index < d.Rows.Count)
                    {
                        row = d.Rows[index];
                    }
                    else
                    {
                        row = d.NewRow();
                        d.Rows.Add(row);
                    }
                    row[column.Name] = value;
                    index++;
                }
            }
            var form = new DistinctValuesForm(d);
            form.ShowDialog();
            // Each chosen value is mapped back to the first grid cell in the same column that
            // holds it. Those cells go to FilterByCells, so several values chosen in one column
            // act as alternatives.
            if (form.DialogResult == DialogResult.OK)
            {
                var gridCells = new List<DataGridViewCell>();
                foreach (DataGridViewCell cell in form.SelectedCells)
                {
                    foreach (DataGridViewRow row in dataGridView.Rows)
                    {
                        if (cell.Value.Equals(row.Cells[cell.OwningColumn.Name].Value))
                        {
                            gridCells.Add(row.Cells[cell.OwningColumn.Name]);
                            break;
                        }
                    }
                }
                FilterByCells(gridCells);
            }
        }

        /// <summary>
        /// Select Column and Change Value are enabled only when the selected cells lie in exactly
        /// one column. Change Value also requires that column and every selected cell to be
        /// editable. The other items are left as they are.
        /// </summary>
        private void cmGrid_Opening(object sender, CancelEventArgs e)
        {
            var listCell = GetSelectedColumns();
            menuItemChangeValue.Enabled = false;
            menuItemSelectColumn.Enabled = false;
            if (listCell.Count == 1)
            {
                menuItemSelectColumn.Enabled = true;
                if (!listCell[0].ReadOnly)
                {
                    menuItemChangeValue.Enabled = true;
                }
            }
            foreach (DataGridViewCell cell in dataGridView.SelectedCells)
            {
                if (cell.ReadOnly)
                {
                    menuItemChangeValue.Enabled = false;
                    break;
                }
            }
        }

        private List<DataGridViewColumn> GetSelectedColumns()
        {
            return dataGridView.SelectedCells.Cast<DataGridViewCell>().Select(c => c.OwningColumn).Distinct().ToList();
        }

        /// <summary>
        /// Only sets DialogResult; when the form is shown with ShowDialog, that alone closes it.
        /// </summary>
        private void btCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Saves the window geometry into the static fields on every close, whatever the
        /// DialogResult, so the next instance reopens at the same place.
        /// </summary>
        private void BalancingForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            locationX = this.Location.X;
            locationY = this.Location.Y;
            height = this.Height;
            width = this.Width;
        }

        /// <summary>
        /// Called from Load. A saved X of 0 counts as nothing saved, so the form then opens at
        /// 100,100 with its designer size, even if it was last closed at X 0.
        /// </summary>
        private void SetPosition()
        {
            if (locationX != 0)
            {
                this.Location = new System.Drawing.Point(locationX, locationY);
                this.Size = new System.Drawing.Size(width, height);
            }
            else
            {
                this.Location = new System.Drawing.Point(100, 100);
            }
        }

        private void BalancingFormForm_Load(object sender, EventArgs e)
        {
            SetPosition();
        }
        /// <summary>
        /// Wired to HelpRequested, so pressing F1 opens the help.
        /// </summary>
        public void OpenHelp(object sender, HelpEventArgs hlpevent)
        {
            ConfigAppDomain.ShowHelp();
        }

        /// <summary>
        /// Disposes the designer container, which owns the context menu, and then the base form
        /// with its child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the layout: a split container holds the tree in the fixed left panel, and the
        /// grid sits above a row of Excel, Draw Table, Select Parameters and OK/Cancel buttons on
        /// the right. Only the tree, DataSourceChanged, context menu, button and form-level events
        /// are wired here. The edit handlers are attached by the constructor, and SelectionChanged
        /// and ColumnWidthChanged by Init.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.treeViewIn = new System.Windows.Forms.TreeView();
            this.tableLayoutPanelGrid = new System.Windows.Forms.TableLayoutPanel();
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.cmGrid = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuItemChangeValue = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemDeleteRows = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemSelectColumn = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemfilterBySelectedData = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemdistinctValuesInColumn = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemRemoveAllFilters = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemCopyToClipboard = new System.Windows.Forms.ToolStripMenuItem();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tableLayoutPanel5 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
            this.buttonDrawTable = new System.Windows.Forms.Button();
            this.buttonExcel = new System.Windows.Forms.Button();
            this.tableLayoutPanelOKCancel = new System.Windows.Forms.TableLayoutPanel();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonSelectParameters = new System.Windows.Forms.Button();
            this.tableLayoutPanelExportDrawSelect = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanelGrid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.cmGrid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tableLayoutPanel5.SuspendLayout();
            this.tableLayoutPanelMain.SuspendLayout();
            this.tableLayoutPanelOKCancel.SuspendLayout();
            this.tableLayoutPanelExportDrawSelect.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeViewIn
            // 
            this.treeViewIn.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewIn.HideSelection = false;
            this.treeViewIn.Location = new System.Drawing.Point(3, 3);
            this.treeViewIn.Name = "treeViewIn";
            this.treeViewIn.Size = new System.Drawing.Size(184, 451);
            this.treeViewIn.TabIndex = 1;
            this.treeViewIn.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewIn_AfterSelect);
            // 
            // tableLayoutPanelGrid
            // 
            this.tableLayoutPanelGrid.AutoSize = true;
            this.tableLayoutPanelGrid.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanelGrid.ColumnCount = 1;
            this.tableLayoutPanelGrid.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelGrid.Controls.Add(this.tableLayoutPanelExportDrawSelect, 0, 1);
            this.tableLayoutPanelGrid.Controls.Add(this.dataGridView, 0, 0);
            this.tableLayoutPanelGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelGrid.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelGrid.Name = "tableLayoutPanelGrid";
            this.tableLayoutPanelGrid.RowCount = 2;
            this.tableLayoutPanelGrid.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelGrid.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelGrid.Size = new System.Drawing.Size(673, 457);
            this.tableLayoutPanelGrid.TabIndex = 0;
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.ContextMenuStrip = this.cmGrid;
            this.dataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView.Location = new System.Drawing.Point(3, 3);
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.Size = new System.Drawing.Size(667, 410);
            this.dataGridView.TabIndex = 5;
            this.dataGridView.DataSourceChanged += new System.EventHandler(this.dataGridView_DataSourceChanged);
            // 
            // cmGrid
            // 
            this.cmGrid.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemChangeValue,
            this.menuItemDeleteRows,
            this.toolStripSeparator3,
            this.menuItemSelectColumn,
            this.menuItemfilterBySelectedData,
            this.menuItemdistinctValuesInColumn,
            this.menuItemRemoveAllFilters,
            this.toolStripSeparator2,
            this.menuItemCopyToClipboard});
            this.cmGrid.Name = "cmGrid";
            this.cmGrid.Size = new System.Drawing.Size(193, 170);
            this.cmGrid.Opening += new System.ComponentModel.CancelEventHandler(this.cmGrid_Opening);
            // 
            // menuItemChangeValue
            // 
            this.menuItemChangeValue.Name = "menuItemChangeValue";
            this.menuItemChangeValue.Size = new System.Drawing.Size(192, 22);
            this.menuItemChangeValue.Text = "Change Value";
            this.menuItemChangeValue.Click += new System.EventHandler(this.changeValueToolStripMenuItem_Click);
            // 
            // menuItemDeleteRows
            // 
            this.menuItemDeleteRows.Enabled = false;
            this.menuItemDeleteRows.Name = "menuItemDeleteRows";
            this.menuItemDeleteRows.Size = new System.Drawing.Size(192, 22);
            this.menuItemDeleteRows.Text = "Delete Rows";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(189, 6);
            // 
            // menuItemSelectColumn
            // 
            this.menuItemSelectColumn.Name = "menuItemSelectColumn";
            this.menuItemSelectColumn.Size = new System.Drawing.Size(192, 22);
            this.menuItemSelectColumn.Text = "Select Column";
            this.menuItemSelectColumn.Click += new System.EventHandler(this.selectColumnToolStripMenuItem_Click);
            // 
            // menuItemfilterBySelectedData
            // 
            this.menuItemfilterBySelectedData.Name = "menuItemfilterBySelectedData";
            this.menuItemfilterBySelectedData.Size = new System.Drawing.Size(192, 22);
            this.menuItemfilterBySelectedData.Text = "Filter by Selected Data";
            this.menuItemfilterBySelectedData.Click += new System.EventHandler(this.filterBySelectedDataToolStripMenuItem_Click);
            // 
            // menuItemdistinctValuesInColumn
            // 
            this.menuItemdistinctValuesInColumn.Name = "menuItemdistinctValuesInColumn";
            this.menuItemdistinctValuesInColumn.Size = new System.Drawing.Size(192, 22);
            this.menuItemdistinctValuesInColumn.Text = "Distinct Values in Column";
            this.menuItemdistinctValuesInColumn.Click += new System.EventHandler(this.distinctValuesInColumnToolStripMenuItem_Click);
            // 
            // menuItemRemoveAllFilters
            // 
            this.menuItemRemoveAllFilters.Name = "menuItemRemoveAllFilters";
            this.menuItemRemoveAllFilters.Size = new System.Drawing.Size(192, 22);
            this.menuItemRemoveAllFilters.Text = "Remove All Filters";
            this.menuItemRemoveAllFilters.Click += new System.EventHandler(this.removeAllFiltersToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(189, 6);
            // 
            // menuItemCopyToClipboard
            // 
            this.menuItemCopyToClipboard.Name = "menuItemCopyToClipboard";
            this.menuItemCopyToClipboard.Size = new System.Drawing.Size(192, 22);
            this.menuItemCopyToClipboard.Text = "Copy to Clipboard";
            this.menuItemCopyToClipboard.Click += new System.EventHandler(this.copyToClipboardToolStripMenuItem_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(8, 8);
            this.splitContainer1.Margin = new System.Windows.Forms.Padding(8, 8, 8, 4);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.tableLayoutPanel5);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.tableLayoutPanelGrid);
            this.splitContainer1.Size = new System.Drawing.Size(867, 457);
            this.splitContainer1.SplitterDistance = 190;
            this.splitContainer1.TabIndex = 3;
            // 
            // tableLayoutPanel5
            // 
            this.tableLayoutPanel5.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel5.ColumnCount = 1;
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel5.Controls.Add(this.treeViewIn, 0, 0);
            this.tableLayoutPanel5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel5.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel5.Name = "tableLayoutPanel5";
            this.tableLayoutPanel5.RowCount = 1;
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel5.Size = new System.Drawing.Size(190, 457);
            this.tableLayoutPanel5.TabIndex = 2;
            // 
            // tableLayoutPanelMain
            // 
            this.tableLayoutPanelMain.ColumnCount = 1;
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanelMain.Controls.Add(this.splitContainer1, 0, 0);
            this.tableLayoutPanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelMain.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            this.tableLayoutPanelMain.RowCount = 1;
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanelMain.Size = new System.Drawing.Size(883, 469);
            this.tableLayoutPanelMain.TabIndex = 4;
            // 
            // buttonDrawTable
            // 
            this.buttonDrawTable.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.buttonDrawTable.AutoSize = true;
            this.buttonDrawTable.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonDrawTable.Location = new System.Drawing.Point(97, 6);
            this.buttonDrawTable.MinimumSize = new System.Drawing.Size(80, 0);
            this.buttonDrawTable.Name = "buttonDrawTable";
            this.buttonDrawTable.Size = new System.Drawing.Size(80, 23);
            this.buttonDrawTable.TabIndex = 3;
            this.buttonDrawTable.Text = "Draw Table";
            this.buttonDrawTable.UseVisualStyleBackColor = true;
            this.buttonDrawTable.Click += new System.EventHandler(this.btDrawTable_Click);
            // 
            // buttonExcel
            // 
            this.buttonExcel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.buttonExcel.AutoSize = true;
            this.buttonExcel.Location = new System.Drawing.Point(3, 6);
            this.buttonExcel.MinimumSize = new System.Drawing.Size(80, 0);
            this.buttonExcel.Name = "buttonExcel";
            this.buttonExcel.Size = new System.Drawing.Size(88, 23);
            this.buttonExcel.TabIndex = 2;
            this.buttonExcel.Text = "Export to Excel";
            this.buttonExcel.UseVisualStyleBackColor = true;
            this.buttonExcel.Click += new System.EventHandler(this.btExcel_Click);
            // 
            // tableLayoutPanelOKCancel
            // 
            this.tableLayoutPanelOKCancel.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.tableLayoutPanelOKCancel.AutoSize = true;
            this.tableLayoutPanelOKCancel.ColumnCount = 2;
            this.tableLayoutPanelOKCancel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelOKCancel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelOKCancel.Controls.Add(this.buttonOK, 0, 0);
            this.tableLayoutPanelOKCancel.Controls.Add(this.buttonCancel, 1, 0);
            this.tableLayoutPanelOKCancel.Location = new System.Drawing.Point(492, 3);
            this.tableLayoutPanelOKCancel.Name = "tableLayoutPanelOKCancel";
            this.tableLayoutPanelOKCancel.RowCount = 1;
            this.tableLayoutPanelOKCancel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelOKCancel.Size = new System.Drawing.Size(172, 29);
            this.tableLayoutPanelOKCancel.TabIndex = 3;
            // 
            // buttonCancel
            // 
            this.buttonCancel.AutoSize = true;
            this.buttonCancel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonCancel.Location = new System.Drawing.Point(89, 3);
            this.buttonCancel.MinimumSize = new System.Drawing.Size(80, 0);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(80, 23);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.AutoSize = true;
            this.buttonOK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonOK.Location = new System.Drawing.Point(3, 3);
            this.buttonOK.MinimumSize = new System.Drawing.Size(80, 0);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(80, 23);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.btOk_Click);
            // 
            // buttonSelectParameters
            // 
            this.buttonSelectParameters.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.buttonSelectParameters.AutoSize = true;
            this.buttonSelectParameters.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonSelectParameters.Location = new System.Drawing.Point(183, 6);
            this.buttonSelectParameters.MinimumSize = new System.Drawing.Size(80, 0);
            this.buttonSelectParameters.Name = "buttonSelectParameters";
            this.buttonSelectParameters.Size = new System.Drawing.Size(103, 23);
            this.buttonSelectParameters.TabIndex = 1;
            this.buttonSelectParameters.Text = "Select Parameters";
            this.buttonSelectParameters.UseVisualStyleBackColor = true;
            this.buttonSelectParameters.Click += new System.EventHandler(this.btSelectParameters_Click);
            // 
            // tableLayoutPanelExportDrawSelect
            // 
            this.tableLayoutPanelExportDrawSelect.AutoSize = true;
            this.tableLayoutPanelExportDrawSelect.ColumnCount = 4;
            this.tableLayoutPanelExportDrawSelect.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelExportDrawSelect.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelExportDrawSelect.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelExportDrawSelect.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelExportDrawSelect.Controls.Add(this.buttonSelectParameters, 2, 0);
            this.tableLayoutPanelExportDrawSelect.Controls.Add(this.tableLayoutPanelOKCancel, 3, 0);
            this.tableLayoutPanelExportDrawSelect.Controls.Add(this.buttonExcel, 0, 0);
            this.tableLayoutPanelExportDrawSelect.Controls.Add(this.buttonDrawTable, 1, 0);
            this.tableLayoutPanelExportDrawSelect.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelExportDrawSelect.Location = new System.Drawing.Point(3, 419);
            this.tableLayoutPanelExportDrawSelect.Name = "tableLayoutPanelExportDrawSelect";
            this.tableLayoutPanelExportDrawSelect.RowCount = 1;
            this.tableLayoutPanelExportDrawSelect.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelExportDrawSelect.Size = new System.Drawing.Size(667, 35);
            this.tableLayoutPanelExportDrawSelect.TabIndex = 4;
            // 
            // SystemElementsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(883, 469);
            this.Controls.Add(this.tableLayoutPanelMain);
            this.MinimumSize = new System.Drawing.Size(726, 125);
            this.Name = "SystemElementsForm";
            this.ShowIcon = false;
            this.Text = "Balance ";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.BalancingForm_FormClosing);
            this.Load += new System.EventHandler(this.BalancingFormForm_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OpenHelp);
            this.tableLayoutPanelGrid.ResumeLayout(false);
            this.tableLayoutPanelGrid.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.cmGrid.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.tableLayoutPanel5.ResumeLayout(false);
            this.tableLayoutPanelMain.ResumeLayout(false);
            this.tableLayoutPanelOKCancel.ResumeLayout(false);
            this.tableLayoutPanelOKCancel.PerformLayout();
            this.tableLayoutPanelExportDrawSelect.ResumeLayout(false);
            this.tableLayoutPanelExportDrawSelect.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
