/*
 * Shows the distinct values of some grid columns side by side (one table column each, shorter
 * columns left empty below) and lets the user pick values. After OK, SelectedCells holds the
 * picked cells; their OwningColumn.Name is the column name of the given table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace LanmeNo.Revit.Extentions.Common.Controls
{
    public class DistinctValuesForm : Form
    {
        private readonly DataGridView dataGridView;

        public DistinctValuesForm(DataTable table) : this(table, null)
        {
        }

        /// <param name="headers">Header text by column name; columns not in it show their name.</param>
        public DistinctValuesForm(DataTable table, Dictionary<string, string> headers)
        {
            dataGridView = new DataGridView
            {
                Dock = DockStyle.Fill,
                ReadOnly = true,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                RowHeadersVisible = false,
                SelectionMode = DataGridViewSelectionMode.CellSelect,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                DataSource = table
            };
            dataGridView.DataBindingComplete += (s, e) =>
            {
                foreach (DataGridViewColumn column in dataGridView.Columns)
                {
                    if (headers != null && headers.TryGetValue(column.Name, out string header))
                    {
                        column.HeaderText = header;
                    }
                }
                dataGridView.ClearSelection();
            };

            var buttonOK = new Button { Text = Ac.Mui.Localization.GetString("buttonOK", "OK"), DialogResult = DialogResult.OK, Anchor = AnchorStyles.Right };
            var buttonCancel = new Button { Text = Ac.Mui.Localization.GetString("buttonCancel", "Cancel"), DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Right };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 35 };
            buttons.Controls.Add(buttonCancel);
            buttons.Controls.Add(buttonOK);

            Controls.Add(dataGridView);
            Controls.Add(buttons);
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            ClientSize = new Size(300, 400);
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = Ac.Mui.Localization.GetString("DistinctValuesForm", "Distinct values");
        }

        /// <summary>The picked cells that hold a value (empty cells below shorter columns are left out).</summary>
        public List<DataGridViewCell> SelectedCells
        {
            get
            {
                var cells = new List<DataGridViewCell>();
                foreach (DataGridViewCell cell in dataGridView.SelectedCells)
                {
                    if (cell.Value != null && cell.Value != DBNull.Value)
                    {
                        cells.Add(cell);
                    }
                }
                return cells;
            }
        }
    }
}
