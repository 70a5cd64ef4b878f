using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.UI;
using LanmeNo.Revit.Extentions.UniformatClasificationReader.Controls;
using Form = System.Windows.Forms.Form;

namespace LanmeNo.Revit.Extentions.UniformatClasificationReader
{
    /// <summary>
    /// The CCS space function classification: a grid of its entries (narrowed by the search box)
    /// from which the user picks the row whose values go into a space's parameters (selectedRow).
    /// Its entries come from the classification file of the library. RetrieveDataFromWeb reads
    /// them too: the parts name no web source of the classification, so the library's copy
    /// stands for it.
    /// </summary>
    public class FormCCSSpaceFunctionClassification : Form
    {
        private readonly string _path;
        private readonly DataGridView _grid = new DataGridView
        {
            Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
            SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = false, RowHeadersVisible = false,
        };
        private readonly TreeSearchText _search = new TreeSearchText { Dock = DockStyle.Top };

        /// <summary>Whether the entries are shown at all (false: they are only read, see RetrieveDataFromWeb).</summary>
        public bool InitBidBrowser = true;

        /// <summary>Whether the entries are retrieved as from the web when the form loads.</summary>
        public bool FromWeb;

        public List<UniformatEntry> UniformatEntries;

        public DataGridViewRow selectedRow;

        public FormCCSSpaceFunctionClassification(UIApplication uiApp, string libraryLocation, string fileName)
        {
            _path = Path.Combine(libraryLocation ?? string.Empty, fileName ?? string.Empty);
            _search.SearchTextChanged += (s, e) =>
            {
                if (_grid.DataSource is DataTable table)
                {
                    string text = _search.SearchText.Replace("'", "''").Replace("[", "[[]").Replace("%", "[%]").Replace("*", "[*]");
                    table.DefaultView.RowFilter = text.Length == 0 ? string.Empty
                        : string.Join(" OR ", table.Columns.Cast<DataColumn>().Where(c => c.DataType == typeof(string)).Select(c => "[" + c.ColumnName + "] LIKE '%" + text + "%'"));
                }
            };
            _grid.CellDoubleClick += (s, e) => Accept();
            var buttonOK = new Button { Text = Ac.Mui.Localization.GetString("buttonOK", "OK") };
            var buttonCancel = new Button { Text = Ac.Mui.Localization.GetString("buttonCancel", "Cancel"), DialogResult = DialogResult.Cancel };
            buttonOK.Click += (s, e) => Accept();
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 35 };
            buttons.Controls.AddRange(new Control[] { buttonCancel, buttonOK });
            Controls.Add(_grid);
            Controls.Add(_search);
            Controls.Add(buttons);
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            ClientSize = new Size(800, 500);
            ShowIcon = false;
            StartPosition = FormStartPosition.CenterParent;
            Load += (s, e) =>
            {
                if (FromWeb)
                {
                    RetrieveDataFromWeb();
                }
                else
                {
                    UniformatEntries = UniformatEntry.ReadFile<CCSSEntry>(_path).Cast<UniformatEntry>().ToList();
                }
                if (InitBidBrowser)
                {
                    _grid.DataSource = FormDataTableFromEntries(UniformatEntries);
                    _grid.DataBindingComplete += (s2, e2) =>
                    {
                        foreach (string hidden in new[] { GlobalParameters.column_GUID, GlobalParameters.column_ID }.Where(c => _grid.Columns.Contains(c)))
                        {
                            _grid.Columns[hidden].Visible = false;
                        }
                    };
                }
            };
        }

        /// <summary>Fills UniformatEntries with the classification (from the library's copy, see the class).</summary>
        public void RetrieveDataFromWeb()
        {
            UniformatEntries = UniformatEntry.ReadFile<CCSSEntry>(_path).Cast<UniformatEntry>().ToList();
        }

        /// <summary>The entries as a table: GUID, ID and the classification's columns.</summary>
        public DataTable FormDataTableFromEntries(List<UniformatEntry> entries)
        {
            return UniformatEntry.ToDataTable(entries ?? new List<UniformatEntry>());
        }

        private void Accept()
        {
            if (_grid.CurrentRow == null)
            {
                return;
            }
            selectedRow = _grid.CurrentRow;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
