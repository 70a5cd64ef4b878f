using System.Data;
using System.Windows.Forms;
using LanmeNo.Revit.Extentions.VB.PelreLiaSerialization;

namespace LanmeNo.Revit.Extentions.VB
{
    /// <summary>
    /// The counting dialog of AnalyzeQuantities: the element counts by group and family type in a
    /// grid, and the buttons that end it with the exit code AnalyzeQuantities acts on (AdjustView,
    /// InsertComponents, ArrayTable); closing it leaves the code empty.
    /// </summary>
    public class FormAnalyseQuantity : Form
    {
        public DataGridView dgData = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, ReadOnly = true };
        public Button buttonAdjustView = new Button();
        public Button buttonInsertComponents = new Button();
        public Button buttonArrayTable = new Button();
        public Button buttonClose = new Button { DialogResult = DialogResult.Cancel };

        /// <summary>Why the dialog was left: "AdjustView", "InsertComponents", "ArrayTable", or empty.</summary>
        public string ExitCode = string.Empty;
        /// <summary>Set when the dialog was left to insert components.</summary>
        public bool InsertComponents;

        public FormAnalyseQuantity(AnalyzeQuantities core, zaltezaChoosedCategories choosedCategories, string transactionGroupName, DataTable dtSelectedElementIds,
            string filter, zaltezaFormData formData, zaltezaBidLegendBlock legendBlock)
        {
            Text = transactionGroupName;
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            buttons.Controls.AddRange(new Control[] { buttonClose, buttonArrayTable, buttonInsertComponents, buttonAdjustView });
            Controls.Add(dgData);
            Controls.Add(buttons);
            CancelButton = buttonClose;
            Ac.Mui.Localization.SetControlsText(this);

            dgData.DataSource = core._dsData.Tables["ElementCounts"];
            choosedCategories.SetCaptions4GroupingFieldsField(dgData);
            buttonAdjustView.Click += (sender, e) => Exit("AdjustView");
            buttonInsertComponents.Click += (sender, e) =>
            {
                InsertComponents = true;
                Exit("InsertComponents");
            };
            buttonArrayTable.Click += (sender, e) => Exit("ArrayTable");
        }

        private void Exit(string exitCode)
        {
            ExitCode = exitCode;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
