/*
 * Drives a dialog that loads shared-parameter definition files into one table, shows it in a
 * grouped BidBrowser grid and hands back the rows the user ticks. Files come either from
 * InitialSharedParameterFiles when the form loads or from the File menu. Each loaded file becomes
 * a DataTable, and later files are merged into the first only when all of their columns already
 * exist there. After each load, InitParameters builds the column list and the browser is
 * re-initialised, and FillGroupNames turns the group column into combo boxes. Grid events then
 * keep column visibility, colours, single selection and validation in step. On OK the ticked rows
 * are stored, and GetSelectedParamasForCreation turns them into ParameterInfoBase objects.
 */
using Ac.Mui;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions.Common.Controls;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Utilities;
using LanmeNo.Utilities.AppDomainUtils;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DataTable = System.Data.DataTable;
using Color = System.Drawing.Color;
using Form = System.Windows.Forms.Form;
using LanmeNo.Revit.UnitUtilities.HelperUtilities;


namespace LanmeNo.Revit.Extentions.Forms.SharedParameterCreationManager
{
    public partial class SharedParameterCreationManagerForm : Form, IF1Help
    {
        /// <summary>
        /// Copy of the merged table, taken when a file set is opened and again after each
        /// successful Add; the live table stays in dataTable.
        /// </summary>
        private DataTable InitialDataTable = new DataTable();
        public BidBrowser BidBrowser
        {
            get { return bidBrowser; }
            set { bidBrowser = value; }
        }

        public List<ParameterInfo> InitialSelectedParameters
        {
            get { return _initialSelectedParameters; }

            set { _initialSelectedParameters = value; }
        }
        /// <summary>
        /// When false, ticking a row's Selected cell unticks every other row, so at most one row is
        /// returned.
        /// </summary>
        public bool MultiSelect = true;

        /// <summary>
        /// Null until OK is pressed, then the rows of the full table whose Selected value is true,
        /// including rows the browser currently filters out.
        /// </summary>
        public List<DataRow> GetSelectedRowsForCreation
        {
            get { return _selectedRowsForCreation; }
        }
        public List<string> InitialSharedParameterFiles
        {
            get { return _locations; }

            set { _locations = value; }
        }

        List<ParameterInfo> _defaultParameters = new List<ParameterInfo>();
        List<string> _openFiles = new List<string>();

        /// <summary>
        /// Names compared against each row's ParameterName cell to highlight parameters that
        /// already exist; it starts empty.
        /// </summary>
        HashSet<string> _existingParameters = new HashSet<string>();
        /// <summary>
        /// The merged table behind the grid; every open, add and OK works on this one instance.
        /// </summary>
        DataTable dataTable;
        public List<ForgeTypeId> ParameterTypesFilter;
        List<ParameterInfo> _initialSelectedParameters = new List<ParameterInfo>();
        /// <summary>
        /// Passed to every ToDataTable call, so it applies to all files loaded after it is set.
        /// </summary>
        public bool MarkAllRowsAsInstance;

        /// <summary>
        /// Column names whose cells ColorCells marks read-only on every row.
        /// </summary>
        public List<string> ReadOnlyColumns;
        private Dictionary<string, ColumnInfo> columnInfo;
        private Dictionary<string, string> _parameterGroupNames = new Dictionary<string, string>();
        private SharedParameterCreationManagerData fd;
        private SharedParameterCreationManagerFormControler controler;
        private UIApplication uiApp;
        /// <summary>
        /// Column names the user chose to show; DataGridView_DataSourceChanged hides every
        /// non-group column whose mapped name is not in this list.
        /// </summary>
        private List<string> selectedParameters;
        /// <summary>
        /// allParameters maps each user-facing column name to its ParameterInfo and feeds the
        /// column chooser; commonParameters is passed to the chooser empty.
        /// </summary>
        private Dictionary<string, ParameterInfo> commonParameters, allParameters;
        private List<DataRow> _selectedRowsForCreation;
        /// <summary>
        /// GUIDs of the rows shown before the browser reconfigures, used afterwards to restore the
        /// same row filter.
        /// </summary>
        HashSet<string> _currentDataGridRows = new HashSet<string>();
        private bool _returnOnlySelectedRows;
        public bool ShowFileOpenExpandedOnShown;

        public bool IncludeParameterUnitsAndValueColumns;
        public List<Category> CategoriesForParameterCreation;

        /// <summary>
        /// Static, so the last window position and size are shared by every instance for the rest
        /// of the process and restored by SetPosition.
        /// </summary>
        private static int locationX;
        private static int locationY;
        private static int height;
        private static int width;

        /// <summary>
        /// name of file with selected serialized parameters
        /// </summary>
        string _XmlSelectedParametersFile = "SharedParameterCreationSelectedParameters.xml";
        private List<string> _locations = new List<string>();

        /// <summary>
        /// Base constructor: the group-name dictionary is filled before InitializeComponent, and
        /// grid events are hooked before any data arrives so the first data-source change is
        /// handled. Cell validation is attached only when includeCellValidation is true. Last, the
        /// saved column choice is read; with no saved file and no defaults yet, selectedParameters
        /// is left empty.
        /// </summary>
        public SharedParameterCreationManagerForm(UIApplication uiApp, bool includeCellValidation)
        {
            this.uiApp = uiApp;
            FillParameterGroupNamesDictionary();
            InitializeComponent();
            Localization.SetControlsText(this);
            bidBrowser.BeforeConfigure += BidBrowser_BeforeConfigure;
            bidBrowser.AfterConfigure += BidBrowser_AfterConfigure;
            bidBrowser.dataGridView.CurrentCellDirtyStateChanged += new EventHandler(dataGridView_CurrentCellDirtyStateChanged);

            bidBrowser.SortTreeView = true;
            bidBrowser.hideLastSeparator = true;
            bidBrowser.hideSearch = false;

            menuItemFile.Text = Localization.GetString("menuItemFile");
            menuItemOpen.Text = Localization.GetString("menuItemOpen");
            menuItemAdd.Text = Localization.GetString("menuItemAdd");
            controler = new SharedParameterCreationManagerFormControler();

            bidBrowser.DataGridView.DataSourceChanged += DataGridView_DataSourceChanged;
            bidBrowser.DataGridView.Sorted += DataGridView_Sorted;
            bidBrowser.DataGridView.CellValueChanged += DataGridView_CellValueChanged;

            if (includeCellValidation)
                bidBrowser.DataGridView.CellValidating += dataGridView_CellValidating;

            bidBrowser.GenericButton.Text = Localization.GetString("buttonSelectParameters");
            bidBrowser.GenericButton.Click += new EventHandler(GenericButton_Click);

            List<ParameterInfo> selectedParametersList = LoadSelectedParameters();
            // Reset here; nothing in this form adds to it, so existing-parameter highlighting
            // depends on its contents staying as set.
            _existingParameters = new HashSet<string>();

            if (selectedParametersList != null)
            {
                selectedParameters = new List<string>(selectedParametersList.Select(x => x.Name));
            }
            else
            {
                selectedParameters = new List<string>();
            }

        }

        /// <summary>
        /// Used when the caller already has a table: the File menu is hidden, so this table is the
        /// only data. The browser is initialised before InitParameters, the reverse of the
        /// file-loading paths.
        /// </summary>
        public SharedParameterCreationManagerForm(UIApplication uiApp, DataTable dataTable, Dictionary<string, ColumnInfo> columnInfom, bool includeCellValidation) : this(uiApp, includeCellValidation)
        {
            menuStrip.Visible = false;
            bidBrowser.Init(uiApp, dataTable, controler);
            this.columnInfo = columnInfom;

            InitParameters(dataTable);
        }

        /// <summary>
        /// Recolours all rows on every value change, then enforces single selection. Example: with
        /// MultiSelect false, ticking row 4 makes RemoveSelection clear every other ticked row;
        /// unticking a row or editing any other column leaves the others alone.
        /// </summary>
        private void DataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            ColorCells();

            try
            {
                if (!MultiSelect && e.RowIndex >= 0 && e.ColumnIndex >= 0 && bidBrowser.dataGridView.Columns[e.ColumnIndex].Name == SharedCreationManagerConstants.column_Selected &&
                    bidBrowser.dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value != System.DBNull.Value && (bool)bidBrowser.dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value)
                {
                    RemoveSelection(e.RowIndex);
                }
            }
            catch { }

        }


        /// <summary>
        /// Clears the Selected value and resets the background of that cell only, for every row
        /// except rowIndex; the rest of the row is recoloured by the next ColorCells pass.
        /// </summary>
        private void RemoveSelection(int rowIndex)
        {
            try
            {
                for (int i = 0; i < bidBrowser.dataGridView.Rows.Count; i++)
                {
                    try
                    {
                        // The DBNull check comes first so the bool cast only runs on real values;
                        // any other failure on a row is swallowed and the loop goes on.
                        if (i != rowIndex && bidBrowser.dataGridView.Rows[i].Cells[SharedCreationManagerConstants.column_Selected].Value != System.DBNull.Value && (bool)bidBrowser.dataGridView.Rows[i].Cells[SharedCreationManagerConstants.column_Selected].Value)
                        {
                            bidBrowser.dataGridView.Rows[i].Cells[SharedCreationManagerConstants.column_Selected].Value = false;
                            bidBrowser.dataGridView.Rows[i].Cells[SharedCreationManagerConstants.column_Selected].Style.BackColor = Color.White;
                        }
                    }
                    catch { }
                }
            }
            catch { }
        }

        /// <summary>
        /// Paints every non-group cell of a row with the highlight colour (ARGB 255, 220, 231, 163)
        /// when the row is ticked, and white otherwise, then applies ReadOnlyColumns. A row whose
        /// Selected value cannot be cast to bool throws and is skipped by the per-row catch, so it
        /// keeps its old colours.
        /// </summary>
        private void ColorCells()
        {
            try
            {
                foreach (DataGridViewRow r in bidBrowser.DataGridView.Rows)
                {
                    try
                    {
                        foreach (DataGridViewCell c in r.Cells)
                        {
                            if (!bidBrowser.GroupFields.Contains(c.OwningColumn.Name))
                            {
                                if ((bool)r.Cells[SharedCreationManagerConstants.column_Selected].Value)
                                {
                                    c.Style.BackColor = Color.FromArgb(255, 220, 231, 163);
                                }
                                else
                                {
                                    c.Style.BackColor = Color.White;
                                }
                            }
                        }

                        if (!CollectionUtils.IsNullOrEmpty(ReadOnlyColumns))
                        {
                            foreach (DataGridViewCell cell in r.Cells)
                            {
                                if (ReadOnlyColumns.Any(x => x == cell.OwningColumn.Name))
                                    cell.ReadOnly = true;
                            }
                        }
                    }
                    catch { }
                }
            }
            catch { }
        }
        /// <summary>
        /// Validates typed parameter values, and only when exactly one cell is selected, the column
        /// holds strings, the text is not empty and the column is ParameterValue. The definition
        /// and storage type come from the selected cell's row. Setting e.Cancel keeps the user in
        /// the cell until the value passes ParameterUtilsAc.ValidateValue.
        /// </summary>
        public void dataGridView_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (bidBrowser.dataGridView.SelectedCells == null)
                return;

            if (bidBrowser.dataGridView.SelectedCells.Count != 1)
                return;

            if (bidBrowser.dataGridView.Columns[e.ColumnIndex].ValueType != typeof(string))
                return;

            string newString = e.FormattedValue.ToString();

            if (String.IsNullOrEmpty(newString))
                return;

            if (!bidBrowser.dataGridView.Columns[e.ColumnIndex].Name.Equals(SharedCreationManagerConstants.column_ParameterValue))
                return;

            try
            {
                bool isType = false;

                ExternalDefinition exd = (ExternalDefinition)bidBrowser.dataGridView.SelectedCells[0].OwningRow.Cells[SharedCreationManagerConstants.column_ParameterDefinition].Value;
                StorageType st = (StorageType)bidBrowser.dataGridView.SelectedCells[0].OwningRow.Cells[SharedCreationManagerConstants.column_BuiltInStorageType].Value;

                // Only a Double storage type sets isType to true; Integer, String and ElementId
                // all pass false.
                if (st != StorageType.None && st == StorageType.Double)
                    isType = true;

                // Any exception while reading the row or validating, for example a row without a
                // definition, is caught and the edit is accepted.
                if (!ParameterUtilsAc.ValidateValue(uiApp.ActiveUIDocument.Document, isType, st, exd.GetDataType(), newString))
                    e.Cancel = true;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Fills the key/value pairs that FillGroupNames turns into the group combo box options.
        /// </summary>
        private void FillParameterGroupNamesDictionary()
        {
            _parameterGroupNames = UnitTypeEnumerator.StandartGroupeNames();
        }

        /// <summary>
        /// Editing the ParameterGroup combo commits at once through EndEdit, so CellValueChanged
        /// and ColorCells run as soon as an item is picked rather than when the cell loses focus.
        /// </summary>
        private void dataGridView_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            DataGridView dg = sender as DataGridView;
            if (dg != null)
            {
                if (dg.SelectedCells.Count == 0) return;
                if (dg.SelectedCells[0].OwningColumn.Name.Equals(SharedCreationManagerConstants.column_ParameterGroup))
                    bidBrowser.dataGridView.EndEdit();
            }
        }

        /// <summary>
        /// Runs the same three refreshes as a data-source change, in the same order:
        /// existing-parameter colours, group combos, selection colours.
        /// </summary>
        private void DataGridView_Sorted(object sender, EventArgs e)
        {
            ColorExistingParameters();
            FillGroupNames();
            ColorCells();
        }

        /// <summary>
        /// The generic button is disposed before any data loads, then the saved position is
        /// applied. Initial files load only when a list was supplied, so without one the grid stays
        /// empty until File &gt; Open.
        /// </summary>
        private void SharedParameterCreationManagerForm_Load(object sender, EventArgs e)
        {
            if (bidBrowser.GenericButton != null)
            {
                try
                {
                    bidBrowser.GenericButton.Dispose();
                }
                catch { }
            }
            SetPosition();

            if (CollectionUtils.IsNullOrEmpty(InitialSharedParameterFiles))
                return;

            OpenFilesInitialFileList();
        }

        /// <summary>
        /// Opening the File menu and selecting Open lets the user pick files at once; failures here
        /// are ignored. The progress display is hidden whether or not this runs.
        /// </summary>
        private void SharedParameterCreationManagerForm_Shown(object sender, EventArgs e)
        {
            if (ShowFileOpenExpandedOnShown)
            {
                try
                {
                    menuItemFile.ShowDropDown();
                    menuItemOpen.Select();
                }
                catch { }
            }
            ProgressUtilities.Hide();
        }

        /// <summary>
        /// Missing paths are skipped. The first file with a good format sets dataTable and the
        /// snapshot; each later good file is merged only if every one of its columns exists in
        /// dataTable. Example: a first file with columns A, B, C accepts a second with A, B, but
        /// rejects one with A, B, D and shows a message. The grid is built only when the merged
        /// table has rows.
        /// </summary>
        private void OpenFilesInitialFileList()
        {
            if (CollectionUtils.IsNullOrEmpty(_locations))
                return;

            bool dataTableCreated = false;

            for (int i = 0; i < _locations.Count; i++)
            {
                if (!File.Exists(_locations[i])) continue;

                if (!dataTableCreated)
                {
                    // Built anew for each file; only goodFormat and ToDataTable are used, so
                    // nothing is kept between files.
                    fd = new SharedParameterCreationManagerData(uiApp, _locations[i], _returnOnlySelectedRows, ParameterTypesFilter, false);

                    if (fd.goodFormat)
                    {
                        dataTable = fd.ToDataTable(IncludeParameterUnitsAndValueColumns, MarkAllRowsAsInstance);

                        InitialDataTable = dataTable.Copy();
                        _openFiles.Add(_locations[i]);
                        dataTableCreated = true;
                    }
                }
                else
                {
                    fd = new SharedParameterCreationManagerData(uiApp, _locations[i], _returnOnlySelectedRows, ParameterTypesFilter, false);

                    if (fd.goodFormat)
                    {
                        DataTable newTable = fd.ToDataTable(IncludeParameterUnitsAndValueColumns, MarkAllRowsAsInstance);
                        bool addFileInfo = true;
                        foreach (DataColumn dc in newTable.Columns)
                        {
                            if (!dataTable.Columns.Contains(dc.ColumnName))
                                addFileInfo = false;
                        }
                        if (addFileInfo)
                        {
                            _openFiles.Add(_locations[i]);
                            foreach (DataRow dr in newTable.Rows)
                            {
                                // Rows are copied column by column over dataTable's own columns,
                                // so the new table must hold each of those names.
                                DataRow drn = dataTable.NewRow();
                                foreach (DataColumn dc in dataTable.Columns)
                                {
                                    drn[dc.ColumnName] = dr[dc.ColumnName];
                                }
                                dataTable.Rows.Add(drn);
                            }
                        }
                        else
                        {
                            MessageBox.Show(String.Format(Localization.GetString("messageNotSameType"), _locations[i]), ConfigAppDomain.GetComponentDisplayName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                }
            }
            // If no file loaded, dataTable keeps its earlier value, which is null on a fresh form,
            // and the grid is left as it was.
            if (dataTable != null)
            {
                if (dataTable.Rows.Count > 0)
                {
                    InitParameters(dataTable);
                    bidBrowser.Init(uiApp, dataTable, controler);
                    FillGroupNames();
                }
            }

        }

        /// <summary>
        /// Pairs with BidBrowser_BeforeConfigure: after the browser rebuilds, only rows whose
        /// "guid" value was visible before stay shown. When nothing was recorded, no filter is
        /// applied and every row shows.
        /// </summary>
        private void BidBrowser_AfterConfigure(object sender, EventArgs e)
        {
            if (_currentDataGridRows != null)
            {
                if (_currentDataGridRows.Count > 0)
                {
                    bidBrowser.FilterRows((object a) => _currentDataGridRows.Contains((string)((DataRow)a)["guid"]));
                }
            }
        }

        /// <summary>
        /// Records the GUID of every row visible before the browser rebuilds. The set is cleared
        /// first, so it always reflects only the latest configuration.
        /// </summary>
        private void BidBrowser_BeforeConfigure(object sender, EventArgs e)
        {
            if (_currentDataGridRows == null)
                _currentDataGridRows = new HashSet<string>();

            if (_currentDataGridRows != null)
                _currentDataGridRows.Clear();

            foreach (DataGridViewRow item in bidBrowser.dataGridView.Rows)
            {
                if (bidBrowser.dataGridView.Columns.Contains(SharedCreationManagerConstants.column_GUID))
                {
                    _currentDataGridRows.Add((string)item.Cells[SharedCreationManagerConstants.column_GUID].Value);
                }
            }
        }

        /// <summary>
        /// An existing XML file always wins. Without one, a non-empty _defaultParameters list is
        /// written, read back and copied into selectedParameters. Otherwise, or on any exception,
        /// null is returned and callers keep or build their own list.
        /// </summary>
        private List<ParameterInfo> LoadSelectedParameters()
        {
            try
            {
                if (File.Exists(ApplicationData.GetFilePath(_XmlSelectedParametersFile)))
                {
                    return (List<ParameterInfo>)ApplicationData.DeserializeXml(typeof(List<ParameterInfo>), _XmlSelectedParametersFile);
                }
                else if (_defaultParameters != null)
                {
                    if (_defaultParameters.Count > 0)
                    {
                        SaveSelectedParameters(_defaultParameters);
                        List<ParameterInfo> selectedParametersList = (List<ParameterInfo>)ApplicationData.DeserializeXml(typeof(List<ParameterInfo>), _XmlSelectedParametersFile);
                        selectedParameters = new List<string>(selectedParametersList.Select(x => x.Name));
                        return selectedParametersList;
                    }
                }
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Write errors are shown to the user and not rethrown, so loading continues with whatever
        /// was saved before.
        /// </summary>
        private void SaveSelectedParameters(List<ParameterInfo> selectedParameters)
        {
            try
            {
                ApplicationData.SerializeXml(selectedParameters, _XmlSelectedParametersFile);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ConfigAppDomain.GetComponentDisplayName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Opens the column chooser seeded with the saved choice. On OK the choice is saved, the
        /// visible names are replaced, and the data-source handler is called directly to reapply
        /// column visibility and colours without rebinding.
        /// </summary>
        private void GenericButton_Click(object sender, EventArgs e)
        {
            using SelectElementsForm form = new SelectElementsForm(allParameters, commonParameters, LoadSelectedParameters());
            form.ShowDialog();
            if (form.DialogResult == DialogResult.OK)
            {
                SaveSelectedParameters(form.SelectedParameters);
                selectedParameters = new List<string>(form.SelectedParameters.Select(x => x.Name));
                DataGridView_DataSourceChanged(bidBrowser.DataGridView, e);
            }
        }
        private void SetReadOnly(bool readOnly)
        {
        }


        /// <summary>
        /// Runs whenever the grid is rebound. Each column shows only if its mapped name is chosen
        /// or it is a group field, and the units and type columns are always read-only. The
        /// refreshes then run in order: headers, existing-parameter colours, group combos,
        /// selection colours.
        /// </summary>
        private void DataGridView_DataSourceChanged(object sender, EventArgs e)
        {
            DataGridView dataGrid = (DataGridView)sender;

            if (dataGrid.Columns.Count > 0)
            {
                SetReadOnly(true);
            }

            foreach (DataGridViewColumn column in dataGrid.Columns)
            {
                // Maps the grid column name to the name used in selectedParameters, the same
                // mapping InitParameters uses to build allParameters.
                var columnName = SharedCreationManagerConstants.GetColumnName(column.Name);
                column.Visible = selectedParameters.Contains(columnName) || bidBrowser.GroupFields.Contains(column.Name);
            }

            if (dataGrid.Columns.Contains(SharedCreationManagerConstants.column_ParameterUnits))
                dataGrid.Columns[SharedCreationManagerConstants.column_ParameterUnits].ReadOnly = true;

            if (dataGrid.Columns.Contains(SharedCreationManagerConstants.column_ParameterType))
                dataGrid.Columns[SharedCreationManagerConstants.column_ParameterType].ReadOnly = true;

            // Counts the grid's rows as bound at this moment, not the size of dataTable.
            labelNumberOfElements.Text = Localization.GetString("labelNumberOfElements") + dataGrid.Rows.Count.ToString();
            SetGridMultiLanguage();
            ColorExistingParameters();
            FillGroupNames();
            ColorCells();
        }

        /// <summary>
        /// Highlights the non-group cells of rows whose ParameterName is in _existingParameters. It
        /// does nothing until a table is loaded, the grid has rows and the set is non-empty.
        /// </summary>
        private void ColorExistingParameters()
        {
            try
            {
                if (dataTable != null)
                {
                    if (bidBrowser.dataGridView != null)
                    {
                        if (bidBrowser.dataGridView.Rows.Count > 0)
                        {
                            if (!CollectionUtils.IsNullOrEmpty(_existingParameters))
                            {

                                foreach (DataGridViewRow row in bidBrowser.dataGridView.Rows)
                                {
                                    if (_existingParameters.Any(x => x == row.Cells[SharedCreationManagerConstants.column_ParameterName].Value.ToString()))
                                    {
                                        foreach (DataGridViewCell cell in row.Cells)
                                        {
                                            if (!bidBrowser.GroupFields.Contains(cell.OwningColumn.Name))
                                            {
                                                cell.Style.BackColor = Color.FromArgb(255, 220, 231, 163);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Ticks the rows that match InitialSelectedParameters, then lists every column except six
        /// internal ones as a choosable parameter. Because the defaults are saved and then
        /// reloaded, each data load replaces the stored column choice with the default list and
        /// makes every listed column visible.
        /// </summary>
        private void InitParameters(DataTable dataTable)
        {
            SetSelectedInitialParameters(dataTable);
            allParameters = new Dictionary<string, ParameterInfo>();
            _defaultParameters.Clear();

            foreach (DataColumn column in dataTable.Columns)
            {
                // The six skipped columns hold the GUID, definition object, file path and built-in
                // unit, type and storage data, which are used in code and are not offered as
                // display columns.
                if (column.ColumnName.ToLower().Equals(SharedCreationManagerConstants.column_GUID)) continue;

                if (column.ColumnName.ToLower().Equals(SharedCreationManagerConstants.column_ParameterDefinition.ToLower())) continue;

                if (column.ColumnName.ToLower().Equals(SharedCreationManagerConstants.column_FilePath.ToLower())) continue;

                if (column.ColumnName.ToLower().Equals(SharedCreationManagerConstants.column_BuiltInUnits.ToLower())) continue;

                if (column.ColumnName.ToLower().Equals(SharedCreationManagerConstants.column_BuiltInType.ToLower())) continue;

                if (column.ColumnName.ToLower().Equals(SharedCreationManagerConstants.column_BuiltInStorageType.ToLower())) continue;

                var columnName = SharedCreationManagerConstants.GetColumnName(column.ColumnName);
                var columnCaption = SharedCreationManagerConstants.GetGlobalCaptionName(column.ColumnName);
                // Added to both lists; allParameters is keyed by name, so two columns mapping to
                // the same name throw here.
                _defaultParameters.Add(new ParameterInfo(columnName, false, "BID Grouping", columnCaption));
                allParameters.Add(columnName, new ParameterInfo(columnName, false, "BID Grouping", columnCaption));
            }
            SaveSelectedParameters(_defaultParameters);
            List<ParameterInfo> selectedParametersList = LoadSelectedParameters();
            if (selectedParametersList != null)
            {
                selectedParameters = new List<string>(selectedParametersList.Select(x => x.Name));
            }
            commonParameters = new Dictionary<string, ParameterInfo>();

            bidBrowser.GenericButton.Visible = true;
        }


        /// <summary>
        /// Ticks Selected in each row whose ParameterName equals the name of any non-null initial
        /// parameter. It runs only when the list, the table, its ParameterName column and at least
        /// one row exist, and a failing row is skipped.
        /// </summary>
        private void SetSelectedInitialParameters(DataTable dataTable)
        {
            try
            {
                if (!CollectionUtils.IsNullOrEmptyIList(_initialSelectedParameters))
                    if (dataTable != null)
                        if (dataTable.Columns.Contains(SharedCreationManagerConstants.column_ParameterName))
                            if (dataTable.Rows.Count > 0)
                            {
                                foreach (System.Data.DataRow dr in dataTable.Rows)
                                {
                                    try
                                    {
                                        if (_initialSelectedParameters.Any(x => x != null && x.Name == dr[SharedCreationManagerConstants.column_ParameterName].ToString()))
                                            dr[SharedCreationManagerConstants.column_Selected] = true;
                                    }
                                    catch { }
                                }
                            }
            }
            catch { }
        }

        /// <summary>
        /// Replaces everything with the chosen files; the first file alone decides whether anything
        /// loads. Later files go through the same column-subset merge as the initial list, and a
        /// mismatched file is reported and skipped. The parameter list, browser and group combos
        /// are then rebuilt in that order.
        /// </summary>
        private void miOpen_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();

            openFileDialog.Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*";
            openFileDialog.FilterIndex = 1;
            openFileDialog.RestoreDirectory = true;
            openFileDialog.Multiselect = true;
            if (openFileDialog.ShowDialog() == DialogResult.OK && openFileDialog.FileNames != null && openFileDialog.FileNames.Count() > 0)
            {
                // Cleared before parsing, so if the first file has a bad format the open-file list
                // is empty while the old table stays loaded.
                _openFiles.Clear();
                fd = new SharedParameterCreationManagerData(uiApp, openFileDialog.FileNames[0], _returnOnlySelectedRows, ParameterTypesFilter, true);
                if (fd.goodFormat)
                {
                    dataTable = fd.ToDataTable(IncludeParameterUnitsAndValueColumns, MarkAllRowsAsInstance);

                    InitialDataTable = dataTable.Copy();

                    _openFiles.Add(openFileDialog.FileNames[0]);
                    for (int i = 1; i < openFileDialog.FileNames.Length; i++)
                    {
                        fd = new SharedParameterCreationManagerData(uiApp, openFileDialog.FileNames[i], _returnOnlySelectedRows, ParameterTypesFilter, true);
                        if (!fd.goodFormat)
                            continue;
                        DataTable newTable = fd.ToDataTable(IncludeParameterUnitsAndValueColumns, MarkAllRowsAsInstance);
                        bool addFileInfo = true;
                        foreach (DataColumn dc in newTable.Columns)
                        {
                            if (!dataTable.Columns.Contains(dc.ColumnName))
                                addFileInfo = false;
                        }
                        if (addFileInfo)
                        {
                            _openFiles.Add(openFileDialog.FileNames[i]);
                            foreach (DataRow dr in newTable.Rows)
                            {
                                DataRow drn = dataTable.NewRow();
                                foreach (DataColumn dc in dataTable.Columns)
                                {
                                    drn[dc.ColumnName] = dr[dc.ColumnName];
                                }
                                dataTable.Rows.Add(drn);
                            }
                        }
                        else
                        {
                            MessageBox.Show(String.Format(Localization.GetString("messageNotSameType"), openFileDialog.FileNames[i]), ConfigAppDomain.GetComponentDisplayName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                    InitParameters(dataTable);
                    bidBrowser.Init(uiApp, dataTable, controler);
                    FillGroupNames();
                }
            }

        }

        /// <summary>
        /// Builds one combo template whose data source has the dictionary values in the "Key"
        /// column and its keys in the "Value" column. A cell therefore stores the dictionary value
        /// and displays the dictionary key. Each row's group cell is then replaced by a clone of
        /// the template, keeping its old text, or taking the label of an empty ForgeTypeId when it
        /// was DBNull. This reruns after every rebuild and sort.
        /// </summary>
        private void FillGroupNames()
        {
            DataTable dataTable = new DataTable();
            dataTable.Columns.Add("Key");
            dataTable.Columns.Add("Value");
            foreach (KeyValuePair<string, string> keyValuePair in _parameterGroupNames)
            {
                dataTable.Rows.Add(new object[] { keyValuePair.Value, keyValuePair.Key });
            }


            var comboBoxCell = new DataGridViewComboBoxCell();
            comboBoxCell.DataSource = new DataView(dataTable);
            comboBoxCell.ValueMember = "Key";
            comboBoxCell.DisplayMember = "Value";
            if (bidBrowser.dataGridView != null && bidBrowser.dataGridView.RowCount > 0)
            {
                try
                {
                    // The column and each cell are made editable first; otherwise the replaced
                    // combo cells could not be changed by the user.
                    if (bidBrowser.dataGridView.Columns[SharedCreationManagerConstants.column_ParameterGroup].ReadOnly)
                        bidBrowser.dataGridView.Columns[SharedCreationManagerConstants.column_ParameterGroup].ReadOnly = false;
                }
                catch { }
                foreach (DataGridViewRow r in bidBrowser.dataGridView.Rows)
                {
                    try
                    {
                        if (r.Cells[SharedCreationManagerConstants.column_ParameterGroup].ReadOnly)
                            r.Cells[SharedCreationManagerConstants.column_ParameterGroup].ReadOnly = false;
                    }
                    catch { }
                    if (r.Cells[SharedCreationManagerConstants.column_ParameterGroup].Value == System.DBNull.Value)
                    {
                        r.Cells[SharedCreationManagerConstants.column_ParameterGroup] = (DataGridViewComboBoxCell)comboBoxCell.Clone();
                        try
                        {
                            r.Cells[SharedCreationManagerConstants.column_ParameterGroup].Value = LabelUtils.GetLabelForGroup(new ForgeTypeId());
                        }
                        catch { }

                    }
                    else
                    {
                        // The text is read before the cell is replaced, because the new clone
                        // starts with no value.
                        string rvalue = r.Cells[SharedCreationManagerConstants.column_ParameterGroup].Value.ToString();
                        r.Cells[SharedCreationManagerConstants.column_ParameterGroup] = (DataGridViewComboBoxCell)comboBoxCell.Clone();
                        r.Cells[SharedCreationManagerConstants.column_ParameterGroup].Value = rvalue;
                    }

                }
            }
        }

        /// <summary>
        /// Adds files to the current table without clearing it; a path already in _openFiles is
        /// refused with a message. Merged files follow the same column-subset rule, and the
        /// snapshot is refreshed after each one. Unlike Open, InitParameters is not called, so the
        /// column chooser keeps the old list. With no table yet, it opens the files as Open does.
        /// </summary>
        private void miAdd_Click(object sender, EventArgs e)
        {
            if (dataTable == null)
            {
                miOpen_Click(sender, e);
                return;
            }
            OpenFileDialog openFileDialog = new OpenFileDialog();

            openFileDialog.Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*";
            openFileDialog.FilterIndex = 1;
            openFileDialog.RestoreDirectory = true;
            openFileDialog.Multiselect = true;
            // Set for each file, so its final value comes from the last file that was already
            // open, mismatched or merged; a file with a bad format leaves it unchanged.
            bool proceed = true;
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                for (int i = 0; i < openFileDialog.FileNames.Length; i++)
                {
                    if (!_openFiles.Contains(openFileDialog.FileNames[i]))
                    {
                        fd = new SharedParameterCreationManagerData(uiApp, openFileDialog.FileNames[i], _returnOnlySelectedRows, ParameterTypesFilter, true);
                        if (fd.goodFormat)
                        {
                            DataTable newTable = fd.ToDataTable(IncludeParameterUnitsAndValueColumns, MarkAllRowsAsInstance);
                            bool addFileInfo = true;
                            foreach (DataColumn dc in newTable.Columns)
                            {
                                if (!dataTable.Columns.Contains(dc.ColumnName))
                                    addFileInfo = false;
                            }
                            if (addFileInfo)
                            {
                                proceed = true;
                                _openFiles.Add(openFileDialog.FileNames[i]);
                                foreach (DataRow dr in newTable.Rows)
                                {
                                    DataRow drn = dataTable.NewRow();
                                    foreach (DataColumn dc in dataTable.Columns)
                                    {
                                        drn[dc.ColumnName] = dr[dc.ColumnName];
                                    }
                                    dataTable.Rows.Add(drn);
                                }
                                InitialDataTable = dataTable.Copy();
                            }
                            else
                            {
                                proceed = false;
                                MessageBox.Show(String.Format(Localization.GetString("messageNotSameType"), openFileDialog.FileNames[i]), ConfigAppDomain.GetComponentDisplayName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                        }
                    }
                    else
                    {
                        proceed = false;
                        MessageBox.Show(String.Format(Localization.GetString("messageAlreadyOpen"), openFileDialog.FileNames[i]), ConfigAppDomain.GetComponentDisplayName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }

                if (proceed)
                {
                    bidBrowser.Init(uiApp, dataTable, controler);
                    FillGroupNames();
                }
            }
        }

        /// <summary>
        /// Sets localized headers on the fixed columns and makes the instance and selected columns
        /// sortable. Units and value headers are set only when both _returnOnlySelectedRows and
        /// IncludeParameterUnitsAndValueColumns are true. A missing column throws, and the outer
        /// catch then skips the remaining headers.
        /// </summary>
        public void SetGridMultiLanguage()
        {
            try
            {
                if (bidBrowser != null)
                {
                    if (bidBrowser.dataGridView != null)
                    {
                        if (bidBrowser.dataGridView.Columns.Count > 0)
                        {
                            bidBrowser.dataGridView.Columns[SharedCreationManagerConstants.column_FileName].HeaderText = Localization.GetString("globalCaptionFileName");
                            bidBrowser.dataGridView.Columns[SharedCreationManagerConstants.column_Group].HeaderText = Localization.GetString("globalCaptionGroup");
                            bidBrowser.dataGridView.Columns[SharedCreationManagerConstants.column_ParameterName].HeaderText = Localization.GetString("globalCaptionParameterName");
                            bidBrowser.dataGridView.Columns[SharedCreationManagerConstants.column_ParameterType].HeaderText = Localization.GetString("globalCaptionParameterType");
                            bidBrowser.dataGridView.Columns[SharedCreationManagerConstants.column_ParameterGroup].HeaderText = Localization.GetString("globalCaptionParameterGroup");

                            if(_returnOnlySelectedRows && IncludeParameterUnitsAndValueColumns)
                            {
                                bidBrowser.dataGridView.Columns[SharedCreationManagerConstants.column_ParameterUnits].HeaderText = Localization.GetString("columnHeaderParameterUnits");
                                bidBrowser.dataGridView.Columns[SharedCreationManagerConstants.column_ParameterValue].HeaderText = Localization.GetString("columnHeaderParameterValue");
                            }

                            bidBrowser.dataGridView.Columns[SharedCreationManagerConstants.column_IsInstance].HeaderText = Localization.GetString("globalCaptionIsInstance");
                            bidBrowser.dataGridView.Columns[SharedCreationManagerConstants.column_IsInstance].SortMode =
                                 DataGridViewColumnSortMode.Automatic;
                            bidBrowser.dataGridView.Columns[SharedCreationManagerConstants.column_Selected].HeaderText = Localization.GetString("globalCaptionSelected");
                            bidBrowser.dataGridView.Columns[SharedCreationManagerConstants.column_Selected].SortMode =
                                 DataGridViewColumnSortMode.Automatic;
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// The selection must be collected before DialogResult is set, because setting it closes
        /// the modal form.
        /// </summary>
        private void btOK_Click(object sender, EventArgs e)
        {
            FillSelectedRowsCollection();
            DialogResult = DialogResult.OK;

        }

        /// <summary>
        /// Reads the full dataTable rather than the grid, so rows hidden by a filter still count.
        /// Rows whose Selected value is not a bool are skipped by the catch.
        /// </summary>
        private void FillSelectedRowsCollection()
        {
            _selectedRowsForCreation = new List<DataRow>();
            if (dataTable == null)
                return;
            foreach (DataRow r in dataTable.Rows)
            {
                try
                {
                    if ((bool)r[SharedCreationManagerConstants.column_Selected] == true)
                        _selectedRowsForCreation.Add(r);
                }
                catch { }
            }
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void checkBoxShowAllCategories_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Saves the position and size into the static fields so the next instance can restore
        /// them.
        /// </summary>
        private void SharedParameterCreationManagerForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            locationX = Location.X;
            locationY = Location.Y;
            height = Height;
            width = Width;
        }

        /// <summary>
        /// A stored X of 0 counts as no saved position, and the form then opens at 100,100 with its
        /// designer size.
        /// </summary>
        private void SetPosition()
        {
            if (locationX != 0)
            {
                Location = new System.Drawing.Point(locationX, locationY);
                Size = new System.Drawing.Size(width, height);
            }
            else
                Location = new System.Drawing.Point((int)100, (int)100);
        }

        /// <summary>
        /// Handles F1 through HelpRequested by showing the component's help.
        /// </summary>
        public void OpenHelp(object sender, HelpEventArgs hlpevent)
        {
            ConfigAppDomain.ShowHelp();
        }

        private void checkBoxShowAllCategories_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Call after OK. Before that, or with nothing ticked, an empty list is returned. A row is
        /// dropped when its file path no longer exists or its definition cell is not an
        /// ExternalDefinition. Name, owner group, GUID and data type come from the definition; the
        /// group comes from the row's combo text and the instance flag from IsInstance.
        /// </summary>
        public List<ParameterInfoBase> GetSelectedParamasForCreation()
        {
            var result = new List<ParameterInfoBase>();
            if (!CollectionUtils.IsNullOrEmpty(_selectedRowsForCreation))
            {
                foreach (var dr in _selectedRowsForCreation)
                {
                    var path = (string)dr[SharedCreationManagerConstants.column_FilePath];

                    var def = dr[SharedCreationManagerConstants.column_ParameterDefinition] as ExternalDefinition;
                    if (InputOutputUtilities.FileExists(path) && def != null)
                    {
                        ParameterInfoBase par = new ParameterInfoBase();

                        par.Name = def.Name;
                        par.SharedGroupOwner = def.OwnerGroup.Name;
                        par.SharedGUID = def.GUID.ToString();
                        par.SharedParametersFilePath = path;
                        par.ParameterType = def.GetDataType();
                        // The row's group text is matched against the standard group list, with
                        // GroupTypeId.IdentityData passed as the third argument.
                        par.ParameterGroup = ParameterUtilsAc.FindParameterBuiltInGroup(ParameterUtilsAc.GetListOfStandardGroupes(), dr[SharedCreationManagerConstants.column_ParameterGroup].ToString(), GroupTypeId.IdentityData);
                        par.Instance = (bool)dr[SharedCreationManagerConstants.column_IsInstance];
                        result.Add(par);
                    }
                }
            }
            return result;
        }
    }
}
