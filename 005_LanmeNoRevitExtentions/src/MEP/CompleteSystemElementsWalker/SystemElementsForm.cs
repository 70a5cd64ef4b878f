/*
 * Shows a piping system tree beside a grid of its elements' Revit parameters and keeps both in
 * step with the model. Init gathers every tree element into one DataTable, builds captioned nodes
 * and maps each node to its rows in _treeRows. Selecting a node copies the rows of its whole
 * subtree into a temporary table narrowed to the chosen columns. InitOnlyTree builds captions
 * only, and node selection then selects elements in Revit. Grid edits go back to parameters, grid
 * selection becomes Revit selection, and filters rebuild the shown table from the rows on screen.
 */
using Ac.Mui;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;

using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.ProgressBar;
using LanmeNo.Revit.Extentions.Common.Controls;
using LanmeNo.Revit.Extentions.DrawDataTable;
using static LanmeNo.Revit.Extentions.Export.Excel;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Utilities;
using LanmeNo.Utilities.AppDomainUtils;
using LanmeNo.Utilities.Extensions;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Color = System.Drawing.Color;


namespace LanmeNo.Revit.Extentions.MEP.CompleteSystemElementsWalker
{
    public class SystemElementsForm : Form, IF1Help
    {
        /// <summary>
        /// Predicate that FilterRows applies to each bound DataRow; a row is copied into the new
        /// table only when it returns true.
        /// </summary>
        private delegate bool ShowRow<T>(T x);

        UIApplication uiApp;
        /// <summary>
        /// Master table built once by Init from every element in the tree. It stays null when the
        /// form was filled by InitOnlyTree, and that switches treeViewIn_AfterSelect from grid mode
        /// to Revit-selection mode.
        /// </summary>
        DataTable _dataTable;
        List<Document> allDocuments;
		/// <summary>
		/// Rows of _dataTable that belong to each tree node. ViewGridRows gathers a node's list
		/// plus those of all its descendants, so selecting a node shows its whole subtree.
		/// </summary>
		public Dictionary<TreeNode, List<DataRow>> _treeRows;
        /// <summary>
        /// Column names that dataGridView_DataSourceChanged keeps hidden even when they are
        /// selected; passed empty to BuildTable, which fills it.
        /// </summary>
        HashSet<string> hiddenColumns;
        /// <summary>
        /// All parameters met while BuildTable ran, filled through ref and later offered in the
        /// parameter selection dialog together with commonParameters.
        /// </summary>
        Dictionary<string, ParameterInfo> allParameters;
        Dictionary<string, ParameterInfo> commonParameters;
        /// <summary>
        /// Widths the user gave columns, keyed by column name; ShowTmpTable reapplies them after
        /// each rebind so that filtering or switching nodes keeps the layout.
        /// </summary>
        Dictionary<string, int> columnsWidths = new Dictionary<string, int>();
        /// <summary>
        /// Column names shown in the grid, in display order. GetTmpTable drops every column not
        /// listed here, so AddSpecialColumns must keep the two hidden-info columns in this list.
        /// </summary>
        List<string> selectedParameters;
        SystemTreeElement _mainPlumbingTreeElement;
        public bool DesignPointMode;
        public bool CompleteSystemInvestigationMode;
        /// <summary>
        /// Set by InitOnlyTree when its root is a range pipe; BuildTreeOnly then leaves the range
        /// number out of range fitting captions.
        /// </summary>
        bool _doNotShowRangeNumber;
        /// <summary>
        /// Fixture information for pipe curves only, keyed by element id, with the first entry for
        /// an id kept. Filled by Init and FillPipeFixtureInformationDictionary and read by
        /// menuItemCalculateQvz_Click.
        /// </summary>
        Dictionary<long, PipeFixtureInformation> pipeFixtureInformationDictionary = new Dictionary<long, PipeFixtureInformation>();
        public bool UseNearestConnectorToLookFrom = true;
        /// <summary>
        /// Ids of fittings already marked as design points, which CheckLeaves uses to avoid adding
        /// one fitting twice. It is never cleared here, so it spans repeated SetDesignPoints calls
        /// on the same form.
        /// </summary>
        public List<ElementId> setPointElements = new List<ElementId>();
        /// <summary>
        /// Limits the missing-parameter message to at most one per SetDesignPoints run. It is reset
        /// to true at the start of the run and cleared once the parameter is found or the message
        /// has been shown.
        /// </summary>
        bool showDesignPointParameterMissing = true;
        #region position
        /// <summary>
        /// Static, so the last closed window's position and size carry over to the next instance in
        /// the same process.
        /// </summary>
        static int locationX;
        static int locationY;
        static int height;
        static int width;
        #endregion

        #region designer fields
        private IContainer components;
        private TreeView treeViewIn;
        public TableLayoutPanel tableLayoutPanelGrid;
        private DataGridView dataGridView;
        private ContextMenuStrip cmGrid;
        private ToolStripMenuItem menuItemChangeValue;
        private ToolStripMenuItem menuItemDeleteRows;
        private ToolStripMenuItem menuItemSelectColumn;
        private ToolStripMenuItem menuItemfilterBySelectedData;
        private ToolStripMenuItem menuItemdistinctValuesInColumn;
        private ToolStripMenuItem menuItemRemoveAllFilters;
        private ToolStripMenuItem menuItemCopyToClipboard;
        private ToolStripSeparator toolStripSeparator2;
        public SplitContainer splitContainer1;
        private TableLayoutPanel tableLayoutPanel5;
        private ToolStripSeparator toolStripSeparator3;
        private TableLayoutPanel tableLayoutPanelMain;
        private TableLayoutPanel tableLayoutPanelExportDrawSelect;
        private Button buttonSelectParameters;
        private TableLayoutPanel tableLayoutPanelOKCancel;
        private Button buttonOK;
        private Button buttonCancel;
        private Button buttonExcel;
        private Button buttonDrawTable;
        #endregion

        /// <summary>
        /// Only the active document goes into allDocuments, which BuildTable receives. Read-only
        /// mode locks the whole grid and never attaches the edit handlers, so the per-cell gray
        /// marking from DataGridView_CellFormatting appears only in editable mode.
        /// </summary>
        public SystemElementsForm(UIApplication uiApp, bool readOnly, String text)
        {
            InitializeComponent();

            if(buttonDrawTable != null)
            {
                try
                {
                    buttonDrawTable.Visible = false;
                }
                catch { }
            }
            // Menu item texts are looked up under keys equal to the field names of the items.
            Ac.Mui.Localization.SetControlsText(this);

            this.menuItemChangeValue.Text = Ac.Mui.Localization.GetString("menuItemChangeValue");
            this.menuItemDeleteRows.Text = Ac.Mui.Localization.GetString("menuItemDeleteRows");
            this.menuItemSelectColumn.Text = Ac.Mui.Localization.GetString("menuItemSelectColumn");
            this.menuItemfilterBySelectedData.Text = Ac.Mui.Localization.GetString("menuItemfilterBySelectedData");
            this.menuItemdistinctValuesInColumn.Text = Ac.Mui.Localization.GetString("menuItemdistinctValuesInColumn");
            this.menuItemRemoveAllFilters.Text = Ac.Mui.Localization.GetString("menuItemRemoveAllFilters");
            this.menuItemCopyToClipboard.Text = Ac.Mui.Localization.GetString("menuItemCopyToClipboard");

            // A null or empty caption keeps the title set in InitializeComponent.
            if (!string.IsNullOrEmpty(text))
            {
                this.Text = text;
            }

            this.uiApp = uiApp;
            this.allDocuments = new List<Document>();
            allDocuments.Add(uiApp.ActiveUIDocument.Document);
            if (readOnly)
            {
                this.dataGridView.ReadOnly = true;
            }
            else
            {
                this.dataGridView.CellValueChanged += new DataGridViewCellEventHandler(DataGridView_CellValueChanged);
                this.dataGridView.CellFormatting += new DataGridViewCellFormattingEventHandler(DataGridView_CellFormatting);
                this.dataGridView.CellBeginEdit += new DataGridViewCellCancelEventHandler(DataGridView_CellBeginEdit);
            }
        }

        /// <summary>
        /// Writes an edited cell back to the Revit parameter that has the same name as the column,
        /// on the row's element. The element comes from the hidden ZALTEZAElementHid cell, and
        /// read-only elements are left untouched. Doubles pass through Parameter_DUT_ToApi with the
        /// parameter before Set, Yes/No booleans become 1 or 0, other integers are cast and strings
        /// are set as they are. ElementId and None storage are ignored, and a column with no
        /// matching parameter changes nothing.
        /// </summary>
        private void DataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            DataGridViewRow r = dataGridView.Rows[e.RowIndex];

            // The hidden ZALTEZAElementHid cell must exist in the bound table; AddSpecialColumns keeps
            // it in selectedParameters for this lookup.
            ElementInfoCS ei = (ElementInfoCS)r.Cells[SystemGlobalParameters.ZALTEZAElementHid_ParameterName].Value;
            if (ei.ReadOnly)
                return;
            Element el = ei.Element;
            string parameterName = dataGridView.Columns[e.ColumnIndex].Name;

            Parameter p = ParameterUtilsAc.GetParameter(el, parameterName);
            if (r.Cells[e.ColumnIndex].Value is DBNull)
                return;
            if (p != null)
            {
                switch (p.StorageType)
                {
                    case StorageType.Double:
                        {
                            double d = ((double)r.Cells[e.ColumnIndex].Value).Parameter_DUT_ToApi(p);
                            p.Set(d);
                            break;
                        }
                    case StorageType.ElementId:
                        break;
                    case StorageType.Integer:
                        // Yes/No parameters are stored as integers, but the grid column holds
                        // bools, so the cell value is cast to bool and mapped to 1 or 0.
                        if (p.Definition.GetDataType() == SpecTypeId.Boolean.YesNo)
                        {
                            bool val = ((bool)r.Cells[e.ColumnIndex].Value);
                            p.Set(val ? 1 : 0);
                        }
                        else
                        {
                            p.Set((int)r.Cells[e.ColumnIndex].Value);
                        }
                        break;
                    case StorageType.None:
                        break;
                    case StorageType.String:
                        p.Set((string)r.Cells[e.ColumnIndex].Value);
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Cancels editing unless the column is listed in the row's ZALTEZAElementHIDParameters set and
        /// the element is writable. Example: a row whose set holds only Mark lets the Mark cell be
        /// edited and rejects edits in every other column.
        /// </summary>
        private void DataGridView_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            DataGridView dataGridView = (DataGridView)sender;
            HashSet<string> hidParameters = (HashSet<string>)dataGridView.Rows[e.RowIndex].Cells[SystemGlobalParameters.ZALTEZAElementHIDParameters_ParameterName].Value;
            ElementInfoCS ei = (ElementInfoCS)dataGridView.Rows[e.RowIndex].Cells[SystemGlobalParameters.ZALTEZAElementHid_ParameterName].Value;
            if (!(hidParameters.Contains(dataGridView.Columns[e.ColumnIndex].Name)) || ei.ReadOnly)
            {
                e.Cancel = true;
            }
        }
        /// <summary>
        /// Applies the same test as DataGridView_CellBeginEdit while the cells are painted. A cell
        /// that may not be edited is grayed and locked, so the user sees which cells accept input.
        /// Cells in columns that are already read-only keep their normal color.
        /// </summary>
        private void DataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            DataGridView dataGridView = (DataGridView)sender;
            HashSet<string> hidParameters = (HashSet<string>)dataGridView.Rows[e.RowIndex].Cells[SystemGlobalParameters.ZALTEZAElementHIDParameters_ParameterName].Value;
            ElementInfoCS ei = (ElementInfoCS)dataGridView.Rows[e.RowIndex].Cells[SystemGlobalParameters.ZALTEZAElementHid_ParameterName].Value;
            if (!(hidParameters.Contains(dataGridView.Columns[e.ColumnIndex].Name)) || ei.ReadOnly)
            {
                // Locking the cell marks it read-only, and cmGrid_Opening and
                // changeValueToolStripMenuItem_Click then use that to disable the menu item or
                // skip the cell.
                if (!dataGridView.Columns[e.ColumnIndex].ReadOnly)
                {
                    e.CellStyle.BackColor = Color.LightGray;
                    dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].ReadOnly = true;
                }
            }
        }
        #region Tree Logic Only
        /// <summary>
        /// Builds a caption-only tree with no grid data. _dataTable stays null, so selecting a node
        /// selects elements in Revit instead of filling the grid. The root caption joins the
        /// category or invisible-point label, the sprinkler count and the pipe role. For family
        /// instances and invisible points with extra info, it also adds the range connection
        /// description without a number. An unknown connection type colors the node red.
        /// BeginUpdate and EndUpdate bracket the whole recursive build so the tree repaints only
        /// once.
        /// </summary>
        public void InitOnlyTree(SystemTreeElement te)
        {
            this.treeViewIn.BeginUpdate();
            // A range pipe at the root suppresses range numbers in every descendant caption built
            // by BuildTreeOnly.
            if (te.Element != null && te.Element is MEPCurve && SystemManager.IsRangePipe(te.Element))
            {
                _doNotShowRangeNumber = true;
            }
            string text = string.Empty;
            // Invisible points get a localized label; a node with neither the invisible-point flag
            // nor an element starts from empty text.
            if (te.InvisiblePoint)
            {
                text = Localization.GetString("globalCaptionInvisiblePoint");
            }
            else
                if (te.Element != null)
            {
                text = te.Element.Category.Name;
            }
            if (te.PipeFixtureInformation != null)
            {
                text = text + ": " + String.Format(Localization.GetString("globalCaptionNumberofSprinklers"), te.PipeFixtureInformation.SK.ToString());
            }

            if(te.SystemTreeElementAdditionalInfo != null && te.SystemTreeElementAdditionalInfo.PipeAssignedType == PipeAssignedType.Range)
            {
                text = text + "; " + Localization.GetString("globalCaptionRangePipe");
            }

            if (te.SystemTreeElementAdditionalInfo != null && te.SystemTreeElementAdditionalInfo.PipeAssignedType == PipeAssignedType.Distribution)
            {
                text = text + "; " + Localization.GetString("globalCaptionDistibutionPipe");
            }

            bool distributionFittingTypeIsUnknown = false;                                                
            if (te.SystemTreeElementAdditionalInfo != null && (te.Element != null && te.Element is FamilyInstance || te.InvisiblePoint))
            {
                string distributionFittingType = Localization.GetString("globalCaptionUnknown");

                if (te.SystemTreeElementAdditionalInfo.RangeConnectionType == RangeConnectionType.Centerd)
                {
                    distributionFittingType = Localization.GetString("globalCaptionCenter");
                }
                else
                   if (te.SystemTreeElementAdditionalInfo.RangeConnectionType == RangeConnectionType.Sided)
                {
                    distributionFittingType = Localization.GetString("globalCaptionSide");
                }
                
                // Example: a centered connection fills the format string with the localized center
                // label, and a connection that is neither centered nor sided uses the unknown
                // label.
                text = text + "; " + String.Format(Localization.GetString("globalCaptionDistributionFittingDescriptionWithoutNumber"), distributionFittingType);
                

                if (te.SystemTreeElementAdditionalInfo.RangeConnectionType == RangeConnectionType.Unknown)
                {
                    distributionFittingTypeIsUnknown = true;
                }
            }
            else
                if (te.SystemTreeElementAdditionalInfo != null && (te.Element != null && te.Element is FamilyInstance || te.InvisiblePoint))
            {
                if (te.SystemTreeElementAdditionalInfo.FittingType == FittingType.Sprinkler)
                {
                    text = text + "; " + Localization.GetString("globalCaptionSprinklerFitting");
                    
                }
                else
                    if (te.SystemTreeElementAdditionalInfo.FittingType == FittingType.Distribution)
                {
                    text = text + "; " + Localization.GetString("globalCaptionDistributionFitting");

                }
                else
                    if (te.SystemTreeElementAdditionalInfo.FittingType == FittingType.OnRange)
                {
                    text = text + "; " + Localization.GetString("globalCaptionRangeFitting");
                }
            }
            TreeNode rootNode = this.treeViewIn.Nodes.Add(text);
            if (distributionFittingTypeIsUnknown)
            {
                rootNode.ForeColor = Color.Red;
            }
            rootNode.Tag = te;
            BuildTreeOnly(rootNode, te);
            this.treeViewIn.EndUpdate();
            if (this.treeViewIn.Nodes != null && this.treeViewIn.Nodes.Count > 0)
            {
                this.treeViewIn.ExpandAll();
            }
        }

        /// <summary>
        /// Adds one node per child, recursively, and tags each node with its SystemTreeElement for
        /// treeViewIn_AfterSelect. Captions follow the root's pattern, with a design point label
        /// after the category and the range number shown for range fittings unless
        /// _doNotShowRangeNumber is set. Red marks an unknown connection type and takes precedence
        /// over the blue used for design points.
        /// </summary>
        private void BuildTreeOnly(TreeNode rootNode, SystemTreeElement e)
        {

            foreach (SystemTreeElement se in e.Childs)
            {
                TreeNode currentRootNode = null;

                string text = string.Empty;
                if (se.InvisiblePoint)
                {
                    text = Localization.GetString("globalCaptionInvisiblePoint");
                }
                else
                    if (se.Element != null)
                {
                    text = se.Element.Category.Name;
                }
                string joinString = ": ";
                bool designPointMode = false;
                // After the design point label, the sprinkler count is joined with "; " instead of
                // ": ", so the caption keeps a single colon.
                if (se.DesignPoint)
                {
                    joinString = "; ";
                    text = text + ": " + Localization.GetString("globalCaptionDesignPoint");
                    designPointMode = true;
                }

                if (se.PipeFixtureInformation != null)
                {
                    text = text + joinString + String.Format(Localization.GetString("globalCaptionNumberofSprinklers"), se.PipeFixtureInformation.SK.ToString());
                }

                if (se.SystemTreeElementAdditionalInfo != null && se.SystemTreeElementAdditionalInfo.PipeAssignedType == PipeAssignedType.Range)
                {
                    text = text + "; " + Localization.GetString("globalCaptionRangePipe");
                }

                if (se.SystemTreeElementAdditionalInfo != null && se.SystemTreeElementAdditionalInfo.PipeAssignedType == PipeAssignedType.Distribution)
                {
                    text = text + "; " + Localization.GetString("globalCaptionDistibutionPipe");
                }

                bool distributionFittingTypeIsUnknown = false;
                // Only fittings of type Range get the connection description; other family
                // instances and invisible points get the label chosen by FittingType below.
                if (se.SystemTreeElementAdditionalInfo != null && se.SystemTreeElementAdditionalInfo.FittingType == FittingType.Range)
                {
                    string distributionFittingType = Localization.GetString("globalCaptionUnknown");

                    if (se.SystemTreeElementAdditionalInfo.RangeConnectionType == RangeConnectionType.Centerd)
                    {
                        distributionFittingType = Localization.GetString("globalCaptionCenter");
                    }
                    else if (se.SystemTreeElementAdditionalInfo.RangeConnectionType == RangeConnectionType.Sided)
                    {
                        distributionFittingType = Localization.GetString("globalCaptionSide");
                    }
                    if (!_doNotShowRangeNumber)
                    {
                        text = text + "; " + String.Format(Localization.GetString("globalCaptionDistributionFittingDescription"), distributionFittingType, se.SystemTreeElementAdditionalInfo.RangeNumber.ToString());
                    }
                    else
                    {
                        text = text + "; " + String.Format(Localization.GetString("globalCaptionDistributionFittingDescriptionWithoutNumber"), distributionFittingType);

                    }

                    if (se.SystemTreeElementAdditionalInfo.RangeConnectionType == RangeConnectionType.Unknown)
                    {
                        distributionFittingTypeIsUnknown = true;
                    }
                }
                else
                    if (se.SystemTreeElementAdditionalInfo != null && (se.Element != null && se.Element is FamilyInstance || se.InvisiblePoint))
                {
                    if (se.SystemTreeElementAdditionalInfo.FittingType == FittingType.Sprinkler)
                    {
                        text = text + "; " + Localization.GetString("globalCaptionSprinklerFitting");

                    }
                    else if (se.SystemTreeElementAdditionalInfo.FittingType == FittingType.Distribution)
                    {
                        text = text + "; " + Localization.GetString("globalCaptionDistributionFitting");

                    }
                    else
                        if (se.SystemTreeElementAdditionalInfo.FittingType == FittingType.OnRange)
                    {
                        text = text + "; " + Localization.GetString("globalCaptionRangeFitting");
                    }
                }
                currentRootNode = rootNode.Nodes.Add(text);
                if (distributionFittingTypeIsUnknown)
                {
                    currentRootNode.ForeColor = Color.Red;
                }
                // Blue is used only when red was not already set, so an unknown connection type
                // stays visible on a design point.
                if (designPointMode && !distributionFittingTypeIsUnknown)
                {
                    currentRootNode.ForeColor = Color.Blue;
                }
                currentRootNode.Tag = se;

                BuildTreeOnly(currentRootNode, se);
            }
        }
        #endregion

        #region Tree & grid logic && Aditional data manipulations
        /// <summary>
        /// Fills both the tree and the grid from one SystemTreeElement tree; a null tree leaves the
        /// form empty. The order matters. Selected columns are loaded or defaulted first and the
        /// hidden-info columns appended. Every element is then collected depth-first into one
        /// DataTable before the tree is built, because BuildTree finds each node's row by element
        /// id in that table. Selecting the root node last fills the grid through
        /// treeViewIn_AfterSelect.
        /// </summary>
        public void Init(SystemTreeElement te)
        {
            if (te != null)
            {
                // When no saved column list can be read, only the Mark parameter is selected, and
                // that default is saved for next time.
                var prop = LoadSelectedParameters();
                if (prop != null)
                {
                    selectedParameters = new List<string>(prop.Select(x => x.Name));
                }
                else
                {
                    prop = DefaultColumnsInitialization(prop);
                    SaveSelectedParameters(prop);
                    selectedParameters = new List<string>(prop.Select(x => x.Name));
                }

                AddSpecialColumns();

                var ett = new ElementsToDataTable(false);
                allParameters = new Dictionary<string, ParameterInfo>();
                hiddenColumns = new HashSet<string>();
                // Copies the still empty allParameters; BuildTable fills both dictionaries through
                // ref.
                commonParameters = new Dictionary<string, ParameterInfo>(allParameters);


                List<ElementInfoCS> elements = new List<ElementInfoCS>();
                CollectElements(elements, te);

                _dataTable = ett.BuildTable(elements, hiddenColumns, ref allParameters, ref commonParameters, allDocuments);
                // Pressure drops are converted from internal units to the document's units and
                // rounded to three decimals for the caption, so 0.12345 becomes 0.123.
                double te_pressureDrop = Math.Round((te.PressureDrop).Document_Pressure_DUT_FromApi(uiApp.ActiveUIDocument.Document), 3);
                double te_totalLineDrop = Math.Round((te.TotalLineDrop).Document_Pressure_DUT_FromApi(uiApp.ActiveUIDocument.Document), 3);

                TreeNode treeRootNode = null;
                pipeFixtureInformationDictionary = new Dictionary<long, PipeFixtureInformation>();
                _treeRows = new Dictionary<TreeNode, List<DataRow>>();
                if (te.Element != null)
                {
                    DataRow row = GetDataRowByElementId(te.Element.Id.IntOrLong());
                    if (row != null)
                    {
                        // Fixture counts are computed only when missing, so a tree already
                        // processed by CalculateFixtureElements keeps its figures.
                        if (te.PipeFixtureInformation == null)
                        {
                            PipeFixtureInformation peFiInd = new PipeFixtureInformation();
                            peFiInd = CalculateTreeFixtures(te, peFiInd);
                            te.PipeFixtureInformation = peFiInd;
                        }
                        // Only pipe curves are recorded, matching
                        // FillPipeFixtureInformationDictionary, because menuItemCalculateQvz_Click
                        // looks up entries only for pipe rows.
                        if (!pipeFixtureInformationDictionary.ContainsKey(te.Element.Id.IntOrLong()) && te.Element.Category != null && te.Element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_PipeCurves)
						{
                            pipeFixtureInformationDictionary.Add(te.Element.Id.IntOrLong(), te.PipeFixtureInformation);
                        }
                        // The caption carries pressure drop, total line drop and SK, each ended by
                        // a semicolon, for example "Pipes: PD=0.123;  LPD=0.456; NPF=3;".
                        string text = te.Element.Category.Name + ": " + "PD="+ te_pressureDrop.ToString()+ ";  " + "LPD=" +te_totalLineDrop.ToString()+ "; " + "NPF=" + te.PipeFixtureInformation.SK.ToString()+";";                        
                        if (te.DesignPoint)
                        {
                            text = Localization.GetString("globalCaptionDesingPoint") + " - " + text;
                        }
                        if (te.SystemTreeElementAdditionalInfo != null && te.SystemTreeElementAdditionalInfo.PipeAssignedType != PipeAssignedType.Unknown)
                        {                                                                                                                           
                            text = text + " PT : " + te.SystemTreeElementAdditionalInfo.PipeAssignedType.ToString() + ";";
                        }
                        treeRootNode = this.treeViewIn.Nodes.Add(text);
                        // Design points are shown in red in this tree, and the element's design
                        // parameter is set to 1 each time the tree is built.
                        if (te.DesignPoint)
                        {
                            treeRootNode.ForeColor = Color.Red;
                            SystemGlobalParameters.SetDesignParameterForElement(te.Element, 1);
                        }
                        if (!_treeRows.ContainsKey(treeRootNode))
                        {
                            _treeRows.Add(treeRootNode, new List<DataRow>());
                        }
                        _treeRows[treeRootNode].Add(row);
                    }
                }
                else
                {
                    // With no root element, the root node carries a fixed name and has no rows of
                    // its own; its children's rows still show through ViewGridRows.
                    treeRootNode = this.treeViewIn.Nodes.Add(SystemGlobalParameters.treeParentNodeName);
                }
                treeRootNode.Tag = te;
                BuildTree(treeRootNode, te);

                _mainPlumbingTreeElement = te;
                FillPipeFixtureInformationDictionary(te);
                // Setting the selected node fires treeViewIn_AfterSelect, which binds the grid.
                // The selection and width handlers are attached only afterwards, so this first
                // binding neither changes the Revit selection nor records column widths.
                this.treeViewIn.SelectedNode = treeRootNode;
                this.dataGridView.SelectionChanged += new EventHandler(dataGridView_SelectionChanged);
                this.dataGridView.ColumnWidthChanged += new DataGridViewColumnEventHandler(dataGridView_ColumnWidthChanged);
            }
        }
        /// <summary>
        /// Adds a node for each child whose element has a row in _dataTable. A child without a row
        /// is skipped along with its whole subtree, because the recursive call sits inside that
        /// branch. Each node gets one row in _treeRows and a caption with pressure drop, total line
        /// drop and fixture count. When known, the caption also gets tokens for pipe role, range
        /// fitting, connection type, range number and range sprinkler count.
        /// </summary>
        private void BuildTree(TreeNode rootNode, SystemTreeElement e)
        {
            foreach (SystemTreeElement se in e.Childs)
            {
                // Every child reached here must have an Element, because its id is read without a
                // check.
                DataRow row = GetDataRowByElementId(se.Element.Id.IntOrLong());
                if (row != null)
                {
                    double te_pressureDrop = Math.Round((se.PressureDrop).Document_Pressure_DUT_FromApi(uiApp.ActiveUIDocument.Document), 3);
                    double te_totalLineDrop = Math.Round((se.TotalLineDrop).Document_Pressure_DUT_FromApi(uiApp.ActiveUIDocument.Document), 3);

                    if (se.PipeFixtureInformation == null)
                    {
                        PipeFixtureInformation peFiInd = new PipeFixtureInformation();
                        peFiInd = CalculateTreeFixtures(se, peFiInd);
                        se.PipeFixtureInformation = peFiInd;
                    }
                    TreeNode currentRootNode = null;
                    string text = se.Element.Category.Name + ": " + "PD=" + te_pressureDrop.ToString() + ";  " + "LPD=" + te_totalLineDrop.ToString() + "; " + "NPF=" + se.PipeFixtureInformation.SK.ToString() + ";";
                    if (se.DesignPoint)
                    {
                        text = Localization.GetString("globalCaptionDesingPoint") + " - " + text;
                    }
                    // The DF token appears only when no pipe role is known, while the RCT, RN and
                    // RSC tokens below are added independently for range fittings. Example: a
                    // centered range fitting with RNCounted set, number 2 and 4 sprinklers ends in
                    // " DF; RCT : Centerd; RN : 2; RSC : 4;".
                    if (se.SystemTreeElementAdditionalInfo != null && se.SystemTreeElementAdditionalInfo.PipeAssignedType != PipeAssignedType.Unknown)
                    {
                        text = text + " PT : " + se.SystemTreeElementAdditionalInfo.PipeAssignedType.ToString() + ";";
                    }
                    else if (se.SystemTreeElementAdditionalInfo != null && se.SystemTreeElementAdditionalInfo.FittingType == FittingType.Range)
                    {
                        text = text + " DF;";
                    }
                                                                                                                  
                    if (se.SystemTreeElementAdditionalInfo != null && se.SystemTreeElementAdditionalInfo.FittingType == FittingType.Range && se.SystemTreeElementAdditionalInfo.RangeConnectionType != RangeConnectionType.Unknown)
                    {
                        text = text + " RCT : " + se.SystemTreeElementAdditionalInfo.RangeConnectionType.ToString() + ";";
                    }
                    if (se.SystemTreeElementAdditionalInfo != null && se.SystemTreeElementAdditionalInfo.FittingType == FittingType.Range && se.SystemTreeElementAdditionalInfo.RNCounted)
                    {
                        text = text + " RN : " + se.SystemTreeElementAdditionalInfo.RangeNumber.ToString() + ";";
                    }
                    if (se.SystemTreeElementAdditionalInfo != null && se.SystemTreeElementAdditionalInfo.FittingType == FittingType.Range && se.SystemTreeElementAdditionalInfo.RangeSprinklerCount > 0)
                    {
                        text = text + " RSC : " + se.SystemTreeElementAdditionalInfo.RangeSprinklerCount.ToString() + ";";
                    }
                    currentRootNode = rootNode.Nodes.Add(text);
                    if (se.DesignPoint)
                    {
                        currentRootNode.ForeColor = Color.Red;
                        SystemGlobalParameters.SetDesignParameterForElement(se.Element, 1);
                    }
                    currentRootNode.Tag = se;
                    if (!_treeRows.ContainsKey(currentRootNode))
                    {
                        _treeRows.Add(currentRootNode, new List<DataRow>());
                    }
                    _treeRows[currentRootNode].Add(row);
                    BuildTree(currentRootNode, se);
                }
            }
        }
        /// <summary>
        /// Recomputes fixture information for every descendant and resets the design parameter to 0
        /// on the root and on each descendant pipe fitting, ahead of SetDesignPoints. The root's
        /// own PipeFixtureInformation is not recomputed. Each descendant gets a fresh object, so
        /// earlier counts never accumulate. The dictionary keeps the first object stored for each
        /// se.Id and does not store later ones.
        /// </summary>
        public void CalculateFixtureElements(SystemTreeElement e, ref Dictionary<long, PipeFixtureInformation> dictionaryOfElementsAndPipeFixtureInformation)
        {
            // A failure while resetting the root is swallowed so that the walk over its children
            // still runs.
            try
            {
                if (e.Element != null && e.Element.Category != null && e.Element.Category.Id != null && e.Element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_PipeFitting)
                {
                    SystemGlobalParameters.SetDesignParameterForElement(e.Element, 0);
                }
            }
            catch { }
            foreach (SystemTreeElement se in e.Childs)
            {
                PipeFixtureInformation peFiInd = new PipeFixtureInformation();
                peFiInd = CalculateTreeFixtures(se, peFiInd);
                se.PipeFixtureInformation = peFiInd;
                if (!dictionaryOfElementsAndPipeFixtureInformation.ContainsKey(se.Id.IntOrLong()))
                {
                    dictionaryOfElementsAndPipeFixtureInformation.Add(se.Id.IntOrLong(), peFiInd);
                }
                if (se.Element != null && se.Element.Category != null && se.Element.Category.Id != null && se.Element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_PipeFitting)
                {
                    SystemGlobalParameters.SetDesignParameterForElement(se.Element, 0);
                }
                CalculateFixtureElements(se, ref dictionaryOfElementsAndPipeFixtureInformation);
            }
        }
        /// <summary>
        /// Walks every descendant. For each pipe fitting whose SK exceeds FireRatingMaxValue, it
        /// lets CheckLeaves search below that fitting for one to mark. Every PipeFixtureInformation
        /// must be set first, for example by CalculateFixtureElements, because SK is read without a
        /// null check. Marked elements are appended to setElements, which is created when null.
        /// Because the walk recurses after CheckLeaves, the same subtree can be searched from
        /// several ancestors; setPointElements keeps a fitting from being added twice.
        /// </summary>
        public void SetDesignPoints(SystemTreeElement e, ref List<Element> setElements)
        {
            showDesignPointParameterMissing = true;
            if (setElements == null)
            {
                setElements = new List<Element>();
            }
            SetDesignPointsInTree(e, ref setElements);
        }
        private void SetDesignPointsInTree(SystemTreeElement e, ref List<Element> setElements)
        {
            foreach (SystemTreeElement se in e.Childs)
            {
                if (se.Element != null && se.Element.Category != null && se.Element.Category.Id != null && se.Element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_PipeFitting && se.PipeFixtureInformation.SK > AdditionalDataManager.FireRatingMaxValue)
                {
                    CheckLeaves(se, ref setElements);
                }
                SetDesignPointsInTree(se, ref setElements);
            }
        }
        /// <summary>
        /// Searches depth-first among descendants whose SK reaches FireRatingMaxValue. It marks as
        /// a design point the first pipe fitting that either equals the limit or has no child
        /// reaching it. The search does not descend into children below the limit. Example with
        /// limit L: under a fitting above L, a child fitting with SK equal to L is marked. After
        /// marking, the method returns, so remaining siblings are not examined. A fitting already
        /// in setPointElements ends this loop without being added again.
        /// </summary>
        private void CheckLeaves(SystemTreeElement e, ref List<Element> setElements)
        {
            foreach (SystemTreeElement se in e.Childs)
            {
                if (se.PipeFixtureInformation.SK >= AdditionalDataManager.FireRatingMaxValue)
                {
                    if (se.Element != null && se.Element.Category != null && se.Element.Category.Id != null && se.Element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_PipeFitting)
                    {
                        bool leaf = true;
                        foreach (SystemTreeElement lse in se.Childs)
                        {
                            if (lse.PipeFixtureInformation.SK >= AdditionalDataManager.FireRatingMaxValue)
                            {
                                leaf = false;
                            }
                        }
                        // Inside this branch SK is already at least the limit, so the first test
                        // holds only when SK equals it exactly.
                        if (se.PipeFixtureInformation.SK <= AdditionalDataManager.FireRatingMaxValue || leaf)
                        {
                            se.DesignPoint = true;
                            if (se.Element == null)
                            {
                                break;
                            }
                            if (showDesignPointParameterMissing)
                            {
                                try
                                {
                                    if (ParameterUtilsAc.GetParameter(se.Element, SystemGlobalParameters.DesignPoint_ParameterName) != null)
                                    {
                                        showDesignPointParameterMissing = false;
                                    }
                                    else
                                    {
                                        // The progress window is hidden while the modal message is
                                        // up and shown again afterwards, so the message is not
                                        // covered.
                                        if (Progress.IsShown)
                                        {
                                            Progress.Hide();
                                        }
                                        try
                                        {
                                            // The category name comes from the document settings;
                                            // if that lookup throws, the message is shown again
                                            // with a fixed English name.
                                            MessageBox.Show(string.Format(Localization.GetString("messageNoDesignPoint")
                                                            , SystemGlobalParameters.DesignPoint_ParameterName
                                                            , uiApp.ActiveUIDocument.Document.Settings.Categories.get_Item(BuiltInCategory.OST_PipeFitting).Name),
                                                            ConfigAppDomain.GetComponentName(),
                                                            MessageBoxButtons.OK,
                                                            MessageBoxIcon.Information);

                                        }
                                        catch
                                        {
                                            MessageBox.Show(string.Format(Localization.GetString("messageNoDesignPoint")
                                                            , SystemGlobalParameters.DesignPoint_ParameterName
                                                            , "Pipe Fittings"),
                                                            ConfigAppDomain.GetComponentName(),
                                                            MessageBoxButtons.OK,
                                                            MessageBoxIcon.Information);
                                        }
                                        showDesignPointParameterMissing = false;
                                        if (!Progress.IsShown)
                                        {
                                            Progress.Show(false, false);
                                        }
                                    }
                                }
                                catch { }
                            }
                            SystemGlobalParameters.SetDesignParameterForElement(se.Element, 1);
                            if (setPointElements.Contains(se.Element.Id))
                            {
                                break;
                            }
                            setPointElements.Add(se.Element.Id);
                            setElements.Add(se.Element);
                            return;
                        }

                    }
                    CheckLeaves(se, ref setElements);
                }
            }
        }
        /// <summary>
        /// In grid mode, when _dataTable exists, it builds an empty table with every master column
        /// and read-only flag and copies in the rows of the node's subtree. It then narrows the
        /// table to the selected columns and binds it, which also clears any filter. In tree-only
        /// mode it selects the node's element in Revit. A design point is also zoomed to, and for
        /// an invisible point its direct pipe-fitting children are selected and shown instead.
        /// Every Revit call is wrapped so a failure leaves the dialog running.
        /// </summary>
        private void treeViewIn_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (_dataTable != null)
            {
                DataTable tmpTable = new DataTable();
                foreach (DataColumn c in _dataTable.Columns)
                {
                    if (!tmpTable.Columns.Contains(c.ColumnName))
                    {
                        tmpTable.Columns.Add(c.ColumnName, _dataTable.Columns[c.ColumnName].DataType);
                        tmpTable.Columns[c.ColumnName].ReadOnly = _dataTable.Columns[c.ColumnName].ReadOnly;
                    }
                }
                ViewGridRows(tmpTable, e.Node);
                ShowTmpTable(GetTmpTable(tmpTable, true));
            }

            else if (e != null && e.Node != null && e.Node.Tag != null)
            {
                try
                {
                    SystemTreeElement te = (SystemTreeElement)e.Node.Tag;
                    if (te != null)
                    {
                        if (te.Element != null || te.DesignPoint)
                        {
                            UIDocument uidoc = uiApp.ActiveUIDocument;
                            uidoc.ClearSelection();
                            if (!te.DesignPoint)
                            {
                                try
                                {
                                    uidoc.SelectElementsInDocument(new List<Element> { te.Element });
                                }
                                catch
                                {
                                }
                            }
                            else
                            {
                                List<ElementId> listOfElIds = new List<ElementId>();
                                List<Element> lstElements = new List<Element>();
                                if (te.InvisiblePoint)
                                {
                                    if (te.Childs != null && te.Childs.Count > 0)
                                    {
                                        foreach (SystemTreeElement cte in te.Childs)
                                        {
                                            if (cte.Element != null && cte.Element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_PipeFitting)
                                            {
                                                try
                                                {
                                                    ElementId elId = cte.Element.Id;
                                                    lstElements.Add(cte.Element);
                                                    listOfElIds.Add(elId);
                                                }
                                                catch { }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    try
                                    {
                                        ElementId elId = te.Element.Id;
                                        lstElements.Add(te.Element);
                                        listOfElIds.Add(elId);
                                    }
                                    catch { }
                                }
                                if (lstElements != null && lstElements.Count > 0)
                                {
                                    try
                                    {
                                        uidoc.SelectElementsInDocument(lstElements);
                                    }
                                    catch { }
                                }
                                if (listOfElIds != null && listOfElIds.Count > 0)
                                {
                                    try
                                    {
                                        uidoc.ShowElements(listOfElIds);
                                    }
                                    catch { }
                                }
                            }
                            try
                            {
                                uidoc.RefreshActiveView();
                            }
                            catch { }
                        }
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Copies the master rows stored in _treeRows into t for the node and then for every
        /// descendant, skipping rows that are deleted or detached from the master table. New rows
        /// are created, so the rows belong to t and removing or filtering them leaves _dataTable's
        /// rows in place.
        /// </summary>
        private void ViewGridRows(DataTable t, TreeNode node)
        {
            if (_treeRows.ContainsKey(node))
            {
                foreach (var r in _treeRows[node])
                {
                    if (r.RowState != DataRowState.Deleted && r.RowState != DataRowState.Detached)
                    {
                        DataRow row = t.NewRow();
                        foreach (DataColumn c in _dataTable.Columns)
                        {
                            row[c.ColumnName] = r[c.ColumnName];
                        }
                        t.Rows.Add(row);
                    }
                }
            }
            foreach (TreeNode tn in node.Nodes)
            {
                ViewGridRows(t, tn);
            }
        }
        #endregion


        #region grid

        /// <summary>
        /// Scans the master table's default view for the row whose hidden ZALTEZAElementHid holds the
        /// given id, and returns null when none matches. Each call visits every row, so building a
        /// tree of n elements scans the table n times. An error while reading a row is swallowed
        /// and the scan continues.
        /// </summary>
        public DataRow GetDataRowByElementId(long elementId)
        {
            DataRow row = null;
            foreach (DataRowView r in _dataTable.DefaultView)
            {

                DataRow dr = r.Row;
                try
                {
                    ElementInfoCS elInfoCs = dr["ZALTEZAElementHid"] as ElementInfoCS;
                    if (elInfoCs != null && elInfoCs.Id == elementId)
                    {
                        return dr;
                    }
                }
                catch { }
            }
            return row;
        }


        /// <summary>
        /// Records the new width by column name so that ShowTmpTable can restore it after the next
        /// rebind.
        /// </summary>
        private void dataGridView_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            columnsWidths[e.Column.Name] = e.Column.Width;
        }

        /// <summary>
        /// Returns a fresh list holding only the Mark parameter; the incoming list is ignored.
        /// </summary>
        private List<ParameterInfo> DefaultColumnsInitialization(List<ParameterInfo> list)
        {
            list = new List<ParameterInfo>();
            list.Add(ParameterInfo.GetMarkParameterInfo());
            return list;
        }

        /// <summary>
        /// Mirrors the grid selection into Revit. Every row with at least one selected cell
        /// contributes its element, and the Revit selection is cleared first so that it matches the
        /// grid exactly. Rows without an element are skipped, and with nothing selected Revit ends
        /// with an empty selection. Errors while collecting or selecting are swallowed, and the
        /// view is refreshed in every case.
        /// </summary>
        private void dataGridView_SelectionChanged(object sender, EventArgs e)
        {
            IEnumerable<DataGridViewRow> selectedRows = this.dataGridView.SelectedCells.Cast<DataGridViewCell>().Select(cell => cell.OwningRow).Distinct();

            UIDocument uidoc = uiApp.ActiveUIDocument;
            uidoc.ClearSelection();
            try
            {
                List<Element> tmpE = new List<Element>();
                foreach (DataGridViewRow dr in selectedRows)
                {
                    ElementInfoCS ei = (ElementInfoCS)dr.Cells[SystemGlobalParameters.ZALTEZAElementHid_ParameterName].Value;
                    if (ei != null && ei.Element != null)
                    {
                        tmpE.Add(ei.Element);
                    }
                }
                if (!CollectionUtils.IsNullOrEmptyIList(tmpE))
                {
                    uidoc.SelectElementsInDocument(tmpE);
                }
            }
            catch
            { }
            uidoc.RefreshActiveView();
        }

        #region custome tree width and fixture elements
        /// <summary>
        /// Adds one to SK for each descendant at any depth in the plumbing fixtures or sprinklers
        /// category, and records its id once in FixturIdList. The same object is passed down and
        /// returned, so counts accumulate. Example: a tee with two sprinklers below it and one more
        /// under a child pipe yields SK 3. SK grows per occurrence while ids are kept once, so a
        /// fixture reached twice counts twice in SK but appears once in the list. Every child needs
        /// a non-null Element.
        /// </summary>
        public PipeFixtureInformation CalculateTreeFixtures(SystemTreeElement e, PipeFixtureInformation pipeFixtureInformation)
        {
            foreach (SystemTreeElement se in e.Childs)
            {
                if (se.Element.Category != null && (se.Element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_PlumbingFixtures || se.Element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Sprinklers))
                {
                    {
                        pipeFixtureInformation.SK += 1;
                        if (!pipeFixtureInformation.FixturIdList.Contains(se.Element.Id.IntOrLong()))
                        {
                            pipeFixtureInformation.FixturIdList.Add(se.Element.Id.IntOrLong());
                        }
                    }
                }
                pipeFixtureInformation = CalculateTreeFixtures(se, pipeFixtureInformation);
            }
            return pipeFixtureInformation;
        }

        /// <summary>
        /// Records, for each descendant pipe curve not yet present, the PipeFixtureInformation
        /// already attached to its tree element, so the qvz calculation can look it up by element
        /// id.
        /// </summary>
        private void FillPipeFixtureInformationDictionary(SystemTreeElement e)
        {
            foreach (SystemTreeElement se in e.Childs)
            {
                if (!pipeFixtureInformationDictionary.ContainsKey(se.Element.Id.IntOrLong()) && se.Element.Category != null && se.Element.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_PipeCurves)
                {
                    pipeFixtureInformationDictionary.Add(se.Element.Id.IntOrLong(), se.PipeFixtureInformation);
                }
                FillPipeFixtureInformationDictionary(se);
            }
        }

        /// <summary>
        /// For each selected pipe row, computes a value from the pipe's fixtures and its system
        /// parameters and writes it to the pipe's qvz parameter. The fixture whose type has the
        /// largest qpt supplies maxPressure, and qhmax and U come from the system. hE is qhmax
        /// times U divided by maxPressure times the count of plumbing fixtures in the whole system.
        /// k6 is SK times hE, and k6 selects k4. Pipes lacking a dictionary entry, fixtures or any
        /// of these parameters are skipped.
        /// </summary>
        private void menuItemCalculateQvz_Click(object sender, EventArgs e)
        {
            MEPSystem mepSystem = null;
            IEnumerable<DataGridViewRow> selectedRows = this.dataGridView.SelectedCells.Cast<DataGridViewCell>().Select(cell => cell.OwningRow).Distinct();
            UIDocument uidoc = uiApp.ActiveUIDocument;
            foreach (DataGridViewRow dr in selectedRows)
            {
                ElementInfoCS ei = (ElementInfoCS)dr.Cells[SystemGlobalParameters.ZALTEZAElementHid_ParameterName].Value;
                if (ei != null && ei.Element != null && ei.Element.Category != null && ei.Element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_PipeCurves)
                {
                    try
                    {
                        MEPCurve pipe = ei.Element as MEPCurve;
                        if (pipe != null)
                        {
                            // mepSystem is replaced only when the pipe belongs to a different
                            // system than the previous row's pipe; the qhmax and U lookups below
                            // read the current one.
                            if (mepSystem == null || mepSystem.Id.IntOrLong() != pipe.MEPSystem.Id.IntOrLong())
                            {
                                mepSystem = pipe.MEPSystem;
                            }
                            // A missing key yields the default pair, whose Value is null, so such
                            // pipes are skipped.
                            var entry = pipeFixtureInformationDictionary.Where(pair => pair.Key == ei.Element.Id.IntOrLong()).SingleOrDefault();

                            if (entry.Value != null)
                            {
                                PipeFixtureInformation pfi = entry.Value;

                                if (pfi.FixturIdList != null && pfi.FixturIdList.Count > 0)
                                {
                                    // Starting from double.MinValue makes the first fixture with a
                                    // qpt parameter the initial maximum, even when its value is
                                    // zero or negative.
                                    double maxPressure = double.MinValue;
                                    FamilyInstance maxFixture = null;
                                    Parameter maxPressureParameter = null;
                                    Parameter qhmax = ParameterUtilsAc.GetParameter(mepSystem, "qhmax");
                                    Parameter u = ParameterUtilsAc.GetParameter(mepSystem, "U");
                                    for (int i = 0; i < pfi.FixturIdList.Count; i++)
                                    {
                                        FamilyInstance fixture = CollectorUtils.GetElement(uidoc.Document, pfi.FixturIdList[i]) as FamilyInstance;
                                        if (fixture != null && fixture.Symbol != null)
                                        {
                                            Parameter pressureParameter = ParameterUtilsAc.GetParameter(fixture.Symbol, "qpt");
                                            if (pressureParameter != null)
                                            {
                                                double pressure = pressureParameter.AsDouble();
                                                if (pressure > maxPressure)
                                                {
                                                    maxFixture = fixture;
                                                    maxPressureParameter = pressureParameter;
                                                    maxPressure = pressure;
                                                }
                                            }
                                        }
                                    }
                                    if (maxFixture != null && maxPressureParameter != null && qhmax != null && u != null)
                                    {
                                        int fixtureUnits = u.AsInteger();
                                        int fixtureCount = pfi.SK;
                                        // SK is replaced as the fixture count by the number of
                                        // plumbing fixtures in the entire system whenever the
                                        // system's element set is available; sprinklers are not
                                        // counted here. SK itself is still used below as
                                        // combinedCount.
                                        if (pipe.MEPSystem != null && pipe.MEPSystem.Elements != null)
                                        {
                                            fixtureCount = 0;
                                            foreach (Element systemElement in pipe.MEPSystem.Elements)
                                            {
                                                if (systemElement.Category != null && systemElement.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_PlumbingFixtures)
                                                {
                                                    fixtureCount++;
                                                }
                                            }
                                        }
                                        int combinedCount = pfi.SK;
                                        // Worked example: qhmax 2, U 10, maxPressure 0.5 and 20
                                        // system fixtures give hE = 20 / 10 = 2. With SK 3, k6 = 6
                                        // and k7 = 5.985, so k4 = 0.2 + 0.777 · 5.985^0.686 ≈ 2.85
                                        // and qV = 5 · 0.5 · 2.85 ≈ 7.13. If k6 exceeds 10 or is
                                        // NaN, neither branch runs, k4 stays 0 and qV is 0. A
                                        // positive numerator over a zero denominator gives
                                        // positive infinity, which exceeds 10.
                                        double hE = qhmax.AsDouble() * fixtureUnits / (maxPressure * fixtureCount);
                                        double k4 = 0;
                                        double k6 = combinedCount * hE;
                                        if ((0.015 <= k6) && (k6 <= 10))
                                        {
                                            double k7 = k6 - 0.015;
                                            k4 = 0.2 + 0.777 * Math.Pow(k7, 0.686);
                                        }
                                        else if (k6 < 0.015)
                                        {
                                            k4 = 0.2;
                                        }
                                        double qV = 5 * maxPressure * k4;
                                        Parameter qvz = ParameterUtilsAc.GetParameter(ei.Element, "qvz");
                                        // A missing qvz parameter or a failed Set is swallowed,
                                        // leaving the pipe unchanged.
                                        try
                                        {
                                            qvz.Set(qV);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any other failure for a row is reported in a message box, and the loop
                        // continues with the next selected row.
                        MessageBox.Show(ex.Message, ConfigAppDomain.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
        }
        #endregion
        /// <summary>
        /// Rebinds the grid to dt and restores the saved column widths by name. The width handler
        /// is detached during the rebind so that the newly generated columns, with default widths,
        /// do not overwrite columnsWidths. Clearing DataSource first forces the columns to be
        /// regenerated. Each binding also raises DataSourceChanged, which sets column visibility.
        /// </summary>
        void ShowTmpTable(DataTable dt)
        {
            dataGridView.ColumnWidthChanged -= new DataGridViewColumnEventHandler(dataGridView_ColumnWidthChanged);
            dataGridView.DataSource = null;
            dataGridView.DataSource = dt;
            foreach (string columnName in columnsWidths.Keys)
            {
                if (dataGridView.Columns.Contains(columnName))
                {
                    dataGridView.Columns[columnName].Width = columnsWidths[columnName];
                }
            }
            dataGridView.ColumnWidthChanged += new DataGridViewColumnEventHandler(dataGridView_ColumnWidthChanged);
        }

        /// <summary>
        /// Builds a table with only the selected columns that exist in the source, in
        /// selectedParameters order and with their data types. When withData is set, the source
        /// rows are copied column by column. Filters call it without data to get an empty table
        /// shaped like the bound one.
        /// </summary>
        DataTable GetTmpTable(DataTable table, bool withData)
        {
            DataTable tmpTable = new DataTable();
            foreach (string columnName in selectedParameters)
            {
                if (table.Columns.Contains(columnName))
                {
                    tmpTable.Columns.Add(columnName, table.Columns[columnName].DataType);
                }
            }
            if (withData)
            {
                foreach (DataRow r in table.Rows)
                {
                    DataRow row = tmpTable.NewRow();
                    foreach (DataColumn c in tmpTable.Columns)
                    {
                        row[c] = r[c.ColumnName];
                    }
                    tmpTable.Rows.Add(row);
                }
            }
            return tmpTable;
        }
        #endregion

        #region Columns and parameters
        /// <summary>
        /// Appends the two hidden-info columns if absent. They carry the element and its editable
        /// parameter names, which the cell handlers, the selection sync and the filters read, and
        /// GetTmpTable would drop them otherwise. It must run after every change to
        /// selectedParameters.
        /// </summary>
        void AddSpecialColumns()
        {
            if (!selectedParameters.Contains(SystemGlobalParameters.ZALTEZAElementHid_ParameterName))
            {
                selectedParameters.Add(SystemGlobalParameters.ZALTEZAElementHid_ParameterName);
            }
            if (!selectedParameters.Contains(SystemGlobalParameters.ZALTEZAElementHIDParameters_ParameterName))
            {
                selectedParameters.Add(SystemGlobalParameters.ZALTEZAElementHIDParameters_ParameterName);
            }
        }
        /// <summary>
        /// Walks the tree in pre-order and adds a writable ElementInfoCS for every node that has an
        /// element. Nodes without one add nothing, but their children are still visited.
        /// </summary>
        void CollectElements(List<ElementInfoCS> elements, SystemTreeElement e)
        {
            if (e.Element != null)
            {
                elements.Add(new ElementInfoCS(e.Element, true));
            }
            foreach (SystemTreeElement se in e.Childs)
            {
                CollectElements(elements, se);
            }
        }

        /// <summary>
        /// A column is shown only when it is selected and not in hiddenColumns. The two hidden-info
        /// columns are always selected through AddSpecialColumns, so hiddenColumns alone decides
        /// whether they show.
        /// </summary>
        private void dataGridView_DataSourceChanged(object sender, EventArgs e)
        {
            foreach (DataGridViewColumn c in ((DataGridView)sender).Columns)
            {
                c.Visible = !(hiddenColumns.Contains(c.Name)) && (selectedParameters.Contains(c.Name));
            }

        }
        /// <summary>
        /// Reads the saved column list from the XML data file; any exception returns null, and Init
        /// then falls back to the default.
        /// </summary>
        List<ParameterInfo> LoadSelectedParameters()
        {
            try
            {
                return (List<ParameterInfo>)ApplicationData.DeserializeXml(typeof(List<ParameterInfo>), SystemGlobalParameters.SelectedParametersRadiatorsDataFile);
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// A failure is shown as an error message, and the in-memory column list still changes.
        /// </summary>
        void SaveSelectedParameters(List<ParameterInfo> selectedParameters)
        {
            try
            {
                ApplicationData.SerializeXml(selectedParameters, SystemGlobalParameters.SelectedParametersRadiatorsDataFile);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ConfigAppDomain.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Opens the parameter picker seeded from the saved list. On OK it saves the choice,
        /// rebuilds the column list and rebinds the rows of the selected node. The picker reads the
        /// saved file again rather than the in-memory list.
        /// </summary>
        void btSelectParameters_Click(object sender, EventArgs e)
        {
            using SelectElementsForm form = new SelectElementsForm(allParameters, commonParameters, LoadSelectedParameters());
            form.ShowDialog();
            if (form.DialogResult == DialogResult.OK)
            {
                SaveSelectedParameters(form.SelectedParameters);
                selectedParameters = new List<string>(form.SelectedParameters.Select(x => x.Name));
                AddSpecialColumns();
                if (treeViewIn.SelectedNode != null)
                {
                    var tmpElems = new HashSet<ElementInfoCS>();
                    foreach (DataGridViewRow r in dataGridView.Rows)
                    {
                        if (dataGridView.Columns.Contains(SystemGlobalParameters.ZALTEZAElementHid_ParameterName))
                        {
                            ElementInfoCS ei = (ElementInfoCS)r.Cells[SystemGlobalParameters.ZALTEZAElementHid_ParameterName].Value;
                            tmpElems.Add(ei);
                        }
                    }
                    // Rebinding resets the grid to all rows of the node. The filter then keeps
                    // only the elements that were shown before, so a filtered view stays filtered
                    // with the new columns.
                    treeViewIn_AfterSelect(treeViewIn, new TreeViewEventArgs(treeViewIn.SelectedNode));
                    FilterRows(delegate (object x)
                    { return tmpElems.Contains((ElementInfoCS)((DataRow)x)[SystemGlobalParameters.ZALTEZAElementHid_ParameterName]); });
                }
            }
        }
        /// <summary>
        /// Rebuilds the bound table with the current columns, keeping only rows for which showRow
        /// returns true; a null predicate yields an empty grid. Rows come from the grid's own bound
        /// DataRows, so an earlier filter narrows further.
        /// </summary>
        void FilterRows(ShowRow<object> showRow)
        {
            DataTable tmpTable = GetTmpTable((DataTable)dataGridView.DataSource, false);
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                DataRow tmpRow = ((DataRowView)row.DataBoundItem).Row;
                if (showRow != null && showRow(tmpRow))
                {
                    var newRow = tmpTable.NewRow();
                    foreach (DataColumn column in tmpTable.Columns)
                    {
                        newRow[column.ColumnName] = tmpRow[column.ColumnName];
                    }
                    tmpTable.Rows.Add(newRow);
                }
            }
            ShowTmpTable(tmpTable);
        }
        #endregion


        #region buttons
        /// <summary>
        /// OK closes with DialogResult.OK, and FormClosing then stores the position.
        /// </summary>
        private void btOk_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }
        /// <summary>
        /// Passes the grid itself, with its current binding and any filter, to the export.
        /// </summary>
        private void btExcel_Click(object sender, EventArgs e)
        {
            ExportToExcel(dataGridView);
        }
        /// <summary>
        /// The new-row placeholder is turned off before the grid is handed to TableDataFormatForm,
        /// so no empty row is passed along.
        /// </summary>
        private void btDrawTable_Click(object sender, EventArgs e)
        {
            Form form = this.FindForm();
            dataGridView.AllowUserToAddRows = false;
            new TableDataFormatForm(dataGridView, uiApp, null).ShowDialog();
        }
        #endregion

        #region context menu (right click)
        /// <summary>
        /// The clipboard is cleared first, so with no selected cells it ends up empty.
        /// </summary>
        private void copyToClipboardToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Clipboard.Clear();
            if (dataGridView.SelectedCells.Count > 0)
            {
                Clipboard.SetDataObject(dataGridView.GetClipboardContent());
            }
        }

        /// <summary>
        /// Selects, in every row, the cell of the first visible selected column. SelectionChanged
        /// is detached meanwhile so that Revit is not updated cell by cell. No event fires after
        /// reattaching, so the Revit selection stays as it was.
        /// </summary>
        private void selectColumnToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var columns = dataGridView.SelectedCells.Cast<DataGridViewCell>().Where(cell => cell.OwningColumn.Visible == true).Select(cell => cell.OwningColumn).Distinct();
            DataGridViewColumn c = columns.FirstOrDefault();
            if (c != null)
            {
                dataGridView.SelectionChanged -= new EventHandler(dataGridView_SelectionChanged);
                foreach (DataGridViewRow row in dataGridView.Rows)
                {
                    row.Cells[c.Index].Selected = true;
                }
                dataGridView.SelectionChanged += new EventHandler(dataGridView_SelectionChanged);
            }
        }

        /// <summary>
        /// Asks for one value, using the first selected cell to set up the dialog, and writes it to
        /// every selected cell that is not read-only. In editable mode each assignment raises
        /// CellValueChanged, which writes the value to the Revit parameter.
        /// </summary>
        private void changeValueToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (dataGridView.SelectedCells.Count > 0)
            {
                FormGetValue fgv = new FormGetValue(Localization.GetString("globalCaptionChangeValue"), dataGridView.SelectedCells[0]);
                fgv.ShowDialog();
                if (fgv.DialogResult == DialogResult.OK)
                {
                    foreach (DataGridViewCell dc in dataGridView.SelectedCells)
                    {
                        if (!dc.ReadOnly)
                        {
                            dc.Value = fgv.ReturnValue;
                        }
                    }
                    buttonExcel.Focus();
                }
            }
        }

        private void filterBySelectedDataToolStripMenuItem_Click(object sender, EventArgs e)
        {
            List<DataGridViewCell> cells = new List<DataGridViewCell>();
            foreach (DataGridViewCell cell in dataGridView.SelectedCells)
            {
                cells.Add(cell);
            }
            FilterByCells(cells);
        }

        /// <summary>
        /// Keeps a row when, for every column that has a selected cell, the row's value in that
        /// column equals at least one selected value of that column. That is OR within a column and
        /// AND across columns. Example: selecting 1 and 2 in column A and "x" in column B keeps
        /// rows where A is 1 or 2 and B is "x". An empty cell list keeps every row. Rows come from
        /// the current grid, so filters stack until Remove All Filters rebinds from the tree.
        /// </summary>
        void FilterByCells(List<DataGridViewCell> cells)
        {
            DataTable tmpTable = GetTmpTable((DataTable)dataGridView.DataSource, false);
            // Reused for each row: cleared and refilled with one flag per selected column, false
            // until a match is found.
            var columnDictionary = new Dictionary<int, bool>(cells.Count);
            foreach (DataGridViewRow r in dataGridView.Rows)
            {
                columnDictionary.Clear();
                foreach (DataGridViewCell c in cells)
                {
                    if (!columnDictionary.ContainsKey(c.ColumnIndex))
                    {
                        columnDictionary.Add(c.ColumnIndex, false);
                    }
                    if (r.Cells[c.ColumnIndex].Value.Equals(c.Value))
                    {
                        columnDictionary[c.ColumnIndex] = true;
                    }
                }
                bool allChecked = true;
                foreach (var value in columnDictionary.Values)
                {
                    if (!value)
                    {
                        allChecked = false;
                        break;
                    }
                }
                DataRow tmpR = ((DataRowView)r.DataBoundItem).Row;
                if (allChecked)
                {
                    var newRow = tmpTable.NewRow();
                    foreach (DataColumn column in tmpTable.Columns)
                    {
                        newRow[column.ColumnName] = tmpR[column.ColumnName];
                    }
                    tmpTable.Rows.Add(newRow);
                }
            }
            ShowTmpTable(tmpTable);
        }

        /// <summary>
        /// Replays the node selection, which rebuilds the grid from the master table for the
        /// current node and so discards every filter; the selected columns stay.
        /// </summary>
        private void removeAllFiltersToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TreeViewEventArgs tevent = new TreeViewEventArgs(treeViewIn.SelectedNode);
            treeViewIn_AfterSelect(sender, tevent);
        }

        /// <summary>
        /// Builds a table with one column per selected visible grid column, holding that column's
        /// distinct, sorted, non-null values from visible rows. The columns sit side by side and
        /// can have different lengths. Example: A with values 3, 1, 3 and B with "x" gives rows (1,
        /// "x") and (3, empty). Each cell chosen in the dialog is matched to the first grid cell in
        /// the same column with an equal value, and those cells drive FilterByCells.
        /// </summary>
        private void distinctValuesInColumnToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var columns = dataGridView.SelectedCells.Cast<DataGridViewCell>().Where(cell => cell.OwningColumn.Visible == true).Select(cell => cell.OwningColumn).Distinct();
            DataTable tmpTable = new DataTable();

            foreach (DataGridViewColumn c in this.dataGridView.Columns)
            {
                if (columns.Contains(c))
                {
                    tmpTable.Columns.Add(c.Name, c.ValueType);
                }
            }
            foreach (DataGridViewColumn column in columns)
            {
                // DBNull cells are left out before sorting, so empty values are never offered.
                var rt = dataGridView.Rows.Cast<DataGridViewRow>().Where(row => row.Visible && row.Cells[column.Index].Value != DBNull.Value).OrderBy(row => row.Cells[column.Index].Value);
                var r = rt.Select(row => row.Cells[column.Index].Value).Distinct();
                int i = 0;
                foreach (var o in r)
                {
                    DataRow row;
                    // Existing rows are reused so that each column starts at the first row. A
                    // longer column adds rows, and earlier columns stay empty in those rows.
                    if (i < tmpTable.Rows.Count)
                    {
                        row = tmpTable.Rows[i];
                    }
                    else
                    {
                        row = tmpTable.NewRow();
                        tmpTable.Rows.Add(row);
                    }
                    row[column.Name] = o;
                    i++;
                }
            }
            DistinctValuesForm dvf = new DistinctValuesForm(tmpTable);
            dvf.ShowDialog();
            if (dvf.DialogResult == DialogResult.OK)
            {
                List<DataGridViewCell> cells = new List<DataGridViewCell>();
                // One grid cell per chosen value is enough, because FilterByCells compares values
                // by column index.
                foreach (DataGridViewCell c in dvf.SelectedCells)
                {
                    foreach (DataGridViewRow r in dataGridView.Rows)
                    {
                        if (c.Value.Equals(r.Cells[c.OwningColumn.Name].Value))
                        {
                            cells.Add(r.Cells[c.OwningColumn.Name]);
                            break;
                        }
                    }
                }
                FilterByCells(cells);
            }
        }

        /// <summary>
        /// Select Column is enabled only when all selected cells lie in one column. Change Value
        /// additionally needs that column and every selected cell to be writable. With no selection
        /// both stay disabled.
        /// </summary>
        private void cmGrid_Opening(object sender, CancelEventArgs e)
        {
            List<DataGridViewColumn> columns = GetSelectedColumns();
            this.menuItemChangeValue.Enabled = false;
            this.menuItemSelectColumn.Enabled = false;
            if (columns.Count == 1)
            {
                this.menuItemSelectColumn.Enabled = true;
                if (!columns[0].ReadOnly)
                {
                    this.menuItemChangeValue.Enabled = true;
                }
            }
            foreach (DataGridViewCell cell in dataGridView.SelectedCells)
            {
                if (cell.ReadOnly)
                {
                    this.menuItemChangeValue.Enabled = false;
                    return;
                }
            }
        }

        /// <summary>
        /// Distinct owning columns of all selected cells, hidden ones included.
        /// </summary>
        private List<DataGridViewColumn> GetSelectedColumns()
        {
            return dataGridView.SelectedCells.Cast<DataGridViewCell>().Select(cell => cell.OwningColumn).Distinct().ToList();
        }
        #endregion

        #region form
        /// <summary>
        /// Setting DialogResult on a modal form closes it, so no Close call is needed.
        /// </summary>
        private void btCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Stores position and size in the static fields whenever the form closes, including
        /// through Cancel and the window's close box.
        /// </summary>
        private void BalancingForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            locationX = Location.X;
            locationY = Location.Y;
            height = Height;
            width = Width;
        }
        void SetPosition()
        {
            // A stored X of zero is treated as a first open; in that case only the location is set
            // and the size set in InitializeComponent is kept.
            if (locationX != 0)
            {
                // set location from previous form open
                Location = new System.Drawing.Point(locationX, locationY);
                Size = new System.Drawing.Size(width, height);
            }
            else
            {
                // set location for first time form open 
                Location = new System.Drawing.Point(100, 100);
            }
        }
        private void BalancingFormForm_Load(object sender, EventArgs e)
        {
            SetPosition();
        }

        /// <summary>
        /// Pressing F1 on the form opens the add-in's help; the event arguments are not used.
        /// </summary>
        public void OpenHelp(object sender, HelpEventArgs hlpevent)
        {
            ConfigAppDomain.ShowHelp();
        }
        #endregion form

        #region designer
        /// <summary>
        /// Disposing the container also disposes the context menu, which was created with it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a split container with the tree in its fixed left panel, which keeps its width
        /// when the form resizes, and the grid above the button row on the right. It wires tree
        /// selection, grid data-source changes, menu opening and clicks, the buttons, and form
        /// load, closing and help.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.treeViewIn = new TreeView();
            this.tableLayoutPanelGrid = new TableLayoutPanel();
            this.dataGridView = new DataGridView();
            this.cmGrid = new ContextMenuStrip(this.components);
            this.menuItemChangeValue = new ToolStripMenuItem();
            this.menuItemDeleteRows = new ToolStripMenuItem();
            this.toolStripSeparator3 = new ToolStripSeparator();
            this.menuItemSelectColumn = new ToolStripMenuItem();
            this.menuItemfilterBySelectedData = new ToolStripMenuItem();
            this.menuItemdistinctValuesInColumn = new ToolStripMenuItem();
            this.menuItemRemoveAllFilters = new ToolStripMenuItem();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.menuItemCopyToClipboard = new ToolStripMenuItem();
            this.splitContainer1 = new SplitContainer();
            this.tableLayoutPanel5 = new TableLayoutPanel();
            this.tableLayoutPanelMain = new TableLayoutPanel();
            this.buttonDrawTable = new Button();
            this.buttonExcel = new Button();
            this.tableLayoutPanelOKCancel = new TableLayoutPanel();
            this.buttonCancel = new Button();
            this.buttonOK = new Button();
            this.buttonSelectParameters = new Button();
            this.tableLayoutPanelExportDrawSelect = new TableLayoutPanel();
            this.tableLayoutPanelGrid.SuspendLayout();
            ((ISupportInitialize)this.dataGridView).BeginInit();
            this.cmGrid.SuspendLayout();
            ((ISupportInitialize)this.splitContainer1).BeginInit();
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
            this.treeViewIn.Dock = DockStyle.Fill;
            this.treeViewIn.HideSelection = false;
            this.treeViewIn.Location = new System.Drawing.Point(3, 3);
            this.treeViewIn.Name = "treeViewIn";
            this.treeViewIn.Size = new System.Drawing.Size(184, 451);
            this.treeViewIn.TabIndex = 1;
            this.treeViewIn.AfterSelect += new TreeViewEventHandler(this.treeViewIn_AfterSelect);
            // 
            // tableLayoutPanelGrid
            // 
            this.tableLayoutPanelGrid.AutoSize = true;
            this.tableLayoutPanelGrid.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanelGrid.ColumnCount = 1;
            this.tableLayoutPanelGrid.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanelGrid.Controls.Add(this.tableLayoutPanelExportDrawSelect, 0, 1);
            this.tableLayoutPanelGrid.Controls.Add(this.dataGridView, 0, 0);
            this.tableLayoutPanelGrid.Dock = DockStyle.Fill;
            this.tableLayoutPanelGrid.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelGrid.Name = "tableLayoutPanelGrid";
            this.tableLayoutPanelGrid.RowCount = 2;
            this.tableLayoutPanelGrid.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanelGrid.RowStyles.Add(new RowStyle());
            this.tableLayoutPanelGrid.Size = new System.Drawing.Size(673, 457);
            this.tableLayoutPanelGrid.TabIndex = 0;
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.ContextMenuStrip = this.cmGrid;
            this.dataGridView.Dock = DockStyle.Fill;
            this.dataGridView.Location = new System.Drawing.Point(3, 3);
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.Size = new System.Drawing.Size(667, 410);
            this.dataGridView.TabIndex = 5;
            this.dataGridView.DataSourceChanged += new EventHandler(this.dataGridView_DataSourceChanged);
            // 
            // cmGrid
            // 
            this.cmGrid.Items.AddRange(new ToolStripItem[] {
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
            this.cmGrid.Opening += new CancelEventHandler(this.cmGrid_Opening);
            // 
            // menuItemChangeValue
            // 
            this.menuItemChangeValue.Name = "menuItemChangeValue";
            this.menuItemChangeValue.Size = new System.Drawing.Size(192, 22);
            this.menuItemChangeValue.Text = "Change Value";
            this.menuItemChangeValue.Click += new EventHandler(this.changeValueToolStripMenuItem_Click);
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
            this.menuItemSelectColumn.Click += new EventHandler(this.selectColumnToolStripMenuItem_Click);
            // 
            // menuItemfilterBySelectedData
            // 
            this.menuItemfilterBySelectedData.Name = "menuItemfilterBySelectedData";
            this.menuItemfilterBySelectedData.Size = new System.Drawing.Size(192, 22);
            this.menuItemfilterBySelectedData.Text = "Filter by Selected Data";
            this.menuItemfilterBySelectedData.Click += new EventHandler(this.filterBySelectedDataToolStripMenuItem_Click);
            // 
            // menuItemdistinctValuesInColumn
            // 
            this.menuItemdistinctValuesInColumn.Name = "menuItemdistinctValuesInColumn";
            this.menuItemdistinctValuesInColumn.Size = new System.Drawing.Size(192, 22);
            this.menuItemdistinctValuesInColumn.Text = "Distinct Values in Column";
            this.menuItemdistinctValuesInColumn.Click += new EventHandler(this.distinctValuesInColumnToolStripMenuItem_Click);
            // 
            // menuItemRemoveAllFilters
            // 
            this.menuItemRemoveAllFilters.Name = "menuItemRemoveAllFilters";
            this.menuItemRemoveAllFilters.Size = new System.Drawing.Size(192, 22);
            this.menuItemRemoveAllFilters.Text = "Remove All Filters";
            this.menuItemRemoveAllFilters.Click += new EventHandler(this.removeAllFiltersToolStripMenuItem_Click);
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
            this.menuItemCopyToClipboard.Click += new EventHandler(this.copyToClipboardToolStripMenuItem_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.FixedPanel = FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(8, 8);
            this.splitContainer1.Margin = new Padding(8, 8, 8, 4);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.tableLayoutPanel5);
            this.splitContainer1.Panel2.Controls.Add(this.tableLayoutPanelGrid);
            this.splitContainer1.Size = new System.Drawing.Size(867, 457);
            this.splitContainer1.SplitterDistance = 190;
            this.splitContainer1.TabIndex = 3;
            // 
            // tableLayoutPanel5
            // 
            this.tableLayoutPanel5.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel5.ColumnCount = 1;
            this.tableLayoutPanel5.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel5.Controls.Add(this.treeViewIn, 0, 0);
            this.tableLayoutPanel5.Dock = DockStyle.Fill;
            this.tableLayoutPanel5.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel5.Name = "tableLayoutPanel5";
            this.tableLayoutPanel5.RowCount = 1;
            this.tableLayoutPanel5.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel5.Size = new System.Drawing.Size(190, 457);
            this.tableLayoutPanel5.TabIndex = 2;
            // 
            // tableLayoutPanelMain
            // 
            this.tableLayoutPanelMain.ColumnCount = 1;
            this.tableLayoutPanelMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanelMain.Controls.Add(this.splitContainer1, 0, 0);
            this.tableLayoutPanelMain.Dock = DockStyle.Fill;
            this.tableLayoutPanelMain.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            this.tableLayoutPanelMain.RowCount = 1;
            this.tableLayoutPanelMain.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.tableLayoutPanelMain.Size = new System.Drawing.Size(883, 469);
            this.tableLayoutPanelMain.TabIndex = 4;
            // 
            // buttonDrawTable
            // 
            this.buttonDrawTable.Anchor = AnchorStyles.Left;
            this.buttonDrawTable.AutoSize = true;
            this.buttonDrawTable.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.buttonDrawTable.Location = new System.Drawing.Point(97, 6);
            this.buttonDrawTable.MinimumSize = new System.Drawing.Size(80, 0);
            this.buttonDrawTable.Name = "buttonDrawTable";
            this.buttonDrawTable.Size = new System.Drawing.Size(80, 23);
            this.buttonDrawTable.TabIndex = 3;
            this.buttonDrawTable.Text = "Draw Table";
            this.buttonDrawTable.UseVisualStyleBackColor = true;
            this.buttonDrawTable.Click += new EventHandler(this.btDrawTable_Click);
            // 
            // buttonExcel
            // 
            this.buttonExcel.Anchor = AnchorStyles.Left;
            this.buttonExcel.AutoSize = true;
            this.buttonExcel.Location = new System.Drawing.Point(3, 6);
            this.buttonExcel.MinimumSize = new System.Drawing.Size(80, 0);
            this.buttonExcel.Name = "buttonExcel";
            this.buttonExcel.Size = new System.Drawing.Size(88, 23);
            this.buttonExcel.TabIndex = 2;
            this.buttonExcel.Text = "Export to Excel";
            this.buttonExcel.UseVisualStyleBackColor = true;
            this.buttonExcel.Click += new EventHandler(this.btExcel_Click);
            // 
            // tableLayoutPanelOKCancel
            // 
            this.tableLayoutPanelOKCancel.Anchor = AnchorStyles.Right;
            this.tableLayoutPanelOKCancel.AutoSize = true;
            this.tableLayoutPanelOKCancel.ColumnCount = 2;
            this.tableLayoutPanelOKCancel.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanelOKCancel.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanelOKCancel.Controls.Add(this.buttonOK, 0, 0);
            this.tableLayoutPanelOKCancel.Controls.Add(this.buttonCancel, 1, 0);
            this.tableLayoutPanelOKCancel.Location = new System.Drawing.Point(492, 3);
            this.tableLayoutPanelOKCancel.Name = "tableLayoutPanelOKCancel";
            this.tableLayoutPanelOKCancel.RowCount = 1;
            this.tableLayoutPanelOKCancel.RowStyles.Add(new RowStyle());
            this.tableLayoutPanelOKCancel.Size = new System.Drawing.Size(172, 29);
            this.tableLayoutPanelOKCancel.TabIndex = 3;
            // 
            // buttonCancel
            // 
            this.buttonCancel.AutoSize = true;
            this.buttonCancel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.buttonCancel.Location = new System.Drawing.Point(89, 3);
            this.buttonCancel.MinimumSize = new System.Drawing.Size(80, 0);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(80, 23);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new EventHandler(this.btCancel_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.AutoSize = true;
            this.buttonOK.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.buttonOK.Location = new System.Drawing.Point(3, 3);
            this.buttonOK.MinimumSize = new System.Drawing.Size(80, 0);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(80, 23);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new EventHandler(this.btOk_Click);
            // 
            // buttonSelectParameters
            // 
            this.buttonSelectParameters.Anchor = AnchorStyles.Left;
            this.buttonSelectParameters.AutoSize = true;
            this.buttonSelectParameters.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.buttonSelectParameters.Location = new System.Drawing.Point(183, 6);
            this.buttonSelectParameters.MinimumSize = new System.Drawing.Size(80, 0);
            this.buttonSelectParameters.Name = "buttonSelectParameters";
            this.buttonSelectParameters.Size = new System.Drawing.Size(103, 23);
            this.buttonSelectParameters.TabIndex = 1;
            this.buttonSelectParameters.Text = "Select Parameters";
            this.buttonSelectParameters.UseVisualStyleBackColor = true;
            this.buttonSelectParameters.Click += new EventHandler(this.btSelectParameters_Click);
            // 
            // tableLayoutPanelExportDrawSelect
            // 
            this.tableLayoutPanelExportDrawSelect.AutoSize = true;
            this.tableLayoutPanelExportDrawSelect.ColumnCount = 4;
            this.tableLayoutPanelExportDrawSelect.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanelExportDrawSelect.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanelExportDrawSelect.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanelExportDrawSelect.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanelExportDrawSelect.Controls.Add(this.buttonSelectParameters, 2, 0);
            this.tableLayoutPanelExportDrawSelect.Controls.Add(this.tableLayoutPanelOKCancel, 3, 0);
            this.tableLayoutPanelExportDrawSelect.Controls.Add(this.buttonExcel, 0, 0);
            this.tableLayoutPanelExportDrawSelect.Controls.Add(this.buttonDrawTable, 1, 0);
            this.tableLayoutPanelExportDrawSelect.Dock = DockStyle.Fill;
            this.tableLayoutPanelExportDrawSelect.Location = new System.Drawing.Point(3, 419);
            this.tableLayoutPanelExportDrawSelect.Name = "tableLayoutPanelExportDrawSelect";
            this.tableLayoutPanelExportDrawSelect.RowCount = 1;
            this.tableLayoutPanelExportDrawSelect.RowStyles.Add(new RowStyle());
            this.tableLayoutPanelExportDrawSelect.Size = new System.Drawing.Size(667, 35);
            this.tableLayoutPanelExportDrawSelect.TabIndex = 4;
            // 
            // SystemElementsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(883, 469);
            this.Controls.Add(this.tableLayoutPanelMain);
            this.MinimumSize = new System.Drawing.Size(726, 125);
            this.Name = "SystemElementsForm";
            this.ShowIcon = false;
            this.Text = "Balance ";
            this.FormClosing += new FormClosingEventHandler(this.BalancingForm_FormClosing);
            this.Load += new EventHandler(this.BalancingFormForm_Load);
            this.HelpRequested += new HelpEventHandler(this.OpenHelp);
            this.tableLayoutPanelGrid.ResumeLayout(false);
            this.tableLayoutPanelGrid.PerformLayout();
            ((ISupportInitialize)this.dataGridView).EndInit();
            this.cmGrid.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((ISupportInitialize)this.splitContainer1).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.tableLayoutPanel5.ResumeLayout(false);
            this.tableLayoutPanelMain.ResumeLayout(false);
            this.tableLayoutPanelOKCancel.ResumeLayout(false);
            this.tableLayoutPanelOKCancel.PerformLayout();
            this.tableLayoutPanelExportDrawSelect.ResumeLayout(false);
            this.tableLayoutPanelExportDrawSelect.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
