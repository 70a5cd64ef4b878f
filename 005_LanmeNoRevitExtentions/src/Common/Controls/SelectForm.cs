/*
 * Edits the picked table of the given data set in place. The constructor finds both tables,
 * creates the picked one from the source's columns when it is missing, and keeps a copy of its
 * rows. The grids are bound to the tables only on Load, so VisibleColumns and its headers must be
 * set before the form is shown. Add, Remove and Move change the picked DataTable directly, and the
 * bound grid follows. When the form closes with anything other than OK, Restore puts the kept rows
 * back.
 */
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace LanmeNo.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// Picks rows of one table of a data set into another table of it: the source rows on the
    /// left, the picked rows on the right, Add and Remove between them and Up/Down (the move
    /// panel) to order the picked rows. The data set is edited in place; on Cancel the picked
    /// table is restored.
    /// </summary>
    public class SelectForm : Form
    {
        /// <summary>
        /// Null when the data set has no table of that name; the constructor calls Clone on it
        /// without a check.
        /// </summary>
        readonly DataTable _source;
        readonly DataTable _selected;
        /// <summary>
        /// Snapshot of the picked rows as they were when the form opened; Restore reads it on any
        /// close other than OK.
        /// </summary>
        readonly DataTable _selectedBackup;
        readonly DataGridView _gridSource = NewGrid();
        readonly DataGridView _gridSelected = NewGrid();
        /// <summary>
        /// Kept as a field, unlike the other panels, so HidePanelMove can reach it.
        /// </summary>
        readonly FlowLayoutPanel _panelMove = new FlowLayoutPanel { Dock = DockStyle.Right, Width = 40, FlowDirection = FlowDirection.TopDown };

        /// <summary>Only these columns are shown (all when none are given).</summary>
        public string[] VisibleColumns { get; set; }

        /// <summary>Header texts of the VisibleColumns, in the same order.</summary>
        public string[] VisibleColumnsHeaders { get; set; }

        /// <summary>
        /// The getter reads only the source grid, but the setter applies the mode to both grids so
        /// they stay alike.
        /// </summary>
        public DataGridViewAutoSizeColumnsMode AutoSizeColumnsMode
        {
            get => _gridSource.AutoSizeColumnsMode;
            set { _gridSource.AutoSizeColumnsMode = value; _gridSelected.AutoSizeColumnsMode = value; }
        }

        /// <summary>The picked table is created with the source table's columns when the data set has none.</summary>
        public SelectForm(ref DataSet dataSet, string tableName, string selectedTableName)
        {
            // Both tables are looked up by name in the caller's data set, so the changes made here
            // stay visible to the caller after the form closes.
            _source = dataSet.Tables[tableName];
            _selected = dataSet.Tables[selectedTableName];
            if (_selected == null)
            {
                // Clone copies the columns but no rows. Each source row's values therefore fit the
                // picked table column for column, which Add and Restore depend on.
                _selected = _source.Clone();
                _selected.TableName = selectedTableName;
                // The new table is added to the data set, so it stays there even when the dialog
                // is cancelled; Restore then leaves it empty.
                dataSet.Tables.Add(_selected);
            }
            // Copy takes the rows too, unlike Clone.
            _selectedBackup = _selected.Copy();

            Size = new Size(700, 450);
            StartPosition = FormStartPosition.CenterParent;
            var buttonAdd = new Button { Text = ">", Width = 30 };
            var buttonRemove = new Button { Text = "<", Width = 30 };
            var buttonUp = new Button { Text = "\u2191", Width = 30 };
            var buttonDown = new Button { Text = "\u2193", Width = 30 };
            var panelAddRemove = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown };
            panelAddRemove.Controls.AddRange(new Control[] { buttonAdd, buttonRemove });
            _panelMove.Controls.AddRange(new Control[] { buttonUp, buttonDown });
            var buttonOk = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var panelButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 35, FlowDirection = FlowDirection.RightToLeft };
            panelButtons.Controls.AddRange(new Control[] { buttonCancel, buttonOk });
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;

            var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 3 };
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 40));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            // _gridSelected is added before the right-docked move panel, so as the fill control it
            // takes only the width the panel leaves.
            var panelSelected = new Panel { Dock = DockStyle.Fill };
            panelSelected.Controls.Add(_gridSelected);
            panelSelected.Controls.Add(_panelMove);
            layout.Controls.Add(_gridSource, 0, 0);
            layout.Controls.Add(panelAddRemove, 1, 0);
            layout.Controls.Add(panelSelected, 2, 0);
            Controls.Add(layout);
            Controls.Add(panelButtons);

            buttonAdd.Click += (s, e) => Add();
            buttonRemove.Click += (s, e) => Remove();
            buttonUp.Click += (s, e) => Move(-1);
            buttonDown.Click += (s, e) => Move(1);
            _gridSource.CellDoubleClick += (s, e) => Add();
            _gridSelected.CellDoubleClick += (s, e) => Remove();
            // Closing with Cancel, Escape or the window's close box all count as not OK and undo
            // the edits.
            FormClosed += (s, e) => { if (DialogResult != DialogResult.OK) Restore(); };
            // Binding waits for Load so that VisibleColumns and VisibleColumnsHeaders, set after
            // construction, are applied to the generated columns.
            Load += (s, e) => { Bind(_gridSource, _source); Bind(_gridSelected, _selected); };
        }

        /// <summary>Hides the Up/Down panel, for picks whose order does not matter.</summary>
        public void HidePanelMove()
        {
            _panelMove.Visible = false;
        }

        static DataGridView NewGrid() => new DataGridView
        {
            Dock = DockStyle.Fill,
            ReadOnly = true,
            AllowUserToAddRows = false,
            AllowUserToDeleteRows = false,
            RowHeadersVisible = false,
            SelectionMode = DataGridViewSelectionMode.FullRowSelect,
        };

        /// <summary>
        /// Columns are matched by data property name, and headers by position in VisibleColumns.
        /// With VisibleColumns {"Name","Code"} and headers {"Label"}, Name shows "Label", Code
        /// keeps its own header, and every other column is hidden.
        /// </summary>
        void Bind(DataGridView grid, DataTable table)
        {
            grid.DataSource = table;
            if (VisibleColumns == null) return;
            foreach (DataGridViewColumn column in grid.Columns)
            {
                int index = System.Array.IndexOf(VisibleColumns, column.DataPropertyName);
                column.Visible = index >= 0;
                if (index >= 0 && VisibleColumnsHeaders != null && index < VisibleColumnsHeaders.Length)
                    column.HeaderText = VisibleColumnsHeaders[index];
            }
        }

        /// <summary>Copies the chosen source rows to the picked table, each row once.</summary>
        void Add()
        {
            // Going in index order appends several picked rows in the order they appear in the
            // source grid.
            foreach (DataGridViewRow gridRow in _gridSource.SelectedRows.Cast<DataGridViewRow>().OrderBy(r => r.Index))
            {
                if (!(gridRow.DataBoundItem is DataRowView view)) continue;
                object[] values = view.Row.ItemArray;
                // A source row counts as already picked when every value equals the matching value
                // of a picked row, so adding the same row twice leaves one copy.
                bool present = _selected.Rows.Cast<DataRow>().Any(r => r.ItemArray.SequenceEqual(values));
                if (!present) _selected.Rows.Add(values);
            }
        }

        void Remove()
        {
            // The selection is copied first because removing rows changes SelectedRows while it is
            // being enumerated.
            foreach (DataGridViewRow gridRow in _gridSelected.SelectedRows.Cast<DataGridViewRow>().ToList())
            {
                if (gridRow.DataBoundItem is DataRowView view)
                    _selected.Rows.Remove(view.Row);
            }
        }

        /// <summary>Moves the current picked row one place up (-1) or down (1).</summary>
        void Move(int step)
        {
            // Uses the current row, not the selection, and assumes the grid row index matches the
            // table row index.
            int index = _gridSelected.CurrentRow?.Index ?? -1;
            int target = index + step;
            if (index < 0 || target < 0 || target >= _selected.Rows.Count) return;
            // A DataRow that has been removed cannot be inserted again, so its values are saved
            // and put into a new row. For example, index 3 with step -1 puts the values at 2.
            object[] values = _selected.Rows[index].ItemArray;
            _selected.Rows.RemoveAt(index);
            DataRow row = _selected.NewRow();
            row.ItemArray = values;
            _selected.Rows.InsertAt(row, target);
            // Making the moved row current, on its first visible cell, lets the next Up or Down
            // press move the same row again; a hidden cell cannot be current.
            _gridSelected.CurrentCell = _gridSelected.Rows[target].Cells.Cast<DataGridViewCell>().First(c => c.Visible);
        }

        void Restore()
        {
            // The rows are rebuilt from the snapshot values, so the picked table ends up with the
            // same content and order it had when the form opened.
            _selected.Rows.Clear();
            foreach (DataRow row in _selectedBackup.Rows)
                _selected.Rows.Add(row.ItemArray);
        }
    }
}
