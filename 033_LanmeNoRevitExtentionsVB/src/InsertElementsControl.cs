/*
 * Handles the panel's UI events and hands almost all of the work to an InsertElementsControler,
 * which does the tree, grid and model work. Init has to run while the control sits inside a
 * FormElementsBidInsert, because that is the only place the controller is created. Until then,
 * every handler that forwards to it has no controller. Double-clicking a rule cell opens a
 * FormRuleParameters dialog wired to controller handlers and writes the edited set back on OK.
 * Family loading runs directly when the host form is modal and is queued through
 * ExternalEventExecutor otherwise.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using LanmeNo.Common.Excecutors.AppDomainBasedStatic;
using LanmeNo.Utilities.AppDomainUtils;

using LanmeNo.Revit.Extentions.Common.Serializations.RuleParameters;

namespace LanmeNo.Revit.Extentions.VB
{
    [Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public partial class InsertElementsControl : global::System.Windows.Forms.UserControl
    {

        /// <summary>
        /// The Revit application that family loading and the controller work against; set by Init.
        /// </summary>
        private Autodesk.Revit.UI.UIApplication _uiApp;
        /// <summary>
        /// The grid passed to Init; it is handed by reference to Insert2Model, so it can be
        /// replaced.
        /// </summary>
        private global::System.Windows.Forms.DataGridView _elements;
        private Autodesk.Revit.DB.Category _category;
        /// <summary>
        /// The library path that Init stores and the Configure button passes on to the controller.
        /// </summary>
        private string _libraryLocation;

        public InsertElementsControl() : base()
        {
            InitializeComponent();
            // Localization of control texts is skipped in the designer, where only
            // InitializeComponent should run.
            if (!this.DesignMode)
            {
                Ac.Mui.Localization.SetControlsText(this);
            }
        }

        /// <summary>
        /// Must be called after the control is parented, since TopLevelControl decides whether
        /// anything beyond storing the arguments happens.
        /// </summary>
        public void Init(Autodesk.Revit.UI.UIApplication uiApp, ref global::System.Windows.Forms.DataGridView Elements, Autodesk.Revit.DB.Category category, string libraryLocation)
        {
            _uiApp = uiApp;
            _elements = Elements;
            _category = category;
            _libraryLocation = libraryLocation;
            // When the top-level control is any other form or none, the controller stays null and
            // the forwarding handlers cannot work.
            if (this.TopLevelControl is FormElementsBidInsert)
            {
                var form = (FormElementsBidInsert)this.TopLevelControl;
                // A controller created by an earlier Init call is reused, so calling Init again
                // re-initialises it rather than replacing it.
                if (InsertElementsControler is null)
                {
                    InsertElementsControler = new InsertElementsControler();
                }

                // The controller takes these by reference, which properties cannot be passed as,
                // so they go through locals and are copied back afterwards.
                var control = this;
                var removeButton = buttonRemovePlus;
                var insertedLabel = labelInsertedElements;
                var elementsLabel = labelElementsInserted;
                var formElements = form.dgElements;
                var picture = pbPicture;
                InsertElementsControler.Init(_uiApp, ref control, ref removeButton, ref _category, ref insertedLabel, ref elementsLabel, ref formElements, ref picture, libraryLocation);
                // Assigning back through the properties runs their setters, which unhook and
                // rehook event handlers for controls such as buttonRemovePlus.
                pbPicture = picture;
                form.dgElements = formElements;
                labelElementsInserted = elementsLabel;
                labelInsertedElements = insertedLabel;
                buttonRemovePlus = removeButton;
                // Runs only after the controller has received every reference it needs.
                this.InsertElementsControler.ReadInsertFamiliesSymbols();
            }
        }

        private void tvComponents_AfterSelect(object sender, global::System.Windows.Forms.TreeViewEventArgs e)
        {
            this.InsertElementsControler.AfterSelect(e.Node);
        }

        private void tvComponents_BeforeExpand(object sender, global::System.Windows.Forms.TreeViewCancelEventArgs e)
        {
            // e.Node is a property and cannot be passed by reference, so a node the controller
            // assigns to the local never reaches the event args.
            var node = e.Node;
            this.InsertElementsControler.BeforeExpand(ref node);
        }

        private void btRemovePlus_Click(object sender, global::System.EventArgs e)
        {
            this.InsertElementsControler.Remove(false);
        }

        private void dgSelectedComponents_CellValueChanged(object sender, global::System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            this.InsertElementsControler.CellValueChanged(e.ColumnIndex, e.RowIndex);
        }

        private void btAdd2Model_Click(object sender, global::System.EventArgs e)
        {
            // Passes the field itself by reference, so a grid the controller assigns replaces the
            // one stored by Init.
            this.InsertElementsControler.Insert2Model(ref _elements);
        }

        private void dgSelectedComponents_CellDoubleClick(object sender, global::System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            try
            {
                // Reacts only to the RuleParameters column and to data rows; a header double-click
                // has RowIndex -1. The string comparison is case-sensitive.
                if (Operators.CompareString(dataGridViewSelectedComponents.Columns[e.ColumnIndex].Name, "RuleParameters", false) == 0 && e.RowIndex > -1)
                {
                    // The hidden RuleParametersObject cell holds the RuleParameterSet object,
                    // while the RuleParameters cell shows its text.
                    var ruleParameters = (RuleParameterSet)dataGridViewSelectedComponents.Rows[e.RowIndex].Cells["RuleParametersObject"].Value;
                    var advanced = false;
                    if (this.InsertElementsControler.ControlerInsertType == InsertElementsControler.InsertType.Configuration)
                    {
                        advanced = true;
                    }

                    var form = new FormRuleParameters(ruleParameters, (string)null, true, advanced);
                    form.Height = 425;
                    form.Shown += new System.EventHandler(FormRuleParameters_Shown);
                    // The dialog's grid events go to controller and utility handlers, so dependent
                    // cells react while the user edits.
                    form.dgData.CellValueChanged += new global::System.Windows.Forms.DataGridViewCellEventHandler(this.InsertElementsControler.FormRuleParameters_CellValueChanged);
                    form.dgData.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(LanmeNo.Utilities.DgvUtils.DataGridViewComboBox_CellClick);
                    form.dgData.CurrentCellDirtyStateChanged += new System.EventHandler(LanmeNo.Utilities.DgvUtils.DataGridViewComboBox_CurrentCellDirtyStateChanged);
                    form.dgData.CellFormatting += new global::System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.InsertElementsControler.FormRuleParameters_CellFormatting);
                    form.ShowDialog();
                    if (form.DialogResult == System.Windows.Forms.DialogResult.OK)
                    {
                        // Both cells are updated so the shown text matches the stored set. Each
                        // assignment raises CellValueChanged, which forwards to the controller.
                        dataGridViewSelectedComponents.Rows[e.RowIndex].Cells["RuleParametersObject"].Value = form.ParameterSet;
                        dataGridViewSelectedComponents.Rows[e.RowIndex].Cells["RuleParameters"].Value = form.ParameterSet.ToString();
                    }

                    form.Dispose();
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a missing column or a cell that does not hold a
                // RuleParameterSet, is recorded in and cleared from the VB error state, so the
                // double-click silently does nothing.
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Runs once the dialog is visible. It hides four parameter rows by name and makes manually
        /// added values editable. It then replays a value change for the ConnectionType and
        /// IntersectionCategory rows, so the controller's dependent handling sees the values the
        /// dialog opened with.
        /// </summary>
        private void FormRuleParameters_Shown(object sender, System.EventArgs e)
        {
            try
            {
                var form = (FormRuleParameters)sender;
                form.dgData.Columns["Caption"].Width = 100;
                form.dgData.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
                // -1 means the row was not found; despite its name, this one tracks the
                // ConnectionType row.
                int DistributionByRow = -1;
                int IntersectionByCategoryRow = -1;

                foreach (System.Windows.Forms.DataGridViewRow row in form.dgData.Rows)
                {
                    // A per-row catch skips a row whose RuleParameter cell is empty or of another
                    // type, because reading ManualyAdded on null throws, and the remaining rows
                    // are still processed.
                    try
                    {
                        var value = (RuleParameter)row.Cells["RuleParameter"].Value;
                        if (value.ManualyAdded)
                        {
                            row.Cells["Value"].ReadOnly = false;
                        }

                        var argexpr = value.Name;
                        if (Operators.CompareString(argexpr, "DistributionBy", false) == 0 || Operators.CompareString(argexpr, "DistributionOn", false) == 0 || Operators.CompareString(argexpr, "LayoutDirection", false) == 0 || Operators.CompareString(argexpr, "Group", false) == 0)
                        {
                            row.Visible = false;
                        }
                        else if (Operators.CompareString(argexpr, "ConnectionType", false) == 0)
                        {
                            DistributionByRow = row.Index;
                        }
                        else if (Operators.CompareString(argexpr, "IntersectionCategory", false) == 0)
                        {
                            IntersectionByCategoryRow = row.Index;
                        }
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }
                }

                if (DistributionByRow >= 0)
                {
                    // A synthetic event for column 0 of that row, passed to the same method a real
                    // edit would reach.
                    var args = new System.Windows.Forms.DataGridViewCellEventArgs(0, DistributionByRow);
                    InsertElementsControler.ParameterCellValueChanged(form.dgData, args);
                }

                if (IntersectionByCategoryRow >= 0)
                {
                    var args = new System.Windows.Forms.DataGridViewCellEventArgs(0, IntersectionByCategoryRow);
                    InsertElementsControler.ParameterCellValueChanged(form.dgData, args);
                }

                // Applied after the replayed changes, so formatting sees the rows as those changes
                // left them.
                InsertElementsControler.SetParametersFormating(form.dgData);

            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// An empty DataError handler stops DataGridView from showing its default error dialog for
        /// bad cell values.
        /// </summary>
        private void dgSelectedComponents_DataError(object sender, global::System.Windows.Forms.DataGridViewDataErrorEventArgs e)
        {
        }

        private void tvComponents_DoubleClick(object sender, global::System.EventArgs e)
        {
        }

        private void dataGridViewSelectedComponents_SelectionChanged(object sender, global::System.EventArgs e)
        {
            InsertElementsControler.SelectedComponents_SelectionChanged();
        }

        private void btLoadPlus_Click(object sender, global::System.EventArgs e)
        {
            // Multiselect is set here as well as in InitializeComponent; only .rfa files are
            // offered.
            ofLoad.CheckFileExists = false;
            ofLoad.Multiselect = true;
            ofLoad.Filter = "Family|*.rfa;";
            if (ofLoad.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                var parentForm = FindHostForm(this);
                var isModal = false;
                if (parentForm is object)
                {
                    isModal = parentForm.Modal;
                }

                // With a modal host form the Revit calls run directly. A modeless form runs
                // outside the Revit API context, so the same two steps are queued, loading first
                // and reading symbols second.
                if (isModal)
                {
                    LoadSelectedFamilies();
                    InsertElementsControler.ReadInsertFamiliesSymbols();
                }
                else
                {
                    ExternalEventExecutor.EnqueueTask(new System.Action(() => this.LoadSelectedFamilies()));
                    ExternalEventExecutor.EnqueueTask(new System.Action(() => this.InsertElementsControler.ReadInsertFamiliesSymbols()));
                }
            }
        }

        /// <summary>
        /// Walks up the Parent chain recursively. Example: control → Panel → Form returns the Form.
        /// Past the top, control becomes null, control.Parent throws, the catch swallows it and
        /// null is returned, so btLoadPlus_Click takes the queued path.
        /// </summary>
        public global::System.Windows.Forms.Form FindHostForm(global::System.Windows.Forms.Control control)
        {
            global::System.Windows.Forms.Form FindHostFormRet = default;
            try
            {
                if (control is global::System.Windows.Forms.Form)
                {
                    FindHostFormRet = (global::System.Windows.Forms.Form)control;
                    return FindHostFormRet;
                }

                FindHostFormRet = FindHostForm(control.Parent);
                return FindHostFormRet;
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }

            FindHostFormRet = null;
            return FindHostFormRet;
        }

        /// <summary>
        /// Reads ofLoad.FileNames when it runs, so a queued call uses the dialog's selection at
        /// execution time. Each file has its own try block, so one failing file does not stop the
        /// rest.
        /// </summary>
        private void LoadSelectedFamilies()
        {
            foreach (string insertFamily in ofLoad.FileNames)
            {
                try
                {
                    var loadFamilyResult = LanmeNo.ElementExtentions.LoadFamilyResult.Unknown;

                    LanmeNo.ElementExtentions.FamilyLoaderUtilities.LoadFamily(_uiApp, insertFamily, false, ref loadFamilyResult, ConfigAppDomain.GetComponentDisplayName(), false);
                    try
                    {
                        // When the first attempt reports LoadedByNewer, the same file is loaded
                        // again inside a "Load Family" transaction that is then committed. The
                        // result variable is overwritten by this second call.
                        if (loadFamilyResult == LanmeNo.ElementExtentions.LoadFamilyResult.LoadedByNewer)
                        {
                            var transMaster = LanmeNo.ElementUtils.TransactionUtilities.Start(_uiApp.ActiveUIDocument.Document, "Load Family");
                            LanmeNo.ElementExtentions.FamilyLoaderUtilities.LoadFamily(_uiApp, insertFamily, false, ref loadFamilyResult, ConfigAppDomain.GetComponentDisplayName(), false);
                            LanmeNo.ElementUtils.TransactionUtilities.Commit(transMaster);
                        }
                    }
                    catch (Exception ex2)
                    {
                        ProjectData.SetProjectError(ex2);
                        ProjectData.ClearProjectError();
                    }
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }
            }
        }

        private void btConfigureRules_Click(object sender, global::System.EventArgs e)
        {
            // Passes the library location stored by Init.
            this.InsertElementsControler.Configure(_libraryLocation);
        }

        private void btAddPlus1_Click(object sender, global::System.EventArgs e)
        {
            this.InsertElementsControler.Add1();
        }

        /// <summary>
        /// Empty for the same reason as the other DataError handler: it suppresses the grid's
        /// default error dialog.
        /// </summary>
        private void dataGridViewRules_DataError(object sender, global::System.Windows.Forms.DataGridViewDataErrorEventArgs e)
        {
        }

        private void userControlRuleParametersData_Load(object sender, global::System.EventArgs e)
        {
        }
    }
}
