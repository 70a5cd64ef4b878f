/*
 * Hosts a grid browser (bidBrowser) that shows rows read from one or more text data files, or from
 * an Excel workbook when ExcelMode is set, and lets the user choose visible columns, copy and
 * paste cells and save the table. The text open paths all go through FillData, which reads the
 * first file, builds dataTable and a new DataReaderFormControler from that file's controller
 * fields, and appends rows from later files whose column set matches. The Excel paths skip
 * FillData and call InitParameters and bidBrowser.Init directly. InitParameters writes every
 * non-guid column to the selected-parameters XML file and reads it back, and GenericButton_Click
 * rewrites that file, so the column visibility set in DataGridView_DataSourceChanged follows that
 * saved list. Around the browser's configure step, the guids of the shown rows are captured and
 * then reapplied as a row filter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Ac.Mui;
using Autodesk.Revit.UI;
using LanmeNo.ElementExtentions;
using LanmeNo.Revit.Extentions.Common.Controls.DataReader;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.UnitUtilities.HelperUtilities;

namespace LanmeNo.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// The host sets ExcelMode, DisableButtons, InitialFilePath, LibraryDirectory and UiApp before
    /// the browser loads; bidBrowser_Load reads them to decide which menu items and buttons remain
    /// and which file is read first.
    /// </summary>
    public class DataReaderControl : UserControl
    {
        /// <summary>
        /// Copied onto the controller only when FillData parsed a non-zero PN number from the file
        /// name; otherwise the controller is built without it.
        /// </summary>
        public bool InsertOnlyYellowFieldsToConfigure { get; set; }
        
        /// <summary>
        /// When true, File &gt; Open in text mode goes straight to the template directory browser
        /// instead of a plain file dialog.
        /// </summary>
        public bool OnOpenOpenTemplateLibrary = false;

        /// <summary>
        /// Snapshot copy of dataTable, taken in FillData before later files are merged and again
        /// after each successful Add File merge; later edits to dataTable do not change it.
        /// </summary>
        private DataTable InitialDataTable = new DataTable();
        /// <summary>
        /// One entry per non-guid column, rebuilt by InitParameters; LoadSelectedParameters writes
        /// it back out when the XML selection file is missing.
        /// </summary>
        private List<ParameterInfo> _defaultParameters = new List<ParameterInfo>();
        /// <summary>
        /// Replaced by the first file's reader on each text open and by the Excel reader's output
        /// on each Excel open.
        /// </summary>
        private Dictionary<string, DataReaderParameterInfo> _dataReaderParameterInfo= new Dictionary<string, DataReaderParameterInfo>();
        public Dictionary<string, DataReaderParameterInfo> DataReaderParameterInfo { get { return _dataReaderParameterInfo; } set { _dataReaderParameterInfo = value;  } }
        /// <summary>
        /// Paths currently merged into dataTable, first file first; Add File rejects a path already
        /// listed here, and Save writes back to index 0.
        /// </summary>
        public List<string> _openFiles = new List<string>();
        /// <summary>
        /// Field names the DataReaderFormControler is built from; they come from the first file's
        /// reader or from the Excel reader.
        /// </summary>
        public List<string> _controlerFields = new List<string>();
        public UIApplication UiApp { get; set; }

        #region string parse variables
        /// <summary>
        /// Set from a file-name segment such as "pn_12": PN_NumberInt becomes 12 and
        /// PN_NumberString "pn_12". FillData resets both to 0 and null before parsing, so a name
        /// without that segment leaves them unset.
        /// </summary>
        public string PN_NumberString;
        public int PN_NumberInt;
        /// <summary>
        /// The table bound to bidBrowser; a text open replaces it, and Add File appends rows into
        /// it.
        /// </summary>
        public DataTable dataTable;
        /// <summary>
        /// Last non-null result of UnitTypeEnumerator.GetParameterGroup for a "pg_" file-name
        /// segment; it is not reset between opens.
        /// </summary>
        public object PG_ParameterGroup;
        #endregion

        /// <summary>
        /// When non-empty, every chosen file name must contain this word, ignoring case, in its
        /// second-to-last dot-separated segment, and the pn_ and pg_ segments are parsed as well.
        /// </summary>
        public string MustContainWord { get; set; }

        /// <summary>
        /// Reader of the most recently read file; the three save handlers write through it, so they
        /// rely on a text file having been read.
        /// </summary>
        private DataReaderData fd;
        private DataReaderFormControler controler;

        /// <summary>
        /// Guids of the rows visible just before the browser configures, captured in
        /// bidBrowser_BeforeConfigure and used as a filter in bidBrowser_AfterConfigure.
        /// </summary>
        private HashSet<string> _currentDataGridRows = new HashSet<string>();
        
        public string InitialDirectoryPath = String.Empty;
        /// <summary>
        /// Read by InitializeDataTableForInitialFile on first load when no file is open yet.
        /// </summary>
        public string InitialFilePath = String.Empty;

        /// <summary>
        /// Cleared by the first InitializeDataTableForInitialFile call, so the initial file is
        /// loaded at most once.
        /// </summary>
        private bool openInitialFile = true;

        /// <summary>
        /// Names of the columns to show; DataGridView_DataSourceChanged hides every other column
        /// that is not a grouping field.
        /// </summary>
        private List<string> selectedParameters;
        #region selected parameters
        /// <summary>
        /// Name of the XML file in application data that stores the column selection between dialog
        /// uses.
        /// </summary>
        private string _XmlSelectedParametersFile = GlobalParametersDataReader.XML_DataReaderSelectedParameters_DataFile;
        
        #endregion
        /// <summary>
        /// Passed to SelectElementsForm; InitParameters always resets it to an empty dictionary.
        /// </summary>
        private Dictionary<string, ParameterInfo> commonParameters;
        /// <summary>
        /// Every non-guid column of the loaded table, keyed by column name, offered in the column
        /// picker.
        /// </summary>
        private Dictionary<string, ParameterInfo> allParameters;

        /// <summary>
        /// Column name to tooltip text, taken from the reader and applied whenever the grid's data
        /// source changes.
        /// </summary>
        private Dictionary<string, string> columnsToolTipsDictionary;

        /// <summary>
        /// Switches File &gt; Open to reading a single Excel workbook and, on load, hides every
        /// other file menu item.
        /// </summary>
        public bool ExcelMode;
        /// <summary>
        /// When set on load, the browser's configure, draw, export and select-parameters buttons
        /// are disposed.
        /// </summary>
        public bool DisableButtons;
        /// <summary>
        /// When set, files are read through the reader constructor that also takes the active Revit
        /// document.
        /// </summary>
        public bool UseProjectInfoFilter;
        /// <summary>
        /// First directory tried by the template directory browser.
        /// </summary>
        public string LibraryDirectory;

        /// <summary>
        /// Dialog filter for Open and Add File; the save dialogs always use their own TXT filter.
        /// </summary>
        public string Filter = "TXT files (*.txt)|*.txt";

        /// <summary>
        /// Copy and Paste entries added at run time to the grid's context menu, with Ctrl+C and
        /// Ctrl+V shortcuts.
        /// </summary>
        protected ToolStripMenuItem miCopy;
        protected ToolStripMenuItem miPaste;

        /// <summary>
        /// Cells captured by the last Copy, held by reference; Paste reads their Value at paste
        /// time, so edits made between copy and paste are carried over.
        /// </summary>
        private List<DataGridViewCell> cells;
        /// <summary>
        /// Top-left row and column of the copied block; Paste uses them as the origin for each
        /// cell's offset.
        /// </summary>
        private int minRowIndex;
        private int minColumnIndex;

        /// <summary>
        /// Raised by FillData with a null sender and null args once files have been loaded.
        /// </summary>
        public event EventHandler FileSourceChanged;

        public DataReaderControl()
        {
            InitializeComponent();
            // Removes the parameter selection and configure-filter XML files left from an earlier
            // use of the control.
            DeleteXmlDataConfigurationSelectionFiles();

            // Localizes the designer controls; the menu items below get their text set explicitly
            // as well.
            Localization.SetControlsText(this);

            controler = new DataReaderFormControler();
            menuItemFile.Text = Localization.GetString("menuItemFile");
            menuItemOpen.Text = Localization.GetString("menuItemOpen");
            menuItemSave.Text = Localization.GetString("menuItemSave");
            menuItemSaveOpendFile.Text = Localization.GetString("menuItemSaveOpendFile");
            menuItemAdd.Text = Localization.GetString("menuItemAdd");
            menuItemSaveView.Text = Localization.GetString("menuItemSaveView");

            menuItemOpenTemplateDirectory.Text = Localization.GetString("menuItemOpenTemplateDirectory");

            // The copy item is created here rather than in InitializeComponent because it lives in
            // the browser's grid context menu.
            miCopy = new ToolStripMenuItem();
            this.miCopy.Name = "menuItemCopy";
            this.miCopy.Size = new System.Drawing.Size(203, 22);
            this.miCopy.Text = Localization.GetString("menuItemCopy");
            this.miCopy.Click += new System.EventHandler(this.menuItemCopy_Click);
            this.miCopy.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            this.bidBrowser.GridContextMenu.Items.Add(this.miCopy);

            this.miPaste = new ToolStripMenuItem();
            this.miPaste.Name = "menuItemPaste";
            this.miPaste.Size = new System.Drawing.Size(203, 22);
            this.miPaste.Text = Localization.GetString("menuItemPaste");
            this.miPaste.Click += new System.EventHandler(this.menuItemPaste_Click);
            this.miPaste.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V)));
            this.bidBrowser.GridContextMenu.Items.Add(this.miPaste);

            // Each rebind of the grid reapplies tooltips and column visibility and refreshes the
            // row count label.
            bidBrowser.DataGridView.DataSourceChanged += this.DataGridView_DataSourceChanged;
            bidBrowser.GenericButton.Text = Localization.GetString("buttonSelectParameters");
            bidBrowser.GenericButton.Click += this.GenericButton_Click;

            // The pair keeps the user's current row set across configuration: the guids are
            // captured before and used as a filter after.
            bidBrowser.BeforeConfigure += bidBrowser_BeforeConfigure;
            bidBrowser.AfterConfigure += bidBrowser_AfterConfigure;
        }

        /// <summary>
        /// Text mode either redirects to the template browser or loads the chosen files through
        /// FillData. Excel mode reads one workbook and binds it directly, replacing the controller.
        /// </summary>
        private void menuItemOpen_Click(object sender, EventArgs e)
        {
            if (ExcelMode == false)
            {
                if (OnOpenOpenTemplateLibrary)
                {
                    menuItemOpenTemplateDirectory_Click(sender, e);
                    return;
                }

                string[] fileNames = BrowseUtilities.BrowseForFilePaths(
                    string.Empty, Filter, false);
                if (fileNames != null && fileNames.Count() > 0)
                {
                    // Cleared before FillData, which adds each path it successfully merges.
                    _openFiles.Clear();
                    try
                    {
                        // Failures while deleting the saved XML files are ignored so that the open
                        // can go on.
                        DeleteXmlDataConfigurationSelectionFiles();
                    }
                    catch
                    {
                    }
                    dataTable = new DataTable();
                    FillData(fileNames.ToList());

                    //Check if we open initial file or other.. Just to properly set file source..
                    if (openInitialFile
                        && !string.IsNullOrEmpty(InitialFilePath)
                        && File.Exists(InitialFilePath))
                    {
                        // Only while the initial file has not yet been loaded and the configured
                        // initial path exists is it repointed to the first chosen file.
                        InitialFilePath = fileNames.ElementAt(0);
                    }
                }
            }
            else if (ExcelMode == true)
            {
                //Read data from excel
                string excelDialogPath = BrowseUtilities.BrowseForFilePath(string.Empty, Filter, true, false, string.Empty);
                if (!string.IsNullOrWhiteSpace(excelDialogPath) && File.Exists(excelDialogPath))
                {
                    List<string> _controlerFields_ = new List<string>();
                    Dictionary<string, DataReaderParameterInfo> _dataReaderParameterInfo_ = null;
                    
                    // The Excel reader fills the controller fields and parameter info through the
                    // ref arguments; a null table leaves the control unchanged.
                    DataTable _dataTable = ExcelReadFunctions.OpenExcelFileAndExtractRequiredDataForDataReader(excelDialogPath, ref _controlerFields_,ref _dataReaderParameterInfo_);
                    if (_dataTable != null)
                    {
                        _openFiles.Clear();
                        _openFiles.Add(excelDialogPath);
                        try
                        {
                            DeleteXmlDataConfigurationSelectionFiles();
                        }
                        catch
                        {
                        }
                        dataTable = _dataTable;
                        // InitParameters runs before bidBrowser.Init so that selectedParameters is
                        // filled from the newly written defaults before the grid is rebound.
                        InitParameters(dataTable);
                        _dataReaderParameterInfo = _dataReaderParameterInfo_;
                        _controlerFields = _controlerFields_;
                        // Built without a PN number, so the yellow-fields setting is not applied
                        // to Excel data.
                        controler = new DataReaderFormControler(_controlerFields_);
                        bidBrowser.Init(UiApp, _dataTable, controler);
                    }
                }
            }
        }

        /// <summary>
        /// Falls back from LibraryDirectory to InitialDirectoryPath, then to My Documents; if none
        /// of these exists it returns without showing a dialog.
        /// </summary>
        private void menuItemOpenTemplateDirectory_Click(object sender, EventArgs e)
        {
            string initialDirectory = LibraryDirectory;
            try
            {
                if (!Directory.Exists(initialDirectory))
                {
                    initialDirectory = !string.IsNullOrEmpty(InitialDirectoryPath) && Directory.Exists(InitialDirectoryPath) ? InitialDirectoryPath : Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
                    if (!Directory.Exists(initialDirectory))
                    {
                        return;
                    }
                }
            }
            catch
            {
            }

            // Unlike Open, this path does not check openInitialFile or repoint InitialFilePath.
            string[] fileNames = BrowseUtilities.BrowseForFilePaths(initialDirectory, Filter, false);
            if (fileNames != null && fileNames.Count() > 0)
            {
                _openFiles.Clear();
                dataTable = new DataTable();

                //delete xml files if exist
                DeleteXmlDataConfigurationSelectionFiles();

                FillData(fileNames.ToList());
            }
        }

        /// <summary>
        /// Appends rows from more files into the current dataTable; the controller, parameter
        /// selection and tooltips set up by FillData are kept, except that tooltips come from the
        /// last file read.
        /// </summary>
        private void menuItemAdd_Click(object sender, EventArgs e)
        {

            // Starts true, so with no file actually read (for example every file is already open)
            // the grid is still rebound.
            bool goodformat = true;

            string[] fileNames = BrowseUtilities.BrowseForFilePaths(string.Empty, Filter, false);
            if (fileNames != null && fileNames.Count() > 0)
            {
                //Due to control usage in both IPN and Parallel Standards. We need this check..
                if (!string.IsNullOrEmpty(MustContainWord))
                {
                    for (int i = 0; i < fileNames.Length; i++)
                    {
                        // For "C:\lib\x.pn_12.pg_abc.word.txt" the split gives 5 parts: Length-2
                        // is "word" (the MustContainWord check), Length-3 "pg_abc", Length-4
                        // "pn_12". Indexing from the end keeps this working when folders contain
                        // dots.
                        string[] splitFileName = fileNames[i].Split('.');
                        // A name with fewer than three segments cannot carry the word, so it is
                        // rejected with the same message.
                        if (splitFileName.Length > 2)
                        {
                            // Returns on the first bad name, before any file in the selection is
                            // read.
                            if (!splitFileName[splitFileName.Length - 2].ToLower().Contains(MustContainWord.ToLower()))
                            {
                                MessageBox.Show(string.Format(Localization.GetString("messageMustContainWord"), MustContainWord), Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                                return;
                            }

                            //check if pn and parameter_group are correct..
                            if (splitFileName.Length > 4)
                            {
                                if (splitFileName[splitFileName.Length - 3].ToLower().StartsWith("pg_"))
                                {
                                    object parameterGroup = UnitTypeEnumerator.GetParameterGroup(splitFileName[splitFileName.Length - 3].ToLower());
                                    if(parameterGroup!=null)
                                    {
                                        PG_ParameterGroup = parameterGroup;
                                    }
                                }

                                //parse PN number
                                if (splitFileName[splitFileName.Length - 4].ToLower().StartsWith("pn_"))
                                {
                                    string[] pnparam = splitFileName[splitFileName.Length - 4].Split('_');
                                    // Only the single-underscore form such as "pn_12" is parsed;
                                    // "pn_1_2" splits into three parts and is skipped.
                                    if (pnparam.Length == 2)
                                    {
                                        try
                                        {
                                            // Convert.ToInt16 throws for non-numeric text or
                                            // values above 32767; the warning is shown and the
                                            // earlier PN values stay.
                                            PN_NumberInt = Convert.ToInt16(pnparam[1]);
                                            PN_NumberString = splitFileName[splitFileName.Length - 4];
                                        }
                                        catch (Exception)
                                        {
                                            MessageBox.Show(string.Format(Localization.GetString("messageFailedToConvertStringToInt"), pnparam[1]), Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        }
                                    }
                                }
                            }                            
                        }
                        else
                        {
                            MessageBox.Show(string.Format(Localization.GetString("messageMustContainWord"), MustContainWord), Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return;
                        }
                    }
                }

                for (int i = 0; i < fileNames.Length; i++)
                {
                    // A path already merged is reported and skipped, so its rows are not added
                    // twice.
                    if (!_openFiles.Contains(fileNames[i]))
                    {
                        // fd is replaced by each file read, so later saves use the last file's
                        // reader.
                        fd = ReadDataFile(fileNames[i]);
                        goodformat = fd.GoodFormat;

                        if (fd.GoodFormat)
                        {
                            DataTable _dt = fd.ToDataTable(UiApp.ActiveUIDocument.Document);
                            this.columnsToolTipsDictionary = fd.ColumnsToolTipsDictionary;

                            // Equal column counts plus every new column present in dataTable mean
                            // the two column-name sets match, so the copy loop below can index
                            // every dataTable column in the new row.
                            bool sametype = _dt.Columns.Count == dataTable.Columns.Count;
                            foreach (DataColumn dc in _dt.Columns)
                            {
                                if (!dataTable.Columns.Contains(dc.ColumnName))
                                {
                                    sametype = false;
                                }
                            }
                            if (sametype)
                            {
                                _openFiles.Add(fileNames[i]);
                                foreach (DataRow dr in _dt.Rows)
                                {
                                    DataRow drow = dataTable.NewRow();
                                    foreach (DataColumn dc in dataTable.Columns)
                                    {
                                        // Copied by name, so differing column order between files
                                        // does not matter.
                                        drow[dc.ColumnName] = dr[dc.ColumnName];
                                    }

                                    dataTable.Rows.Add(drow);
                                }
                                // Refreshed after each merged file, so it holds the table
                                // including every file merged so far.
                                InitialDataTable = dataTable.Copy();
                            }
                            else
                            {
                                MessageBox.Show(string.Format(Localization.GetString("messageNotSameType"), fileNames[i]), Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                        }
                    }
                    else
                    {
                        MessageBox.Show(string.Format(Localization.GetString("messageAlreadyOpen"), fileNames[i]), Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                // goodformat holds the result of the last file actually read; the grid is rebound
                // with the merged table only when that file parsed.
                if (goodformat)
                {
                    bidBrowser.Init(UiApp, dataTable, controler);
                }
            }
        }
        /// <summary>
        /// Writes the whole dataTable, including rows the grid filters out, to a new TXT path
        /// through the last reader.
        /// </summary>
        private void menuItemSave_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.Filter = "TXT files (*.txt)|*.txt";
            saveFileDialog1.FilterIndex = 1;
            // Starts in My Documents when that folder resolves; otherwise the dialog restores its
            // previous directory.
            if (!String.IsNullOrEmpty(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments)))
                saveFileDialog1.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            else saveFileDialog1.RestoreDirectory = true;

            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    fd.SaveToFile(dataTable, saveFileDialog1.FileName);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Exports only what the grid currently binds: the rows of its DataSource table, laid out
        /// with dataTable's column schema.
        /// </summary>
        private void menuItemSaveView_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.Filter = "TXT files (*.txt)|*.txt";
            saveFileDialog1.FilterIndex = 1;
            if (!String.IsNullOrEmpty(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments)))
                saveFileDialog1.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            else saveFileDialog1.RestoreDirectory = true;

            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                // The grid's DataSource is cast straight to DataTable, which is what
                // bidBrowser.Init is given in every open path.
                DataTable myDataTable = (DataTable)bidBrowser.DataGridView.DataSource;
                DataTable exportTable = new DataTable();
                // The export keeps dataTable's column names and types, including the guid column.
                foreach (DataColumn dc in dataTable.Columns)
                {
                    exportTable.Columns.Add(dc.ColumnName, dc.DataType);
                }


                foreach (DataRow dr in myDataTable.Rows)
                {
                    DataRow drow = exportTable.NewRow();
                    // Values are copied for each column of the bound table by name, so each of
                    // those columns must exist in dataTable.
                    foreach (DataColumn dc in myDataTable.Columns)
                    {
                        drow[dc.ColumnName] = dr[dc.ColumnName];
                    }
                    exportTable.Rows.Add(drow);
                }

                try
                {
                    fd.SaveToFile(exportTable, saveFileDialog1.FileName);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Overwrites the first opened file with dataTable, but first refuses if two or more rows
        /// match on every non-guid column, listing each duplicated row once.
        /// </summary>
        private void menuItemSaveOpendFile_Click(object sender, EventArgs e)
        {
            try
            {
                HashSet<string> set1 = new HashSet<string>();
                HashSet<string> set2 = new HashSet<string>();
                foreach (DataRow row in dataTable.Rows)
                {
                    // Row key is each non-guid value followed by a space; values "A" and 1 give "A
                    // 1 ".
                    string line = string.Empty;
                    foreach (DataColumn c in dataTable.Columns)
                    {

                        if (!c.ColumnName.ToLower().Equals("guid"))
                        {
                            line += row[c].ToString() + " ";
                        }
                    }
                    // set1 holds first occurrences; a key seen again goes into set2, so set2 lists
                    // each duplicated row once however often it repeats.
                    if (!set1.Contains(line))
                    {
                        try
                        {
                            set1.Add(line);
                        }
                        catch
                        {
                        }

                    }
                    else if (!set2.Contains(line))
                    {
                        try
                        {
                            set2.Add(line);
                        }
                        catch
                        {

                        }
                    }
                }
                // Any duplicate cancels the save after the message; nothing is written.
                if (set2 != null && set2.Count > 0)
                {
                    string popup = String.Empty;
                    foreach (string s in set2)
                    {
                        popup += "- " + s + "\n";
                    }
                    MessageBox.Show(string.Format(Localization.GetString("messageDublicatedRow"), popup), Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                // Only the first opened path is written; menuItemFile_DropDownOpening disables
                // this item once more than one file is open.
                fd.SaveToFile(dataTable, _openFiles[0]);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Opens one file by path for callers outside the menu; a path that does not exist is
        /// ignored without a message.
        /// </summary>
        public void OpenFileFromString(string filePath)
        {
            if (File.Exists(filePath))
            {
                if (_openFiles != null)
                {
                    _openFiles.Clear();
                }

                try
                {
                    DeleteXmlDataConfigurationSelectionFiles();
                }
                catch
                {
                }

                dataTable = new DataTable();
                
                List<string> fileNames = new List<string>();
                fileNames.Add(filePath);
                FillData(fileNames);
            }
        }
        /// <summary>Reads a data file, keeping only this project's rows when UseProjectInfoFilter is set.</summary>
        private DataReaderData ReadDataFile(string fileName)
        {
            // The document-taking constructor is used only when UseProjectInfoFilter is set.
            return UseProjectInfoFilter ? new DataReaderData(UiApp.ActiveUIDocument.Document, fileName) : new DataReaderData(fileName);
        }
        /// <summary>
        /// Loads the list with the first file as the base: its reader supplies the table, parameter
        /// info, tooltips and controller fields, and later files are merged only if their column
        /// sets match. A bad first file leaves the control unchanged and later files are not read.
        /// </summary>
        private void FillData(List<string> FileNames)
        {
            //Due to control usage in both IPN and Parallel Standards. We need this check..
            if (!string.IsNullOrEmpty(MustContainWord))
            {
                // Reset so that a name without a pn_ segment builds the controller without a PN
                // number.
                PN_NumberInt = 0;
                PN_NumberString = null;
                for (int i = 0; i < FileNames.Count; i++)
                {
                    string[] splitFileName = FileNames[i].Split('.');
                    // Same name checks as Add File; any failing name stops the whole load before
                    // anything is read.
                    if (splitFileName.Length > 2)
                    {
                        if (!splitFileName[splitFileName.Length - 2].ToLower().Contains(MustContainWord.ToLower()))
                        {
                            MessageBox.Show(string.Format(Localization.GetString("messageMustContainWord"), MustContainWord), Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return;
                        }

                        //check if pn and parameter_group are correct..
                        if (splitFileName.Length > 4)
                        {
                            if (splitFileName[splitFileName.Length - 3].ToLower().StartsWith("pg_"))
                            {
                                object parameterGroup = UnitTypeEnumerator.GetParameterGroup(splitFileName[splitFileName.Length - 3].ToLower());
                                if (parameterGroup != null)
                                {
                                    PG_ParameterGroup = parameterGroup;
                                }
                            }

                            //parse PN number
                            if (splitFileName[splitFileName.Length - 4].ToLower().StartsWith("pn_"))
                            {
                                string[] pnparam = splitFileName[splitFileName.Length - 4].Split('_');
                                if (pnparam.Length == 2)
                                {
                                    try
                                    {
                                        PN_NumberInt = Convert.ToInt16(pnparam[1]);
                                        PN_NumberString = splitFileName[splitFileName.Length - 4];
                                    }
                                    catch (Exception)
                                    {
                                        MessageBox.Show(string.Format(Localization.GetString("messageFailedToConvertStringToInt"), pnparam[1]), Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        MessageBox.Show(string.Format(Localization.GetString("messageMustContainWord"), MustContainWord), Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }

                }
            }

            // Only the first file decides the column set; every later file is compared against it.
            fd = ReadDataFile(FileNames[0]);
            if (fd.GoodFormat)
            {
                DataReaderParameterInfo = fd.DataReaderParameterInfo;
                dataTable = fd.ToDataTable(UiApp.ActiveUIDocument.Document);
                this.columnsToolTipsDictionary = fd.ColumnsToolTipsDictionary;
                _controlerFields = fd.ControlerFields;
                // Zero means no PN number was parsed, or the segment was "pn_0"; either way the
                // controller is built without one.
                if(PN_NumberInt==0)
                {
                    controler = new DataReaderFormControler(_controlerFields);
                }
                else
                {
                    controler = new DataReaderFormControler(_controlerFields,PN_NumberInt);
                    // The yellow-fields setting is applied only to the PN-aware controller.
                    controler.InsertToConfigureOnlyYellowFields = InsertOnlyYellowFieldsToConfigure;
                }
                // Taken before later files are merged, so here it holds only the first file's
                // rows.
                InitialDataTable = dataTable.Copy();
                _openFiles.Add(FileNames[0]);

                for (int i = 1; i < FileNames.Count; i++)
                {
                    fd = ReadDataFile(FileNames[i]);
                    // A badly formatted extra file is skipped without a message.
                    if (!fd.GoodFormat) continue;
                    DataTable _dt = fd.ToDataTable(UiApp.ActiveUIDocument.Document);
                    bool sametype = _dt.Columns.Count == dataTable.Columns.Count;
                    foreach (DataColumn dc in _dt.Columns)
                    {
                        if (!dataTable.Columns.Contains(dc.ColumnName))
                        {
                            sametype = false;
                        }
                    }
                    if (sametype)
                    {
                        _openFiles.Add(FileNames[i]);
                        foreach (DataRow dr in _dt.Rows)
                        {
                            DataRow drow = dataTable.NewRow();
                            foreach (DataColumn dc in dataTable.Columns)
                            {
                                drow[dc.ColumnName] = dr[dc.ColumnName];
                            }

                            dataTable.Rows.Add(drow);
                        }
                    }
                    else
                    {
                        MessageBox.Show(string.Format(Localization.GetString("messageNotSameType"), FileNames[i]), Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                // Raised before the grid is rebound with the new table.
                if (FileSourceChanged != null)
                {
                    this.FileSourceChanged(null, null);
                }

                // InitParameters must run before bidBrowser.Init so that selectedParameters
                // matches the new columns when the grid is rebound.
                InitParameters(this.dataTable);
                bidBrowser.Init(UiApp, dataTable, controler);
                // These items start disabled in the designer and become usable only after a text
                // load succeeds.
                menuItemSave.Enabled = true;
                menuItemSaveView.Enabled = true;
                menuItemAdd.Enabled = true;
            }
        }


        #region Private
        /// <summary>
        /// Removes both saved XML files from application data; most callers wrap this in try/catch
        /// and ignore failures.
        /// </summary>
        private void DeleteXmlDataConfigurationSelectionFiles()
        {
            //delete selection for parameters xml
            AppDomainUtils.ApplicationData.DeleteFile(_XmlSelectedParametersFile);
            //delete filters for configuration xml
            AppDomainUtils.ApplicationData.DeleteFile(GlobalParametersDataReader.XML_ReadDataConfigureFilter_DataFile);
        }

        private void GenericButton_Click(object sender, EventArgs e)
        {
            // The picker is seeded with the saved selection, or with defaults written on the spot
            // when the file is missing.
            SelectElementsForm selectElementsForm = new SelectElementsForm(this.allParameters, this.commonParameters, LoadSelectedParameters());
            selectElementsForm.ShowDialog();
            if (selectElementsForm.DialogResult == System.Windows.Forms.DialogResult.OK)
            {
                // The choice is saved to XML before the visibility pass, so reopening the picker
                // shows it again.
                SaveSelectedParameters(selectElementsForm.SelectedParameters);
                this.selectedParameters = new List<string>(selectElementsForm.SelectedParameters.Select(x => x.Name));
                // Reruns the visibility pass directly, since changing the selection does not
                // rebind the grid.
                DataGridView_DataSourceChanged(bidBrowser.DataGridView, e);
            }
            // ShowDialog does not dispose the form, so it is disposed here after its result has
            // been read.
            selectElementsForm.Dispose();
        }

        /// <summary>
        /// With no captured guids no filter is applied, so an empty grid before configuration shows
        /// every row afterwards.
        /// </summary>
        private void bidBrowser_AfterConfigure(object sender, EventArgs e)
        {
            if (_currentDataGridRows != null && _currentDataGridRows.Count > 0)
            {
                bidBrowser.FilterRows(delegate(object row)
                {
                    DataRow _dr = (DataRow)row;
                    // The guid cell is cast to string, as BeforeConfigure stored it.
                    return _currentDataGridRows.Contains((string)_dr[DataReaderGlobalParameters.columnName_Guid]);
                });
            }
        }
        private void bidBrowser_BeforeConfigure(object sender, EventArgs e)
        {
            if (_currentDataGridRows == null) _currentDataGridRows = new HashSet<string>();
            // Cleared every time so the set reflects only the rows visible just before this
            // configuration.
            if (_currentDataGridRows != null) _currentDataGridRows.Clear();

            foreach (DataGridViewRow row in bidBrowser.dataGridView.Rows)
            {
                // Without a guid column nothing is captured, and AfterConfigure then leaves the
                // rows unfiltered.
                if (bidBrowser.dataGridView.Columns.Contains(DataReaderGlobalParameters.columnName_Guid))
                {
                    _currentDataGridRows.Add((string)row.Cells[DataReaderGlobalParameters.columnName_Guid].Value);
                }
            }
        }
        /// <summary>
        /// Runs on every rebind and after the column picker: applies tooltips, hides the guid
        /// column, shows only selected or grouping columns, and updates the row count label.
        /// </summary>
        private void DataGridView_DataSourceChanged(object sender, EventArgs e)
        {
            DataGridView dataGridView = (DataGridView)sender;
            foreach (DataGridViewColumn column in dataGridView.Columns)
            {
                if (columnsToolTipsDictionary != null && columnsToolTipsDictionary.Count > 0 && columnsToolTipsDictionary.ContainsKey(column.Name))
                {
                    column.ToolTipText = columnsToolTipsDictionary[column.Name];
                }

                // The guid column is matched ignoring case and always hidden, whatever the
                // selection says.
                if (column.Name.ToLower().Equals(DataReaderGlobalParameters.columnName_Guid.ToLower()))
                {
                    column.Visible = false;
                }
                else
                {
                    // Grouping fields stay visible even when unselected so that the grouping
                    // remains readable.
                    column.Visible = (this.selectedParameters.Contains(column.Name) || bidBrowser.GroupFields.Contains(column.Name));
                }
            }
            this.labelNumberOfElements.Text = Localization.GetString("labelNumberOfElements") + dataGridView.Rows.Count.ToString();
        }

        /// <summary>
        /// Columns whose name contains header_ID and that are not grouping fields are shaded pink
        /// and made read-only, so Paste skips them.
        /// </summary>
        private void SetColors()
        {
            foreach (DataGridViewColumn column in bidBrowser.DataGridView.Columns)
            {
                if (column.Name.Contains(DataReaderGlobalParameters.header_ID) && !bidBrowser.GroupFields.Contains(column.Name))
                {
                    bidBrowser.DataGridView.Columns[column.Name].DefaultCellStyle.BackColor = Color.LightPink;
                    bidBrowser.DataGridView.Columns[column.Name].ReadOnly = true;
                }
            }
        }
        /// <summary>
        /// Rebuilds allParameters and the default list from the table's columns, writes the
        /// defaults to XML and reads them back, so after a new open every listed column is
        /// selected.
        /// </summary>
        private void InitParameters(DataTable dataTable)
        {
            allParameters = new Dictionary<string, ParameterInfo>();
            _defaultParameters = new List<ParameterInfo>();
            foreach (DataColumn dc in dataTable.Columns)
            {
                if (!dc.ColumnName.ToLower().Equals(DataReaderGlobalParameters.columnName_Guid))
                {
                    // Each default entry uses the same flag and "BID Grouping" group as its
                    // allParameters entry.
                    _defaultParameters.Add(new ParameterInfo(dc.ColumnName, false, "BID Grouping", string.Empty));
                    allParameters.Add(dc.ColumnName, new ParameterInfo(dc.ColumnName, false, "BID Grouping", string.Empty));
                }
            }
            // Saving before loading means the file always exists when LoadSelectedParameters reads
            // it, unless the save failed.
            SaveSelectedParameters(this._defaultParameters);
            List<ParameterInfo> list = LoadSelectedParameters();
            // A null result (unreadable file) keeps the previous selectedParameters.
            if (list != null)
            {
                this.selectedParameters = new List<string>(list.Select(x => x.Name));
            }
            this.commonParameters = new Dictionary<string, ParameterInfo>();
            this.bidBrowser.GenericButton.Visible = true;
        }

        /// <summary>
        /// Returns the saved list if the file exists; otherwise writes the defaults, sets
        /// selectedParameters and returns them. Returns null when there are no defaults or on any
        /// read error.
        /// </summary>
        private List<ParameterInfo> LoadSelectedParameters()
        {
            try
            {
                if (File.Exists(AppDomainUtils.ApplicationData.GetFilePath(_XmlSelectedParametersFile)))
                {
                    return (List<ParameterInfo>)AppDomainUtils.ApplicationData.DeserializeXml(typeof(List<ParameterInfo>), _XmlSelectedParametersFile);
                }
                else if (this._defaultParameters != null && this._defaultParameters.Count > 0)
                {
                    SaveSelectedParameters(this._defaultParameters);
                    List<ParameterInfo> parameterInfoList = (List<ParameterInfo>)AppDomainUtils.ApplicationData.DeserializeXml(typeof(List<ParameterInfo>), _XmlSelectedParametersFile);
                    this.selectedParameters = new List<string>(parameterInfoList.Select(x => x.Name));
                    return parameterInfoList;
                }
                else return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// A failed save only shows the error; callers go on with their in-memory lists.
        /// </summary>
        void SaveSelectedParameters(List<ParameterInfo> selectedParameters)
        {
            try
            {
                AppDomainUtils.ApplicationData.SerializeXml(selectedParameters, _XmlSelectedParametersFile);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion

        /// <summary>
        /// On first load: removes buttons if DisableButtons is set, hides text-only menu items in
        /// Excel mode, then loads InitialFilePath if nothing is open yet.
        /// </summary>
        private void bidBrowser_Load(object sender, EventArgs e)
        {
            DisableBidBrowserButtons();
            if (ExcelMode == true)
            {
                DisableMenuItemsForDataReader();
            }

            if (_openFiles == null || (_openFiles != null && _openFiles.Count == 0))
            {
                InitializeDataTableForInitialFile();
            }
        }

        /// <summary>
        /// Hides and disables each file menu item except Open, so Excel mode offers only Open.
        /// </summary>
        private void DisableMenuItemsForDataReader()
        {
            if (menuItemOpenTemplateDirectory != null)
            {
                menuItemOpenTemplateDirectory.Enabled = false;
                menuItemOpenTemplateDirectory.Visible = false;
            }
            if (menuItemSave != null)
            {
                menuItemSave.Enabled = false;
                menuItemSave.Visible = false;
            }
            if (menuItemSaveView != null)
            {
                menuItemSaveView.Enabled = false;
                menuItemSaveView.Visible = false;
            }
            if (menuItemAdd != null)
            {
                menuItemAdd.Enabled = false;
                menuItemAdd.Visible = false;
            }
            if (menuItemSaveOpendFile != null)
            {
                menuItemSaveOpendFile.Enabled = false;
                menuItemSaveOpendFile.Visible = false;
            }
        }

        /// <summary>
        /// The four browser buttons are disposed only when DisableButtons is set; each disposal
        /// error is ignored so the others are still tried.
        /// </summary>
        private void DisableBidBrowserButtons()
        {
            if (DisableButtons)
            {
                if (bidBrowser.buttonConfigureGrouping != null)
                {
                    try
                    {
                        bidBrowser.buttonConfigureGrouping.Dispose();
                    }
                    catch
                    {
                    }
                }
                if (bidBrowser.buttonDrawTable != null)
                {
                    try
                    {
                        bidBrowser.buttonDrawTable.Dispose();
                    }
                    catch
                    {
                    }
                }
                if (bidBrowser.buttonExportToExcel != null)
                {
                    try
                    {
                        bidBrowser.buttonExportToExcel.Dispose();
                    }
                    catch
                    {
                    }
                }
                if (bidBrowser.GenericButton != null)
                {
                    try
                    {
                        bidBrowser.GenericButton.Dispose();
                    }
                    catch
                    {
                    }
                }
            }
        }
        /// <summary>
        /// Loads InitialFilePath once. Text mode goes through FillData; Excel mode does not read
        /// the file here but binds whatever dataTable and _controlerFields the host has already
        /// set.
        /// </summary>
        public void InitializeDataTableForInitialFile()
        {
            if (openInitialFile
                    && !string.IsNullOrEmpty(InitialFilePath)
                    && File.Exists(InitialFilePath))
            {
                if (ExcelMode == false)
                {
                    List<string> fileNames = new List<string>();
                    fileNames.Add(InitialFilePath);
                    FillData(fileNames);
                }
                else if (ExcelMode == true)
                {
                    //Read data from excel
                    _openFiles.Add(InitialFilePath);
                    InitParameters(dataTable);
                    controler = new DataReaderFormControler(_controlerFields);
                    bidBrowser.Init(UiApp, dataTable, controler);
                }
            }
            // Set false even when nothing was loaded, so any later call does nothing.
            openInitialFile = false;
        }

        /// <summary>
        /// Allows saving back to the opened file only while at most one file is open in text mode;
        /// in Excel mode the item keeps its previous state.
        /// </summary>
        private void menuItemFile_DropDownOpening(object sender, EventArgs e)
        {
            try
            {
                if (_openFiles == null || (_openFiles != null && _openFiles.Count > 1))
                {
                    menuItemSaveOpendFile.Enabled = false;
                }
                else if (!ExcelMode)
                {
                    menuItemSaveOpendFile.Enabled = true;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Records the selected cells and their top-left corner; nothing is placed on the system
        /// clipboard.
        /// </summary>
        private void menuItemCopy_Click(object sender, EventArgs e)
        {
            #region Copy

            cells = new List<DataGridViewCell>();
            minRowIndex = int.MaxValue;
            minColumnIndex = int.MaxValue;

            foreach (DataGridViewCell cell in bidBrowser.DataGridView.SelectedCells)
            {
                if (cell.ColumnIndex < minColumnIndex)
                    minColumnIndex = cell.ColumnIndex;

                if (cell.RowIndex < minRowIndex)
                    minRowIndex = cell.RowIndex;

                cells.Add(cell);
            }

            #endregion
        }

        private void menuItemPaste_Click(object sender, EventArgs e)
        {
            #region Paste

            // Pasting needs exactly one selected target cell and a prior Copy in this control.
            if (bidBrowser.DataGridView.SelectedCells.Count == 1 && cells != null)
            {
                DataGridViewCell cell1 = bidBrowser.DataGridView.SelectedCells[0];
                // Values are read into a dictionary before any write, so a paste region that
                // overlaps the source still gets the original values.
                Dictionary<DataGridViewCell, object> values = cells.ToDictionary(c => c, c => c.Value);
                foreach (DataGridViewCell cell2 in cells)
                {
                    // Copying cells at (row 2, col 1) and (row 3, col 2) gives min (2, 1); pasting
                    // at (5, 4) writes them to (5, 4) and (6, 5).
                    int targetColumnIndex = cell1.ColumnIndex + cell2.ColumnIndex - minColumnIndex;
                    int targetRowIndex = cell1.RowIndex + cell2.RowIndex - minRowIndex;
                    // Targets outside the grid are skipped, so a block pasted near an edge is
                    // clipped.
                    if (targetColumnIndex >= 0 && targetColumnIndex < bidBrowser.DataGridView.ColumnCount
                        && targetRowIndex < bidBrowser.DataGridView.RowCount
                        && targetRowIndex >= 0)
                    {
                        DataGridViewCell target = bidBrowser.DataGridView.Rows[targetRowIndex].Cells[targetColumnIndex];
                        // Read-only cells, such as the pink ID columns, keep their values.
                        if (!target.ReadOnly)
                            target.Value = values[cell2];
                    }
                }
            }

            #endregion
        }

        /// <summary>
        /// Disposes designer components; the run-time copy and paste items are owned by the grid
        /// context menu.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Designer layout: a one-column table with the menu strip on top, the count label row in
        /// the middle and bidBrowser filling the rest.
        /// </summary>
        private void InitializeComponent()
        {
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.labelNumberOfElements = new System.Windows.Forms.Label();
            this.menuItemFile = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemOpenTemplateDirectory = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemSaveOpendFile = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemSave = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemSaveView = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.bidBrowser = new BidBrowser();
            this.tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tableLayoutPanelMain.SuspendLayout();
            this.menuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(3, 27);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.labelNumberOfElements);
            this.splitContainer1.Size = new System.Drawing.Size(774, 26);
            this.splitContainer1.SplitterDistance = 176;
            this.splitContainer1.TabIndex = 7;
            // 
            // labelNumberOfElements
            // 
            this.labelNumberOfElements.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelNumberOfElements.AutoSize = true;
            this.labelNumberOfElements.Location = new System.Drawing.Point(3, 5);
            this.labelNumberOfElements.Margin = new System.Windows.Forms.Padding(3);
            this.labelNumberOfElements.Name = "labelNumberOfElements";
            this.labelNumberOfElements.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.labelNumberOfElements.Size = new System.Drawing.Size(101, 16);
            this.labelNumberOfElements.TabIndex = 2;
            this.labelNumberOfElements.Text = "Number of elements";
            // 
            // menuItemFile
            // 
            this.menuItemFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemOpenTemplateDirectory,
            this.menuItemOpen,
            this.menuItemSaveOpendFile,
            this.menuItemSave,
            this.menuItemSaveView,
            this.menuItemAdd});
            this.menuItemFile.Name = "menuItemFile";
            this.menuItemFile.Size = new System.Drawing.Size(35, 20);
            this.menuItemFile.Text = "File";
            this.menuItemFile.DropDownOpening += new System.EventHandler(this.menuItemFile_DropDownOpening);
            // 
            // menuItemOpenTemplateDirectory
            // 
            this.menuItemOpenTemplateDirectory.Name = "menuItemOpenTemplateDirectory";
            this.menuItemOpenTemplateDirectory.Size = new System.Drawing.Size(203, 22);
            this.menuItemOpenTemplateDirectory.Text = "Open template directory...";
            this.menuItemOpenTemplateDirectory.Click += new System.EventHandler(this.menuItemOpenTemplateDirectory_Click);
            // 
            // menuItemOpen
            // 
            this.menuItemOpen.Name = "menuItemOpen";
            this.menuItemOpen.Size = new System.Drawing.Size(203, 22);
            this.menuItemOpen.Text = "Open...";
            this.menuItemOpen.Click += new System.EventHandler(this.menuItemOpen_Click);
            // 
            // menuItemSaveOpendFile
            // 
            this.menuItemSaveOpendFile.Name = "menuItemSaveOpendFile";
            this.menuItemSaveOpendFile.Size = new System.Drawing.Size(203, 22);
            this.menuItemSaveOpendFile.Text = "Save";
            this.menuItemSaveOpendFile.Click += new System.EventHandler(this.menuItemSaveOpendFile_Click);
            // 
            // menuItemSave
            // 
            this.menuItemSave.Enabled = false;
            this.menuItemSave.Name = "menuItemSave";
            this.menuItemSave.Size = new System.Drawing.Size(203, 22);
            this.menuItemSave.Text = "Save As...";
            this.menuItemSave.Click += new System.EventHandler(this.menuItemSave_Click);
            // 
            // menuItemSaveView
            // 
            this.menuItemSaveView.Enabled = false;
            this.menuItemSaveView.Name = "menuItemSaveView";
            this.menuItemSaveView.Size = new System.Drawing.Size(203, 22);
            this.menuItemSaveView.Text = "Save Current View As...";
            this.menuItemSaveView.Click += new System.EventHandler(this.menuItemSaveView_Click);
            // 
            // menuItemAdd
            // 
            this.menuItemAdd.Enabled = false;
            this.menuItemAdd.Name = "menuItemAdd";
            this.menuItemAdd.Size = new System.Drawing.Size(203, 22);
            this.menuItemAdd.Text = "Add File...";
            this.menuItemAdd.Click += new System.EventHandler(this.menuItemAdd_Click);
            // 
            // bidBrowser
            // 
            this.bidBrowser.AutoSize = true;
            this.bidBrowser.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.bidBrowser.DataTable = null;
            this.bidBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bidBrowser.Location = new System.Drawing.Point(3, 59);
            this.bidBrowser.MinimumSize = new System.Drawing.Size(300, 300);
            this.bidBrowser.Name = "bidBrowser";
            this.bidBrowser.Size = new System.Drawing.Size(774, 358);
            this.bidBrowser.TabIndex = 0;
            this.bidBrowser.Load += new System.EventHandler(this.bidBrowser_Load);
            // 
            // tableLayoutPanelMain
            // 
            this.tableLayoutPanelMain.AutoSize = true;
            this.tableLayoutPanelMain.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanelMain.ColumnCount = 1;
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelMain.Controls.Add(this.bidBrowser, 0, 2);
            this.tableLayoutPanelMain.Controls.Add(this.splitContainer1, 0, 1);
            this.tableLayoutPanelMain.Controls.Add(this.menuStrip, 0, 0);
            this.tableLayoutPanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelMain.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            this.tableLayoutPanelMain.RowCount = 3;
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelMain.Size = new System.Drawing.Size(780, 420);
            this.tableLayoutPanelMain.TabIndex = 8;
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemFile});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(780, 24);
            this.menuStrip.TabIndex = 8;
            this.menuStrip.Text = "menuStrip1";
            // 
            // DataReaderControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanelMain);
            this.Name = "DataReaderControl";
            this.Size = new System.Drawing.Size(780, 420);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.tableLayoutPanelMain.ResumeLayout(false);
            this.tableLayoutPanelMain.PerformLayout();
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Label labelNumberOfElements;
        /// <summary>
        /// Public so that hosts can reach the browser's grid and buttons directly.
        /// </summary>
        public BidBrowser bidBrowser;
        /// <summary>
        /// The menu items are public, so a host can change their state after
        /// DisableMenuItemsForDataReader or FillData has set it.
        /// </summary>
        public System.Windows.Forms.ToolStripMenuItem menuItemFile;
        public System.Windows.Forms.ToolStripMenuItem menuItemOpenTemplateDirectory;
        public System.Windows.Forms.ToolStripMenuItem menuItemOpen;
        public System.Windows.Forms.ToolStripMenuItem menuItemSaveOpendFile;
        public System.Windows.Forms.ToolStripMenuItem menuItemSave;
        public System.Windows.Forms.ToolStripMenuItem menuItemSaveView;
        public System.Windows.Forms.ToolStripMenuItem menuItemAdd;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelMain;
        public System.Windows.Forms.MenuStrip menuStrip;
    }
}
