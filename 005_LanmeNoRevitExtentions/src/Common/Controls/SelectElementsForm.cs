/*
 * Lets the user choose which parameters a browser shows, and in which order. dgAvailable lists the
 * known parameters not chosen yet, sorted by shown name ("Common only" narrows them to the
 * parameters every listed element has); dgSelected lists the chosen ones in their order, starting
 * with the previously chosen. Each row shows the name under "Description" and keeps its
 * ParameterInfo in the hidden "ParameterInfo" column. After OK, SelectedParameters holds the
 * chosen ones in order.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using LanmeNo.ElementExtentions;

namespace LanmeNo.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// All state lives in the two grids. SelectedParameters reads dgSelected's rows, and
    /// FillAvailable rebuilds dgAvailable from the dictionaries minus the names now in dgSelected,
    /// so the two lists never share a name.
    /// </summary>
    public class SelectElementsForm : Form
    {
        /// <summary>
        /// These names key the cells in AddRow, SelectedParameters and MoveRows; both grids have
        /// both columns because CreateGrid builds them.
        /// </summary>
        public const string DescriptionColumn = "Description";
        public const string ParameterInfoColumn = "ParameterInfo";

        /// <summary>
        /// Keyed by parameter name; a name is what FillAvailable uses to tell whether a parameter
        /// is already chosen.
        /// </summary>
        private readonly Dictionary<string, ParameterInfo> allParameters;
        private readonly Dictionary<string, ParameterInfo> commonParameters;
        private readonly CheckBox checkCommonOnly;

        public DataGridView dgAvailable;
        public DataGridView dgSelected;

        /// <summary>The parameters given as lists, keyed by name (the first of a name counts).</summary>
        public SelectElementsForm(List<ParameterInfo> allParameters, List<ParameterInfo> commonParameters, List<ParameterInfo> selectedParameters)
            : this(allParameters?.GroupBy(p => p.Name).ToDictionary(g => g.Key, g => g.First()), commonParameters?.GroupBy(p => p.Name).ToDictionary(g => g.Key, g => g.First()), selectedParameters)
        {
        }

        /// <summary>
        /// A null dictionary or list is treated as empty.
        /// </summary>
        public SelectElementsForm(Dictionary<string, ParameterInfo> allParameters, Dictionary<string, ParameterInfo> commonParameters, List<ParameterInfo> selectedParameters)
        {
            this.allParameters = allParameters ?? new Dictionary<string, ParameterInfo>();
            this.commonParameters = commonParameters ?? new Dictionary<string, ParameterInfo>();

            dgAvailable = CreateGrid();
            dgSelected = CreateGrid();
            dgAvailable.CellDoubleClick += (s, e) => MoveRows(dgAvailable, dgSelected);
            dgSelected.CellDoubleClick += (s, e) => MoveRows(dgSelected, dgAvailable);
            // Toggling only rebuilds dgAvailable; parameters already in dgSelected stay there
            // whether or not they are common.
            checkCommonOnly = new CheckBox { Text = Ac.Mui.Localization.GetString("checkBoxCommonParameters", "Common parameters only"), Dock = DockStyle.Top };
            checkCommonOnly.CheckedChanged += (s, e) => FillAvailable();

            var buttonAdd = new Button { Text = ">" };
            var buttonRemove = new Button { Text = "<" };
            var buttonUp = new Button { Text = Ac.Mui.Localization.GetString("buttonMoveUp", "Up") };
            var buttonDown = new Button { Text = Ac.Mui.Localization.GetString("buttonMoveDown", "Down") };
            buttonAdd.Click += (s, e) => MoveRows(dgAvailable, dgSelected);
            buttonRemove.Click += (s, e) => MoveRows(dgSelected, dgAvailable);
            buttonUp.Click += (s, e) => MoveSelected(-1);
            buttonDown.Click += (s, e) => MoveSelected(1);
            var middle = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown };
            middle.Controls.AddRange(new Control[] { buttonAdd, buttonRemove, buttonUp, buttonDown });

            var grids = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 3 };
            grids.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            grids.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 90));
            grids.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            grids.Controls.Add(dgAvailable, 0, 0);
            grids.Controls.Add(middle, 1, 0);
            grids.Controls.Add(dgSelected, 2, 0);

            var buttonOK = new Button { Text = Ac.Mui.Localization.GetString("buttonOK", "OK"), DialogResult = DialogResult.OK };
            var buttonCancel = new Button { Text = Ac.Mui.Localization.GetString("buttonCancel", "Cancel"), DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 35 };
            buttons.Controls.AddRange(new Control[] { buttonCancel, buttonOK });

            Controls.Add(grids);
            // grids is added first so that, being Fill-docked, it takes the space left by the top
            // check box and the bottom button bar.
            Controls.Add(checkCommonOnly);
            Controls.Add(buttons);
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            ClientSize = new Size(600, 500);
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = Ac.Mui.Localization.GetString("SelectElementsForm", "Select parameters");

            // Duplicates by name are dropped: with two entries named Mark, only the first gives a
            // row.
            var names = new HashSet<string>();
            foreach (ParameterInfo parameter in selectedParameters ?? new List<ParameterInfo>())
            {
                if (parameter != null && names.Add(parameter.Name))
                {
                    // The known ParameterInfo of that name is stored when there is one. A
                    // previously chosen parameter that is no longer known is still shown, from its
                    // own object.
                    AddRow(dgSelected, this.allParameters.TryGetValue(parameter.Name, out ParameterInfo known) ? known : parameter);
                }
            }
            // Runs after dgSelected is filled, since it leaves out every name already chosen.
            FillAvailable();
        }

        /// <summary>The chosen parameters in their order.</summary>
        public List<ParameterInfo> SelectedParameters =>
            dgSelected.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[ParameterInfoColumn].Value as ParameterInfo).Where(p => p != null).ToList();

        /// <summary>Adds a row showing the parameter; returns its index.</summary>
        protected virtual int AddRow(DataGridView grid, ParameterInfo parameter)
        {
            // Rows.Add() with no values returns the new row's index, which is then used to fill
            // the cells by column name.
            int index = grid.Rows.Add();
            grid.Rows[index].Cells[DescriptionColumn].Value = ShownName(parameter);
            grid.Rows[index].Cells[ParameterInfoColumn].Value = parameter;
            return index;
        }

        private static DataGridView CreateGrid()
        {
            var grid = new DataGridView
            {
                Dock = DockStyle.Fill,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                RowHeadersVisible = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
            };
            grid.Columns.Add(new DataGridViewTextBoxColumn { Name = DescriptionColumn, HeaderText = Ac.Mui.Localization.GetString("globalCaptionParameter", "Parameter"), ReadOnly = true });
            // The hidden column carries the ParameterInfo object itself, so moving a row keeps its
            // data without a lookup.
            grid.Columns.Add(new DataGridViewTextBoxColumn { Name = ParameterInfoColumn, Visible = false, ValueType = typeof(ParameterInfo) });
            return grid;
        }

        protected void FillAvailable()
        {
            dgAvailable.Rows.Clear();
            // The chosen names are read from the grid each time, so the list reflects moves made
            // since the last rebuild.
            var chosen = new HashSet<string>(SelectedParameters.Select(p => p.Name));
            // Sorted by the shown, possibly localized name, not by Name, so the order follows what
            // the user reads.
            foreach (ParameterInfo parameter in (checkCommonOnly.Checked ? commonParameters : allParameters).Values.Where(p => !chosen.Contains(p.Name)).OrderBy(ShownName))
            {
                AddRow(dgAvailable, parameter);
            }
        }

        private void MoveRows(DataGridView from, DataGridView to)
        {
            // Going in index order appends several rows to the target in the order they had on
            // screen.
            var rows = from.SelectedRows.Cast<DataGridViewRow>().OrderBy(r => r.Index).ToList();
            foreach (DataGridViewRow row in rows)
            {
                // A row without a ParameterInfo is still removed from the source grid, but nothing
                // is added to the target.
                if (row.Cells[ParameterInfoColumn].Value is ParameterInfo parameter)
                {
                    AddRow(to, parameter);
                }
                from.Rows.Remove(row);
            }
            // Moving back to the available grid rebuilds it. The returned rows are sorted again,
            // and while Common only is checked, a parameter that is not common disappears from
            // both lists.
            if (to == dgAvailable)
            {
                FillAvailable();
            }
        }

        /// <summary>
        /// Acts only when exactly one row is selected; step -1 moves it up and 1 moves it down.
        /// </summary>
        private void MoveSelected(int step)
        {
            if (dgSelected.SelectedRows.Count != 1)
            {
                return;
            }
            DataGridViewRow row = dgSelected.SelectedRows[0];
            int target = row.Index + step;
            // At the first row, Up does nothing, and at the last row, Down does nothing.
            if (target < 0 || target >= dgSelected.Rows.Count)
            {
                return;
            }
            // The same row object is removed and reinserted. From index 2 with step -1 it lands at
            // 1, and re-selecting it lets repeated clicks keep moving it.
            dgSelected.Rows.Remove(row);
            dgSelected.Rows.Insert(target, row);
            dgSelected.ClearSelection();
            row.Selected = true;
        }

        /// <summary>
        /// With no mlCode, the name is shown as it is; otherwise the localized text for mlCode is
        /// used, with Name as the fallback.
        /// </summary>
        protected static string ShownName(ParameterInfo parameter) =>
            string.IsNullOrEmpty(parameter.mlCode) ? parameter.Name : Ac.Mui.Localization.GetString(parameter.mlCode, parameter.Name);
    }
}
