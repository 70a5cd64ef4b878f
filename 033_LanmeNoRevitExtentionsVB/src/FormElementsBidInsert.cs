using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.Revit.Extentions.VB.PelreLiaSerialization;

namespace LanmeNo.Revit.Extentions.VB
{
    /// <summary>
    /// The element-insertion dialog: a tab with the related elements' grid and a tab with the
    /// InsertElementsControl, and the buttons that end it with an exit code for InsertElements
    /// (adjust the view, choose another category) or without one (OK, Cancel). The names of the
    /// visible columns the user selects cells in are published for the inserted elements to take
    /// their values from.
    /// </summary>
    public class FormElementsBidInsert : Form
    {
        public TabControl TabControlMain = new TabControl { Dock = DockStyle.Fill };
        public TabPage TabPageRelatedElements = new TabPage();
        public DataGridView dgElements = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, ReadOnly = true };
        public InsertElementsControl ControlInsertElements = new InsertElementsControl { Dock = DockStyle.Fill };
        public Button buttonAdjustView = new Button();
        public Button buttonSelectCategory = new Button();
        public Button buttonOK = new Button { DialogResult = DialogResult.OK };
        public Button buttonCancel = new Button { DialogResult = DialogResult.Cancel };
        public ContextMenuStrip cmFilter = new ContextMenuStrip();
        public ToolStripMenuItem menuItemRefreshView = new ToolStripMenuItem();
        public ToolStripSeparator ToolStripSeparator1 = new ToolStripSeparator();
        public ToolStripMenuItem menuItemShowElementById = new ToolStripMenuItem();
        public ToolStripMenuItem menuItemIsolateSelectedElementsInActiveView = new ToolStripMenuItem();
        public ToolStripMenuItem menuItemUnhideHiddenElements = new ToolStripMenuItem();

        /// <summary>Why the dialog was left; None for OK and Cancel.</summary>
        internal FormElementsBid.ExitCodes ExitCode = FormElementsBid.ExitCodes.None;
        /// <summary>Whether the grid is bound to the data again when the dialog is shown.</summary>
        public bool RefreshData = true;

        private readonly UIApplication _uiApp;
        private readonly DataSet _dsData;

        public FormElementsBidInsert(UIApplication uiApp, DataSet dsData, Category category, bool runAgain, Element element, IEnumerable<string> groupingFields,
            string libraryLocation, string transactionGroupName, InsertElements.InsertElements insertElements, zaltezaFormData formData,
            Dictionary<int, int> selectedComponentsIdList, bool expandAllNodes)
        {
            _uiApp = uiApp;
            _dsData = dsData;
            Text = category?.Name;
            TabPageRelatedElements.Controls.Add(dgElements);
            TabPage tabPageInsert = new TabPage();
            tabPageInsert.Controls.Add(ControlInsertElements);
            TabControlMain.TabPages.Add(TabPageRelatedElements);
            TabControlMain.TabPages.Add(tabPageInsert);
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            buttons.Controls.AddRange(new Control[] { buttonCancel, buttonOK, buttonSelectCategory, buttonAdjustView });
            Controls.Add(TabControlMain);
            Controls.Add(buttons);
            cmFilter.Items.AddRange(new ToolStripItem[] { menuItemRefreshView, ToolStripSeparator1, menuItemShowElementById, menuItemIsolateSelectedElementsInActiveView, menuItemUnhideHiddenElements });
            dgElements.ContextMenuStrip = cmFilter;
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            Ac.Mui.Localization.SetControlsText(this);

            dgElements.DataSource = dsData.Tables["Elements"];
            dgElements.SelectionChanged += (sender, e) => GetSelectedElements();
            buttonAdjustView.Click += (sender, e) => Exit(FormElementsBid.ExitCodes.AdjustView);
            buttonSelectCategory.Click += (sender, e) => Exit(FormElementsBid.ExitCodes.ChooseCategory);
            menuItemRefreshView.Click += (sender, e) => Exit(FormElementsBid.ExitCodes.None);
            menuItemShowElementById.Click += (sender, e) => _uiApp.ActiveUIDocument.ShowElements(GetSelectedElements().Select(x => x.Id).ToList());
            menuItemIsolateSelectedElementsInActiveView.Click += (sender, e) => IsolateInActiveView(GetSelectedElements().Select(x => x.Id).ToList());
            menuItemUnhideHiddenElements.Click += (sender, e) => IsolateInActiveView(null);
            Shown += (sender, e) =>
            {
                if (RefreshData)
                    dgElements.DataSource = _dsData.Tables["Elements"];
            };

            ControlInsertElements.Init(uiApp, ref dgElements, category, libraryLocation);
            InsertElementsControler controler = ControlInsertElements.InsertElementsControler;
            controler.ExpandAllNodes = expandAllNodes;
            controler.TransactionGroupName = transactionGroupName;
            controler.AllowElementFilter = insertElements.AllowElementFilter;
        }

        /// <summary>
        /// The elements of the rows holding a selected cell; the names of the visible columns holding
        /// one are published under "AppConfig.InsertElementsSelectedFields.", the values that
        /// ParameterChanger copies onto the inserted elements.
        /// </summary>
        public List<Element> GetSelectedElements()
        {
            List<DataGridViewCell> cells = dgElements.SelectedCells.Cast<DataGridViewCell>().ToList();
            AppDomain.CurrentDomain.SetData("AppConfig.InsertElementsSelectedFields.",
                cells.Where(cell => cell.OwningColumn.Visible).Select(cell => cell.OwningColumn.Name).Distinct().ToList());
            return cells.Select(cell => cell.OwningRow).Distinct().OrderBy(row => row.Index)
                .Select(row => row.Cells["ElementObject"].Value as Element).Where(x => x != null).ToList();
        }

        private void Exit(FormElementsBid.ExitCodes exitCode)
        {
            ExitCode = exitCode;
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>Shows just the elements in the active view for now; with none, ends that and shows all again.</summary>
        private void IsolateInActiveView(ICollection<ElementId> ids)
        {
            Autodesk.Revit.DB.View view = _uiApp.ActiveUIDocument.ActiveView;
            using (Transaction transaction = new Transaction(view.Document, Text))
            {
                transaction.Start();
                if (ids == null)
                    view.TemporaryViewModes.DeactivateMode(TemporaryViewMode.TemporaryHideIsolate);
                else
                    view.IsolateElementsTemporary(ids);
                transaction.Commit();
            }
        }
    }
}
