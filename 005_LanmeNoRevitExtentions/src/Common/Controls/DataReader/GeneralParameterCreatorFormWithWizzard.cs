/*
 * Shows a list of data files on the left and the open file's table on the right, and writes the
 * values of one chosen table row into Revit parameters. Whenever the reader control binds a new
 * table, SetColors derives a category from the file name, checks which columns have no shared
 * parameter yet, marks those headers dark gray and queues them in forCreationParamDefs. Confirming
 * a row (OK or Next when the create button is hidden, otherwise the create button) runs
 * CreateSelectedParametersFromGrid: it creates the queued parameters and then writes each visible
 * column into project information or into the selected elements that are not in linked documents.
 * The confirmed row's values are stored per file in a hidden createdParameters cell, so
 * ColorCreatedParameters can highlight that row again when the file is revisited. Window position
 * and size are kept in static fields shared by every instance in the process.
 */
using Ac.Mui;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI;
using LanmeNo.Common;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions.Common.Controls.DataReader;
using LanmeNo.Revit.Extentions.Common.Controls.DataReader.DataReaderForRooms;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Utilities;
using LanmeNo.Utilities.AppDomainUtils;
using LanmeNo.Utilities.Extensions;
using LanmeNo.Wpf.Extensions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Color = System.Drawing.Color;
using Point = System.Drawing.Point;

namespace LanmeNo.Revit.Extentions.Common.Controls.DataReader
{
    /// <summary>
    /// Implementing IF1Help ties in with the HelpRequested subscription in the parameterless
    /// constructor, so pressing F1 anywhere in the dialog calls OpenHelp.
    /// </summary>
    public class GeneralParameterCreatorFormWithWizzard : System.Windows.Forms.Form, IF1Help
    {
        #region Private Memberfelder

        /// <summary>
        /// Active document of the application passed to the constructors; category lookup,
        /// shared-parameter checks and unit conversion all run against it.
        /// </summary>
        private Document _document;
        /// <summary>
        /// Kept so the write pass can reach ActiveUIDocument and so ParameterDataManager can be
        /// initialised; it stays null only when the parameterless constructor is used alone.
        /// </summary>
        private UIApplication _uiApp;
        /// <summary>
        /// Column metadata from the reader control, keyed by column name, giving parameterType,
        /// unitType and displayUnitType; it is refreshed on every data-source change before
        /// SetColors reads it.
        /// </summary>
        private Dictionary<string, DataReaderParameterInfo> _dataReaderParameterInfo;
        /// <summary>
        /// Rebuilt from scratch by every SetColors run: one definition per file column that has a
        /// parameter type and is not already present on the first selected element.
        /// </summary>
        private Dictionary<string, SharedParameters.Definition> paramDefs;
        /// <summary>
        /// Public so a caller can read it after the dialog closes; OK, Next or the create button
        /// set it to the grid row whose values are written, and it stays null when no single row
        /// could be resolved.
        /// </summary>
        public DataGridViewRow selectedRow;

        /// <summary>
        /// The part of paramDefs that the shared-parameter check reported as not yet created and
        /// that is a grid column but not a group field; CreateSelectedParametersFromGrid creates
        /// exactly these.
        /// </summary>
        private Dictionary<string, SharedParameters.Definition> forCreationParamDefs;

        private Dictionary<string, DataGridViewRow> fileCreatedParameters = new Dictionary<string, DataGridViewRow>();

        Autodesk.Revit.DB.Architecture.Room r;
        /// <summary>
        /// Set only in SetColors from the file name; it decides whether values go to project
        /// information and what category every selected element must have.
        /// </summary>
        BuiltInCategory _builtInCategory;

        /// <summary>
        /// Filled from the current selection by the constructor that takes only the application,
        /// and replaced by the overloads that take an element list; it stays null when nothing was
        /// selected and no list was given.
        /// </summary>
        public List<Element> _elementsList;

        /// <summary>
        /// Full path of the first file the reader control has open; the title and the category key
        /// are both derived from it.
        /// </summary>
        private string _fileName = string.Empty;

        /// <summary>
        /// Read only in the Load handler, so it must be set before the form is shown; when true,
        /// three reader buttons are disabled.
        /// </summary>
        public bool DisableButtons = true;

        /// <summary>
        /// Base window title; SetFormNameWithOpendFileName appends the file name to it on every
        /// data-source change.
        /// </summary>
        private string _formName;
        /// <summary>
        /// Load sets this to true in one-click mode; the first click on the file list or the first
        /// Next/Previous sets it to false and disables the list, after which files are reached only
        /// through the navigation buttons.
        /// </summary>
        public bool SelectionEnabled = false;
        /// <summary>
        /// Set right after the file table is bound, so selection events raised while DataSource is
        /// being assigned are ignored by SelectionChanged and ColorCreatedParameters.
        /// </summary>
        private bool _dataWasSet = false;

        /// <summary>
        /// Becomes true only when a complete write pass ended without an exception reaching the
        /// outer catch; callers can read it after the dialog closes.
        /// </summary>
        public bool CreateProjectParametersRun = false;

        /// <summary>
        /// Stored here and also handed to the reader control, which uses them for its own file
        /// opening.
        /// </summary>
        private string _initialDirectory = string.Empty;
        private string _initialFile = string.Empty;

        /// <summary>
        /// Whether you click one click open the file
        /// </summary>
        public bool AllowOneClick = true;

        /// <summary>
        /// Hide the create/update parameter buttons
        /// </summary>
        public bool HideCreateUpdateButton = true;

        /// <summary>
        /// By default the form is loaded in the location of the last closed form
        /// </summary>
        public bool CenterForm = false;

        /// <summary>
        /// When true, the DataBindingComplete handler widens the wider columns after each binding.
        /// </summary>
        public bool CalculateWidthForColumns = true;

        /// <summary>
        /// Set when the shared-parameter check fails and the form closes itself; SetColors then
        /// returns at once so a data-source change during closing does not start the check again.
        /// </summary>
        private bool IsClosing = false;

        /// <summary>
        /// Kept on the reader control, where it takes effect; false unless set.
        /// </summary>
        public bool InsertOnlyYellowFieldsToConfigure
        {
            get => dataReader.InsertOnlyYellowFieldsToConfigure;
            set => dataReader.InsertOnlyYellowFieldsToConfigure = value;
        }

        /// <summary>
        /// When null or empty, the check in SetColors uses the group "General Parameters" and
        /// parameter creation uses RoomSpaceGlobalParameters.ProjectSharedParametersGroupName.
        /// </summary>
        public string SharedParametersGroupName { get; set; }
        /// <summary>
        /// One row per wizard step; the table must have the columns Files, FullPath and
        /// WizzardStep, and FillListBoxFiles adds a createdParameters column to this same object.
        /// </summary>
        public DataTable DataTableFiles { get; set; }

        #endregion Private Memberfelder

        #region Dialog Life Cycle

        /// <summary>
        /// Every other overload chains to this one. Field initialisers run before this body, so
        /// AllowOneClick and HideCreateUpdateButton act here with their initial value true;
        /// changing them after construction does not undo the hidden button or the Click
        /// subscription.
        /// </summary>
        public GeneralParameterCreatorFormWithWizzard()
        {
            InitializeComponent();

            // Disposing the reader control's menu strip removes its menu from this dialog; the
            // dialog's own buttons take its place.
            this.dataReader.menuStrip.Dispose();
            // With the button hidden, rows are written through OK and Next instead;
            // buttonCreateProjectParameters_Click then does nothing.
            if (HideCreateUpdateButton)
            {
                this.buttonCreateProjectParameters.Visible = false;
            }

            this.dataReader.bidBrowser.DataGridView.Sorted += DataGridView_Sorted;
            // Column widths are recalculated after each binding, that is, each time another file
            // is opened.
            this.dataReader.bidBrowser.dataGridView.DataBindingComplete += dataGridView_DataBindingComplete;

            // One-click mode: after the first click the file list is disabled, so later file
            // changes go through Next and Previous.
            if (this.AllowOneClick)
            {
                //add events for one click opening
                this.dataGridViewFileList.Click += dataGridViewFileList_Click;
            }

            // Localized texts and the F1 help handler are set up only at run time, not inside the
            // designer.
            if (this.DesignMode)
            {
            }
            else
            {
                this.SetControlsText();
                HelpRequested += OpenHelp;
            }
        }

        /// <summary>
        /// Widens every column whose computed width exceeds 99 pixels by 25 pixels; for example a
        /// computed width of 140 becomes 165, while a computed 80 leaves the column as it is. Any
        /// exception is caught so a layout problem never stops the dialog.
        /// </summary>
        private void dataGridView_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            try
            {
                if (CalculateWidthForColumns)
                {
                    if (dataReader.bidBrowser.dataGridView != null)
                    {
                        // DgvUtils returns a map from column name to computed width; an empty or
                        // null map leaves all columns unchanged.
                        Dictionary<string, double> dictColumWidth = LanmeNo.Utilities.DgvUtils.GetColumnWidthsForDataGridView(this.dataReader.bidBrowser.dataGridView);
                        if (dictColumWidth != null && dictColumWidth.Count > 0)
                        {
                            foreach (var item in dictColumWidth)
                            {
                                if (item.Key != null)
                                {
                                    if (item.Value > 99)
                                    {
                                        // Columns are looked up by name, so each key must match a
                                        // column name in the grid.
                                        dataReader.bidBrowser.dataGridView.Columns[item.Key].Width = ((int)item.Value) + 25;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// In one-click mode any click on the file list clears SelectionEnabled and disables the
        /// list; from then on the list only shows progress and Next/Previous move between files.
        /// </summary>
        private void dataGridViewFileList_Click(object sender, EventArgs e)
        {
            if (AllowOneClick)
            {
                SelectionEnabled = false;
                if (SelectionEnabled == false)
                {
                    this.dataGridViewFileList.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Takes the active document and the current Revit selection; the overloads that accept an
        /// element list overwrite the list built here.
        /// </summary>
        public GeneralParameterCreatorFormWithWizzard(UIApplication uiApp) : this()
        {
            this._uiApp = uiApp;
            _document = uiApp.ActiveUIDocument.Document;
            this.dataReader.UiApp = uiApp;

            dataReader.MustContainWord = RoomSpaceGlobalParameters.wordOST;

            Autodesk.Revit.UI.UIDocument doc = new Autodesk.Revit.UI.UIDocument(uiApp.ActiveUIDocument.Document);

            // Only non-null selected elements are kept; the list is created on the first one, so
            // an empty selection leaves _elementsList null, which later code treats as having no
            // elements.
            foreach (Element item in LanmeNo.ElementUtils.SelectionUtils.GetSelectionElements(uiApp.ActiveUIDocument))
            {
                if (item != null)
                {
                    if (this._elementsList == null)
                    {
                        this._elementsList = new List<Element>();
                    }

                    if (this._elementsList != null)
                    {
                        this._elementsList.Add(item);
                    }
                }
            }

            this.SetControlsText();
            this.dataReader.bidBrowser.SetControlText();
        }

        /// <summary>
        /// Every overload with a form name subscribes bidBrowser_DataSourceChanged; the
        /// parameterless and application-only constructors do not, so without a form name no shared
        /// parameters are checked or queued.
        /// </summary>
        public GeneralParameterCreatorFormWithWizzard(UIApplication uiApp, string FormName) : this(uiApp)
        {
            this.Text = FormName;
            _formName = FormName;
            this.buttonCreateProjectParameters.Text = Localization.GetString("buttonCreateUpdateProjectParameters");

            this.dataReader.bidBrowser.DataGridView.DataSourceChanged += bidBrowser_DataSourceChanged;
        }

        /// <summary>
        /// Repeats the form-name setup itself instead of chaining to it; the file table stored here
        /// is bound to the left list in the Load handler.
        /// </summary>
        public GeneralParameterCreatorFormWithWizzard(UIApplication uiApp, string FormName, DataTable dtFiles) : this(uiApp)
        {
            this.Text = FormName;
            _formName = FormName;
            this.buttonCreateProjectParameters.Text = Localization.GetString("buttonCreateUpdateProjectParameters");

            this.dataReader.bidBrowser.DataGridView.DataSourceChanged += bidBrowser_DataSourceChanged;
            this.DataTableFiles = dtFiles;
        }

        /// <summary>
        /// The flag goes to the reader control, which uses it when inserting data.
        /// </summary>
        public GeneralParameterCreatorFormWithWizzard(UIApplication uiApp, string FormName, bool InsertOnlyYellowFieldsToConfigure) : this(uiApp, FormName)
        {
            this.InsertOnlyYellowFieldsToConfigure = InsertOnlyYellowFieldsToConfigure;
        }

        /// <summary>
        /// The paths go to the reader control, which opens files from them.
        /// </summary>
        public GeneralParameterCreatorFormWithWizzard(UIApplication uiApp, string FormName, string initialDirectory, string initialFile) : this(uiApp, FormName)
        {
            this._initialDirectory = initialDirectory;
            this._initialFile = initialFile;
            this.dataReader.InitialDirectoryPath = initialDirectory;
            this.dataReader.InitialFilePath = initialFile;
        }

        /// <summary>
        /// Only the stored flag changes here; it is applied when the form loads.
        /// </summary>
        public GeneralParameterCreatorFormWithWizzard(UIApplication uiApp, string FormName, string initialDirectory, string initialFile, bool disableButtons) : this(uiApp, FormName, initialDirectory, initialFile)
        {
            this.DisableButtons = disableButtons;
        }

        public GeneralParameterCreatorFormWithWizzard(UIApplication uiApp, string FormName, string initialDirectory, string initialFile, bool disableButtons, bool InsertOnlyYellowFieldsToConfigure) : this(uiApp, FormName, initialDirectory, initialFile, disableButtons)
        {
            this.InsertOnlyYellowFieldsToConfigure = InsertOnlyYellowFieldsToConfigure;
        }

        /// <summary>
        /// The chained constructor has already filled _elementsList from the selection; the given
        /// list replaces it completely, including with null.
        /// </summary>
        public GeneralParameterCreatorFormWithWizzard(UIApplication uiApp, string FormName, List<Element> elements) : this(uiApp, FormName)
        {
            this._elementsList = elements;
        }

        /// <summary>
        /// The file table is stored and bound to the left list when the form loads.
        /// </summary>
        public GeneralParameterCreatorFormWithWizzard(UIApplication uiApp, string FormName, List<Element> elements, DataTable dtFiles) : this(uiApp, FormName)
        {
            this._elementsList = elements;
            this.DataTableFiles = dtFiles;
        }

        public GeneralParameterCreatorFormWithWizzard(UIApplication uiApp, string FormName, List<Element> elements, bool InsertOnlyYellowFieldsToConfigure) : this(uiApp, FormName, elements)
        {
            this.InsertOnlyYellowFieldsToConfigure = InsertOnlyYellowFieldsToConfigure;
        }

        /// <summary>
        /// Same element handling as the list overload, plus the initial paths for the reader
        /// control.
        /// </summary>
        public GeneralParameterCreatorFormWithWizzard(UIApplication uiApp, string FormName, List<Element> elements, string initialDirectory, string initialFile) : this(uiApp, FormName, elements)
        {
            this._initialDirectory = initialDirectory;
            this._initialFile = initialFile;
            this.dataReader.InitialDirectoryPath = initialDirectory;
            this.dataReader.InitialFilePath = initialFile;
        }
      
        public GeneralParameterCreatorFormWithWizzard(UIApplication uiApp, string FormName, List<Element> elements, string initialDirectory, string initialFile, bool disableButtons, bool InsertOnlyYellowFieldsToConfigure) : this(uiApp, FormName, elements, initialDirectory, initialFile)
        {
            this.DisableButtons = disableButtons;
            this.InsertOnlyYellowFieldsToConfigure = InsertOnlyYellowFieldsToConfigure;
        }

        /// <summary>
        /// Runs whenever the reader control binds a new table. A table with no columns skips the
        /// refresh, so the markings and the creation queue from the previous file stay.
        /// </summary>
        private void bidBrowser_DataSourceChanged(object sender, EventArgs e)
        {
            if (this.dataReader.bidBrowser.dataGridView.Columns.Count > 0)
            {
                // The metadata must be taken over before SetColors, because SetColors reads it to
                // build the parameter definitions.
                this._dataReaderParameterInfo = this.dataReader.DataReaderParameterInfo;
                SetColors();
            }
        }

        /// <summary>
        /// Recomputes, for the currently opened file, the category, column markings and creation
        /// queue. It runs on each data-source change and again after parameters have been created,
        /// so the queue always reflects the last check.
        /// </summary>
        private void SetColors()
        {
            // After a failed check the form is already closing; stopping here avoids a second
            // check and a second message.
            if (IsClosing)
            {
                return;
            }

            // Re-enabled for each new file; it is disabled again below when no category can be
            // resolved.
            this.buttonCreateProjectParameters.Enabled = true;

            this.buttonCreateProjectParameters.Enabled = true;

            // Only the first open file is used for the category and the title, even when the
            // reader has several files open.
            if (this.dataReader != null)
            {
                if (this.dataReader._openFiles != null && dataReader._openFiles.Count > 0)
                {
                    _fileName = dataReader._openFiles[0];
                }
            }

            SetFormNameWithOpendFileName();

            if (_fileName != null)
            {
                // The segment before the last dot is the category key: a file
                // "D:\lists\survey.Rooms.xlsx" splits into "D:\lists\survey", "Rooms" and "xlsx",
                // so "Rooms" is passed to GetCategoryId.
                var names = _fileName.Split('.');                    
                if (names.Length > 1)
                {
                    // A null result means the key names no known category; the message below is
                    // shown and the create button is disabled.
                    object cat = LanmeNo.Revit.UnitUtilities.HelperUtilities.UnitTypeEnumerator.GetCategoryId(names[names.Length - 2]);
                    if (cat != null)
                    {
                        this._builtInCategory = (BuiltInCategory)cat;
                        var categories = this._document.Settings.Categories;
                        // The category must also exist in this document's settings; otherwise the
                        // user is told and the create button is disabled.
                        Category categoryFromFile = categories.get_Item(_builtInCategory);

                        if (categoryFromFile != null)
                        {
                            //remove all if you reopen a file
                            foreach (DataGridViewColumn item in dataReader.bidBrowser.DataGridView.Columns)
                            {
                                item.HeaderCell.Style.BackColor = SystemColors.Control;

                                if ((item.Name.Contains(DataReaderGlobalParameters.header_ID)) && !dataReader.bidBrowser.GroupFields.Contains(item.Name))
                                {
                                    dataReader.bidBrowser.DataGridView.Columns[item.Name].DefaultCellStyle.BackColor = Color.LightPink;
                                    dataReader.bidBrowser.DataGridView.Columns[item.Name].ReadOnly = true;
                                }
                            }

                            if (this._dataReaderParameterInfo != null)
                            {
                                if (this._dataReaderParameterInfo.Count > 0)
                                {
                                    // Collects every column name of the bound table; these names
                                    // are the candidate parameter names.
                                    var columns = new List<string>();
                                    foreach (DataColumn item in dataReader.bidBrowser.DataTable.Columns)
                                    {
                                        columns.Add(item.ColumnName);
                                    }

                                    var intersect = new List<string>();

                                    // Parameters already present on the first selected element,
                                    // including its type's parameters for family instances, are
                                    // collected in intersect and get no definition. Only the first
                                    // element is examined, and any exception leaves intersect with
                                    // whatever it held so far.
                                    if (_elementsList != null)
                                    {
                                        if (_elementsList.Count > 0)
                                        {
                                            try
                                            {
                                                ParameterSet parameterSet = _elementsList[0].ParametersSet();
                                                if (_elementsList[0] != null)
                                                {
                                                    if (parameterSet.Size > 0)
                                                    {
                                                        foreach (Autodesk.Revit.DB.Parameter param in parameterSet)
                                                        {
                                                            if (param != null)
                                                            {
                                                                if (columns.Contains(param.Definition.Name))
                                                                {
                                                                    intersect.Add(param.Definition.Name);
                                                                }
                                                            }
                                                        }

                                                        if (_elementsList[0] is FamilyInstance)
                                                        {
                                                            if (((FamilyInstance)_elementsList[0]).Symbol != null)
                                                            {
                                                                foreach (Autodesk.Revit.DB.Parameter param in ((Element)((FamilyInstance)_elementsList[0]).Symbol).ParametersSet())
                                                                {
                                                                    if (param != null)
                                                                    {
                                                                        if (columns.Contains(param.Definition.Name))
                                                                        {
                                                                            intersect.Add(param.Definition.Name);
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            catch
                                            {
                                            }
                                        }
                                    }


                                    // Appends every column name a second time; paramDefs is
                                    // written through its indexer, so a repeated name just
                                    // replaces its entry with one built from the same values.
                                    foreach (DataColumn item in dataReader.bidBrowser.DataTable.Columns)
                                    {
                                        columns.Add(item.ColumnName);
                                    }

                                    // The category set holds only the category taken from the file
                                    // name, so each definition is bound to that single category.
                                    this.paramDefs = new Dictionary<string, SharedParameters.Definition>();
                                    CategorySet catSet = new CategorySet();
                                    catSet.Insert(categoryFromFile);

                                    foreach (string s in columns)
                                    {
                                        // Names found on the first element are skipped; with no
                                        // elements, every column with metadata and a parameter
                                        // type gets a definition.
                                        if (_elementsList != null && intersect != null && intersect.Count > 0 && intersect.Contains(s))
                                        {
                                        }
                                        else
                                        {
                                            // Columns without metadata or without a parameter type
                                            // never get a definition and can therefore never be
                                            // queued for creation.
                                            if (_dataReaderParameterInfo.ContainsKey(s))
                                            {
                                                if (_dataReaderParameterInfo[s].parameterType != null)
                                                {
                                                    try
                                                    {
                                                        // The reader's parameter group is used when it has
                                                        // one; otherwise null is passed as the group.
                                                        if (dataReader.PG_ParameterGroup != null)
                                                        {
                                                            paramDefs[s] = new SharedParameters.Definition(s, _dataReaderParameterInfo[s].parameterType, catSet, dataReader.PG_ParameterGroup, true);
                                                        }
                                                        else
                                                        {
                                                            paramDefs[s] = new SharedParameters.Definition(s, _dataReaderParameterInfo[s].parameterType, catSet, null, true);
                                                        }
                                                    }
                                                    catch (Exception e)
                                                    {
                                                        // A definition that cannot be built shows a warning
                                                        // and the loop continues with the next column.
                                                        MessageBox.Show(e.Message, Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    // After this call the results are read from static members of
                                    // SharedParameters (ErrorMessage, NotCreatedParameters), so
                                    // they must be read right after it and before any other check
                                    // runs.
                                    if (String.IsNullOrEmpty(SharedParametersGroupName))
                                    {
                                        SharedParameters.CheckSharedParameters(_document, RoomSpaceGlobalParameters.tools4RevitSharedFile, "General Parameters", paramDefs, false, true);
                                    }
                                    else
                                    {
                                        SharedParameters.CheckSharedParameters(_document, RoomSpaceGlobalParameters.tools4RevitSharedFile, SharedParametersGroupName, paramDefs, false, true);
                                    }

                                    // Any error message ends the dialog: the text is shown,
                                    // IsClosing blocks re-entry and the form closes.
                                    if (!String.IsNullOrEmpty(SharedParameters.ErrorMessage))
                                    {
                                        MessageBoxUtilities.ShowText(SharedParameters.ErrorMessage, MessageBoxIcon.Warning);
                                        IsClosing = true;
                                        this.Close();
                                        return;
                                    }

                                    var existingParametersDefinitions = SharedParameters.ExistingParametersList;
                                    var notCreatedPararmeters = SharedParameters.NotCreatedParameters;
                                    forCreationParamDefs = new Dictionary<string, SharedParameters.Definition>();

                                    //create new parameters
                                    foreach (var item in notCreatedPararmeters)
                                    {
                                        if (this.dataReader.bidBrowser.dataGridView.Columns.Contains(item))
                                        {
                                            if (!this.dataReader.bidBrowser.GroupFields.Contains(item))
                                            {
                                                this.dataReader.bidBrowser.dataGridView.Columns[item].HeaderCell.Style.BackColor = Color.DarkGray;
                                                forCreationParamDefs.Add(item, paramDefs[item]);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // The file names a category that this document does not have; nothing
                            // is checked and the create button is disabled.
                            MessageBox.Show(String.Format(Localization.GetString("messageCategoryFromFileNotFound"), this._builtInCategory.ToString()), Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                            this.buttonCreateProjectParameters.Enabled = false;
                        }
                    }
                    else
                    {
                        // No category matched the key from the file name; nothing is checked and
                        // the create button is disabled.
                        MessageBox.Show(Localization.GetString("messageBuiltInCategoryWasNotFound"), Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        this.buttonCreateProjectParameters.Enabled = false;
                    }
                }
                else
                {
                    MessageBox.Show(Localization.GetString("messageFileNameFormating"), Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        /// <summary>
        /// Title becomes the form name plus " - " and either a localized note for several open
        /// files or the last path segment: "Import" with "D:\x\survey.Rooms.xlsx" gives "Import -
        /// survey.Rooms.xlsx".
        /// </summary>
        private void SetFormNameWithOpendFileName()
        {
            this.Text = _formName;
            if (!string.IsNullOrEmpty(_fileName))
            {
                if (dataReader._openFiles.Count > 1)
                {
                    this.Text = this.Text + " - " + Localization.GetString("messageOpenedVariousFiles");
                }
                else
                {
                    var splitName = _fileName.Split('\\');
                    this.Text = this.Text + " - " + splitName[splitName.Length - 1];
                }
            }
            else
            {
                this.Text = _formName;
            }
        }

        /// <summary>
        /// Closes the dialog with "OK"
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            // In hidden-button mode OK first writes the selected row; DialogResult OK is set in
            // every case, even when no row could be resolved or writing failed, and this closes
            // the modal dialog.
            if (HideCreateUpdateButton)
            {
                if (dataReader.bidBrowser.dataGridView.Rows.Count > 0)
                {
                    try
                    {
                        selectedRow = null;

                        // Row rule: exactly one selected row, or else the only row of the table
                        // when any of its cells is selected; several selected rows or no selection
                        // writes nothing.
                        if (this.dataReader.bidBrowser.dataGridView.SelectedRows.Count == 1)
                        {
                            this.selectedRow = this.dataReader.bidBrowser.dataGridView.SelectedRows[0];
                        }
                        else if (this.dataReader.bidBrowser.dataGridView.Rows.Count == 1 && this.dataReader.bidBrowser.dataGridView.SelectedCells.Count > 0)
                        {
                            selectedRow = this.dataReader.bidBrowser.dataGridView.SelectedCells[0].OwningRow;
                        }

                        if (selectedRow != null)
                        {
                            CreateSelectedParametersFromGrid();
                        }
                    }
                    catch
                    {
                    }
                }
            }
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Create Parameters - Wizzard with DataReaderForm
        /// </summary>
        private void buttonCreateProjectParameters_Click(object sender, EventArgs e)
        {
            // Acts only when the create button is in use; in hidden-button mode OK and Next do the
            // writing.
            if (!HideCreateUpdateButton)
            {
                CreateSelectedParametersFromGrid();
            }
        }

        /// <summary>
        /// Runs one wizard step: checks the elements' category, marks the current file as done,
        /// resolves the row, stores its values, creates queued parameters and writes the values. In
        /// hidden-button mode the caller must set selectedRow first.
        /// </summary>
        private void CreateSelectedParametersFromGrid()
        {
            bool success = true;

            //in both case when you create the project parameters for active document with elementsCollection and without
            List<DocumentInfo> documentInfoList = DocumentInfo.GetLinkedDocumentsInformation(this._document);

            if (_elementsList != null)
            {
                // Unless writing to project information, every selected element must have the
                // file's category; the first mismatch shows a message naming that element's
                // category and returns before anything is stored or written.
                if (_elementsList.Count > 0 && _builtInCategory != BuiltInCategory.OST_ProjectInformation)
                {
                    foreach (var roomOrSpace in _elementsList)
                    {
                        if (roomOrSpace != null)
                        {
                            if (roomOrSpace.Category != null)
                            {
                                if (roomOrSpace.Category.Id.IntOrLong() != (int)_builtInCategory)
                                {
                                    MessageBox.Show(String.Format(Localization.GetString("messageWrogFileCategory"), roomOrSpace.Category.Name), Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                                    selectedRow = null;
                                    return;
                                }
                            }
                        }
                    }
                }
            }

            if (this.dataGridViewFileList != null)
            {
                if (dataGridViewFileList.DataSource != null)
                {
                    if (dataGridViewFileList.Rows.Count > 0)
                    {
                        if (dataGridViewFileList.SelectedRows.Count > 0)
                        {
                            // The WizzardStep cell of the current file gets the fixed highlight
                            // color, marking the step as done before any writing happens.
                            dataGridViewFileList.SelectedRows[0].Cells["WizzardStep"].Style.BackColor = System.Drawing.Color.FromArgb(255, 220, 231, 163);
                        }
                    }
                }
            }

            // With the create button visible the row is resolved here by the same rule as OK; no
            // resolvable row shows a message and stops.
            if (!HideCreateUpdateButton)
            {
                selectedRow = null;
                if (this.dataReader.bidBrowser.dataGridView.SelectedRows.Count == 1)
                {
                    selectedRow = this.dataReader.bidBrowser.dataGridView.SelectedRows[0];
                }
                else if (this.dataReader.bidBrowser.dataGridView.Rows.Count == 1 && this.dataReader.bidBrowser.dataGridView.SelectedCells.Count > 0)
                {
                    selectedRow = this.dataReader.bidBrowser.dataGridView.SelectedCells[0].OwningRow;
                }

                if (selectedRow == null)
                {
                    MessageBox.Show(Localization.GetString("messagePleaseSelectOnlyOneRow"), Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
            // Runs before the try block, so the file step remembers the chosen row even if
            // creating or writing fails afterwards.
            SetCreatedParametersCellValue();
            try
            {
                // Queued parameters are created in the project shared-parameter file; SetColors
                // then reruns the check and rebuilds forCreationParamDefs from its new result.
                if (forCreationParamDefs != null)
                {
                    if (forCreationParamDefs.Count > 0)
                    {
                        if (String.IsNullOrEmpty(SharedParametersGroupName))
                        {
                            DataReaderSharedParametersManager.CreateSharedParametersFromColumns(_document, _builtInCategory, RoomSpaceGlobalParameters.ProjectSharedParametersFile, RoomSpaceGlobalParameters.ProjectSharedParametersGroupName, forCreationParamDefs);
                        }
                        else
                        {
                            DataReaderSharedParametersManager.CreateSharedParametersFromColumns(_document, _builtInCategory, RoomSpaceGlobalParameters.ProjectSharedParametersFile, this.SharedParametersGroupName, forCreationParamDefs);
                        }
                        SetColors();
                    }
                }

                // Tooltips are updated for every column that is written; Serialize is called once
                // after the loop.
                ParameterDataManager manager = ParameterDataManager.Init(_uiApp);
                foreach (DataGridViewColumn item in this.dataReader.bidBrowser.dataGridView.Columns)
                {
                    // The GUID column, group fields and hidden columns are never written.
                    if ((!item.Name.ToLower().Equals(DataReaderGlobalParameters.columnName_Guid.ToLower())) &&
                        (!dataReader.bidBrowser.GroupFields.Contains(item.Name)) && (item.Visible))
                    {
                        manager.UpdateParameterToolTip(item, _builtInCategory);

                        if (_uiApp != null)
                        {
                            // For project information the values go to the active document's
                            // ProjectInformation; the element list is ignored in this case.
                            if (_builtInCategory == BuiltInCategory.OST_ProjectInformation)
                            {
                                Autodesk.Revit.DB.Parameter param = null; 
                                try
                                {
                                    // A lookup that throws counts as a missing parameter, and the
                                    // column is skipped.
                                    param = _uiApp.ActiveUIDocument.Document.ProjectInformation.GetParameter(item.Name);
                                }
                                catch
                                {
                                    param = null;
                                }
                                if (param != null)
                                {
                                    try
                                    {
                                        // A failing column shows its error together with its name,
                                        // and the loop goes on with the next column.
                                        SetParameterFromDataGridView(param, item.Name, selectedRow.Cells[item.Name].Value);
                                    }
                                    catch (Exception e)
                                    {
                                        MessageBox.Show(e.Message + "\n" + item.Name, Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
                                    }
                                }
                            }
                            else
                            {
                                if (_elementsList != null)
                                {
                                    if (_elementsList.Count > 0)
                                    {
                                        // Each element of the list gets the same row value; with a
                                        // null or empty list nothing is written for element
                                        // categories.
                                        foreach (var roomOrspace in this._elementsList)
                                        {
                                            if (roomOrspace != null)
                                            {
                                                bool isLinkedElement = false;

                                                // Titles are compared without case: an element whose
                                                // document title is "Site" is skipped when a linked
                                                // document is titled "SITE".
                                                if (documentInfoList != null && documentInfoList.Count > 0)
                                                {
                                                    for (int i = 0; i < documentInfoList.Count; i++)
                                                    {
                                                        if (documentInfoList[i].DocTitle.ToLower().Equals(roomOrspace.Document.Title.ToLower()))
                                                        {
                                                            isLinkedElement = true;
                                                            break;
                                                        }
                                                    }
                                                }

                                                if (!isLinkedElement)
                                                {
                                                    // Elements that lack a parameter with the column's
                                                    // name are skipped without a message.
                                                    Autodesk.Revit.DB.Parameter param = roomOrspace.GetParameter(item.Name);
                                                    if (param != null)
                                                    {
                                                        try
                                                        {
                                                            SetParameterFromDataGridView(param, item.Name, selectedRow.Cells[item.Name].Value);
                                                        }
                                                        catch (Exception e)
                                                        {
                                                            MessageBox.Show(e.Message + "\n" + item.Name, Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Reached only when no exception escaped the loops; the per-column catches above
                // do not prevent it.
                manager.Serialize();
                this.CreateProjectParametersRun = true;
            }
            catch (Exception e)
            {
                success = false;
                MessageBox.Show(e.ToString(), Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Stores the chosen row in the current file's createdParameters cell as lowercased column
        /// name to lowercased cell text for every visible non-GUID column, group fields included; a
        /// column "Name" holding "Office" becomes ["name"] = "office". Then the row is recolored.
        /// </summary>
        private void SetCreatedParametersCellValue()
        {
            try
            {
                var createdParameters = new Dictionary<string, string>();
                foreach (DataGridViewColumn item in this.dataReader.bidBrowser.dataGridView.Columns)
                {
                    if (item.Name.ToLower().Equals(DataReaderGlobalParameters.columnName_Guid.ToLower()))
                    {

                    }
                    else
                    {
                        if (item.Visible)
                        {
                            // A null cell value or a repeated lowercased column name throws here,
                            // and the catch below leaves the stored values unchanged.
                            createdParameters.Add(item.Name.ToLower(), selectedRow.Cells[item.Name].Value.ToString().ToLower());
                        }
                    }
                }
                // Needs a selected file row; without a file table this throws and nothing is
                // stored.
                dataGridViewFileList.SelectedRows[0].Cells["createdParameters"].Value = createdParameters;

                //color file names
                ColorCreatedParameters();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Writes one value only when the parameter is writable and the table column's type matches
        /// the storage type: double to Double (after unit conversion), string to String, int or
        /// bool to Integer. Any other combination, ElementId storage included, is ignored without
        /// an error.
        /// </summary>
        private void SetParameterFromDataGridView(Autodesk.Revit.DB.Parameter param, string p, object value)
        {
            if (param.IsReadOnly != true)
            {
                if (param.StorageType == StorageType.Double)
                {
                    if (dataReader.bidBrowser.DataTable.Columns[p].DataType.Equals(typeof(double)))
                    {
                        if (this._dataReaderParameterInfo.ContainsKey(p))
                        {
                            if (this._dataReaderParameterInfo.ContainsKey(p))
                            {
                                // Conversion first uses the document's units for unitType and
                                // falls back to displayUnitType; if both throw, the file value is
                                // written unconverted.
                                if (this._dataReaderParameterInfo[p].displayUnitType != null)
                                {
                                    try
                                    {
                                        double nrValue = 0;
                                        try
                                        {
                                            nrValue = MyUnit.CovertToAPI((double)value, _document, this._dataReaderParameterInfo[p].unitType);
                                        }
                                        catch
                                        {
                                            nrValue = MyUnit.CovertToAPI((double)value, this._dataReaderParameterInfo[p].displayUnitType);
                                        }

                                        value = nrValue;
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                        }
                        // An empty cell (DBNull) fails this cast; the exception reaches the
                        // caller, which shows it with the column name.
                        param.Set((double)value);
                    }
                }
                else if (param.StorageType == StorageType.String)
                {
                    if (dataReader.bidBrowser.DataTable.Columns[p].DataType.Equals(typeof(string)))
                    {
                        param.Set((string)value);
                    }
                }
                else if (param.StorageType == StorageType.Integer)
                {
                    if (dataReader.bidBrowser.DataTable.Columns[p].DataType.Equals(typeof(int)))
                    {
                        param.Set((int)value);
                    }
                    else if (dataReader.bidBrowser.DataTable.Columns[p].DataType.Equals(typeof(bool)))
                    {
                        // A boolean column writes true as 1 and false as 0 into the integer
                        // parameter.
                        if ((bool)value)
                        {
                            param.Set((int)1);
                        }
                        else
                        {
                            param.Set((int)0);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Follows the same type and unit rules as SetParameterFromDataGridView but returns the
        /// text that would be written instead of writing it; ColorCreatedParameters compares this
        /// text with the current parameter value.
        /// </summary>
        private string GetParameterValueConverted(Autodesk.Revit.DB.Parameter param, string name, object value)
        {
            if (param.IsReadOnly != true)
            {
                if (param.StorageType == StorageType.Double)
                {
                    if (dataReader.bidBrowser.DataTable.Columns[name].DataType.Equals(typeof(double)))
                    {
                        if (this._dataReaderParameterInfo.ContainsKey(name))
                        {
                            if (this._dataReaderParameterInfo.ContainsKey(name))
                            {
                                if (this._dataReaderParameterInfo[name].displayUnitType != null)
                                {
                                    try
                                    {
                                        double nrValue = 0;
                                        try
                                        {
                                            nrValue = MyUnit.CovertToAPI((double)value, _document, this._dataReaderParameterInfo[name].unitType);
                                        }
                                        catch
                                        {
                                            nrValue = MyUnit.CovertToAPI((double)value, this._dataReaderParameterInfo[name].displayUnitType);
                                        }

                                        value = nrValue;
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                        }
                        // double.ToString uses the current culture, so a converted 3.5 can come
                        // back as "3.5" or "3,5".
                        return value.ToString();
                    }
                }
                else if (param.StorageType == StorageType.String)
                {
                    if (dataReader.bidBrowser.DataTable.Columns[name].DataType.Equals(typeof(string)))
                    {
                        return value.ToString();
                    }
                }
                else if (param.StorageType == StorageType.Integer)
                {
                    if (dataReader.bidBrowser.DataTable.Columns[name].DataType.Equals(typeof(int)))
                    {
                        return value.ToString();
                    }
                    else if (dataReader.bidBrowser.DataTable.Columns[name].DataType.Equals(typeof(bool)))
                    {
                        if ((bool)value)
                        {
                            // A true boolean gives "1" and false gives "0", matching what the
                            // write path stores.
                            return (1).ToString();
                        }
                        else
                        {
                            return (0).ToString();
                        }
                    }
                }
                else if (param.StorageType == StorageType.ElementId)
                {
                    return "";
                }
            }
            // Read-only parameters, ElementId storage and mismatched column types all give an
            // empty string.
            return "";
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Runs after every constructor, so settings made there and by the caller before Show are
        /// applied here in this order: one-click state, file list, position, button text, disabled
        /// buttons, navigation buttons.
        /// </summary>
        private void DataReaderForm_Load(object sender, EventArgs e)
        {
            if (this.AllowOneClick)
            {
                this.SelectionEnabled = true;
            }
            // The list is disabled from the start only when one-click mode is off; with one-click
            // mode on it stays usable until the first click.
            if (SelectionEnabled == false)
            {
                this.dataGridViewFileList.Enabled = false;
            }

            if (this.DataTableFiles != null)
            {
                // Binding the file list selects its first row, and the resulting selection change
                // opens that file in the reader.
                FillListBoxFiles(DataTableFiles);
            }

            if (this.CenterForm)
            {
                // CenterForm places the dialog by the mouse; otherwise the position saved when the
                // last instance closed is used.
                this.SetFormLocationByMouse();
            }
            else
            {
                this.SetPosition();
            }

            // This replaces the button text set in the constructors, since Load runs after them.
            this.buttonCreateProjectParameters.Text = Localization.GetString("buttonCreateUpdateProjectParameters_OLD");

            if (this.DisableButtons)
            {
                this.DisableButtonsForForm();
            }

            if (dataGridViewFileList != null)
            {
                // With fewer than two files there is nowhere to navigate, so both buttons are
                // disabled.
                if (dataGridViewFileList.Rows.Count < 2)
                {
                    this.buttonNext.Enabled = false;
                    this.buttonPreviuos.Enabled = false;
                }
            }
        }

        #endregion Dialog Life Cycle

        #region Private Properties, Methods

        /// <summary>
        /// Binds the step table to the left list and hides everything but the WizzardStep column; a
        /// missing Files, FullPath or WizzardStep column throws, and the catch skips the rest of
        /// the setup.
        /// </summary>
        private void FillListBoxFiles(DataTable dataTableFiles)
        {
            try
            {
                if (dataGridViewFileList != null)
                {
                    if (dataTableFiles != null)
                    {
                        if (dataTableFiles.Rows.Count > 0)
                        {
                            // The object-typed column holds the per-file dictionary of confirmed
                            // values; it is added to the caller's table itself.
                            DataTableFiles.Columns.Add("createdParameters", typeof(object));

                            dataGridViewFileList.DataSource = DataTableFiles;
                            _dataWasSet = true;

                            this.dataGridViewFileList.Columns["Files"].Visible = false;
                            this.dataGridViewFileList.Columns["FullPath"].Visible = false;
                            this.dataGridViewFileList.Columns["createdParameters"].Visible = false;
                            this.dataGridViewFileList.Columns["WizzardStep"].HeaderText = Localization.GetString("globalCaptionWizzardStep");

                            this.dataGridViewFileList.Columns["Files"].ReadOnly = true;
                            this.dataGridViewFileList.Columns["FullPath"].ReadOnly = true;
                            this.dataGridViewFileList.Columns["WizzardStep"].ReadOnly = true;
                            this.dataGridViewFileList.Columns["createdParameters"].ReadOnly = true;

                            // Sorting is disabled so the grid row order always matches the table
                            // row order, which OpenSelectedItemFromListBox relies on when it
                            // indexes the table by grid row.
                            this.dataGridViewFileList.Columns["Files"].SortMode = DataGridViewColumnSortMode.NotSortable;
                            this.dataGridViewFileList.Columns["FullPath"].SortMode = DataGridViewColumnSortMode.NotSortable;
                            this.dataGridViewFileList.Columns["WizzardStep"].SortMode = DataGridViewColumnSortMode.NotSortable;
                            this.dataGridViewFileList.Columns["createdParameters"].SortMode = DataGridViewColumnSortMode.NotSortable;

                            if (dataGridViewFileList != null)
                            {
                                if (dataGridViewFileList.Rows.Count > 0)
                                {
                                    // Selecting the first row here triggers SelectionChanged,
                                    // which opens the first file and sets the navigation buttons.
                                    this.dataGridViewFileList.Rows[0].Selected = true;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        private void DisableButtonsForForm()
        {
            this.dataReader.bidBrowser.buttonDrawTable.Enabled = false;
            this.dataReader.bidBrowser.buttonExportToExcel.Enabled = false;
            this.dataReader.bidBrowser.btGeneric.Enabled = false;
        }

        /// <summary>
        /// The bounds go into static fields, so the next dialog instance in the same process opens
        /// where this one was closed.
        /// </summary>
        private void DataReaderForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            locationX = this.Location.X;
            locationY = this.Location.Y;
            height = this.Height;
            width = this.Width;
        }

        private void SetPosition()
        {
            // A saved X of 0 counts as nothing saved: the first dialog opens at (100,100) with its
            // designer size, and so does one last closed at X = 0.
            if (locationX != 0)
            {
                this.Location = new System.Drawing.Point(locationX, locationY);
                this.Size = new System.Drawing.Size(width, height);
            }
            else
            {
                this.Location = new Point(100, 100);
            }
        }

        public void OpenHelp(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            ConfigAppDomain.ShowHelp();
        }

        private void buttonNext_Click(object sender, EventArgs e)
        {
            // In hidden-button mode Next writes the current row first; without a resolvable row it
            // shows a message and does not move to the next file.
            if (HideCreateUpdateButton)
            {
                if (dataReader.bidBrowser.dataGridView.Rows.Count > 0)
                {
                    selectedRow = null;
                    if (this.dataReader.bidBrowser.dataGridView.SelectedRows.Count == 1)
                    {
                        this.selectedRow = this.dataReader.bidBrowser.dataGridView.SelectedRows[0];
                    }
                    else if (this.dataReader.bidBrowser.dataGridView.Rows.Count == 1 && this.dataReader.bidBrowser.dataGridView.SelectedCells.Count > 0)
                    {
                        selectedRow = this.dataReader.bidBrowser.dataGridView.SelectedCells[0].OwningRow;
                    }

                    if (selectedRow == null)
                    {
                        MessageBox.Show(Localization.GetString("messagePleaseSelectOnlyOneRow"), Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                    else
                    {
                        CreateSelectedParametersFromGrid();
                        if (selectedRow == null)
                        {
                            return;
                        }
                    }
                }
            }
            

            if (dataGridViewFileList != null)
            {
                if (dataGridViewFileList.Rows.Count > 1)
                {
                    // The first navigation disables the file list, so afterwards only Next and
                    // Previous change the file.
                    DisableFileDataGridView();

                    if (dataGridViewFileList.SelectedRows[0].Index < dataGridViewFileList.Rows.Count)
                    {
                        // Selecting the next row also raises SelectionChanged, whose handler opens
                        // the file and sets the navigation buttons; the explicit open and recolor
                        // then run again for the same file.
                        dataGridViewFileList.Rows[dataGridViewFileList.SelectedRows[0].Index + 1].Selected = true;
                        OpenSelectedItemFromListBox();
                        ColorCreatedParameters();
                    }
                }
            }
        }

        private void DisableFileDataGridView()
        {
            if (this.SelectionEnabled)
            {
                if (this.dataGridViewFileList.Enabled)
                {
                    this.SelectionEnabled = false;
                    this.dataGridViewFileList.Enabled = false;
                }
            }
        }

        /// <summary>
        /// The selected grid row's index is used to read FullPath from the step table, which is
        /// correct only because sorting is disabled on the file list; a file that fails to open is
        /// ignored.
        /// </summary>
        private void OpenSelectedItemFromListBox()
        {
            try
            {
                dataReader.OpenFileFromString(DataTableFiles.Rows[dataGridViewFileList.SelectedRows[0].Index]["FullPath"].ToString());
            }
            catch
            {
            }
        }

        private void buttonPreviuos_Click(object sender, EventArgs e)
        {
            // Previous writes nothing; it only clears the chosen row before going back one file.
            if (HideCreateUpdateButton)
            {
                if (dataReader.bidBrowser.dataGridView.Rows.Count > 0)
                {
                    selectedRow = null;
                }
            }



            if (dataGridViewFileList != null)
            {
                if (dataGridViewFileList.Rows.Count > 1)
                {
                    DisableFileDataGridView();
                    // At the first file nothing happens; SelectionChanged has already disabled the
                    // button there.
                    if (dataGridViewFileList.SelectedRows[0].Index > 0)
                    {
                        dataGridViewFileList.Rows[dataGridViewFileList.SelectedRows[0].Index - 1].Selected = true;
                        OpenSelectedItemFromListBox();
                        ColorCreatedParameters();
                    }
                }
            }
        }

        private void dataGridViewFileList_CellClick(object sender, DataGridViewCellEventArgs e)
        {
        }

        private void DataGridView_Sorted(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Every selection change opens the selected file and recolors its stored row; exceptions
        /// are caught so the list stays usable.
        /// </summary>
        private void dataGridViewFileList_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                SelectionChanged();
                ColorCreatedParameters();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Highlights the row that matches the current file step. If the step has stored values,
        /// the first row matching them is painted; otherwise the first row whose converted values
        /// equal the current project-information values is painted. Nothing happens before the file
        /// table is bound.
        /// </summary>
        private void ColorCreatedParameters()
        {
            try
            {
                if (_dataWasSet)
                {
                    if (dataGridViewFileList.SelectedRows.Count > 0)
                    {
                        if (this.dataReader != null)
                        {
                            if (this.dataReader.bidBrowser != null)
                            {
                                if (this.dataReader.bidBrowser.dataGridView != null)
                                {
                                    if (this.dataReader.bidBrowser.dataGridView.Rows.Count > 0)
                                    {
                                        // An untouched createdParameters cell holds DBNull, which
                                        // is not null but gives null with "as", so files without a
                                        // confirmed row fall through to the project-information
                                        // comparison.
                                        if (this.dataGridViewFileList.SelectedRows[0].Cells["createdParameters"].Value != null)
                                        {
                                            var createdParameters = this.dataGridViewFileList.SelectedRows[0].Cells["createdParameters"].Value as Dictionary<string, string>;
                                            if (createdParameters != null)
                                            {
                                                foreach (DataGridViewRow item in dataReader.bidBrowser.dataGridView.Rows)
                                                {

                                                    bool allcolsMatch = true;
                                                    foreach (DataGridViewColumn column in dataReader.bidBrowser.dataGridView.Columns)
                                                    {
                                                        if (column.Name.ToLower().Equals(DataReaderGlobalParameters.columnName_Guid.ToLower()))
                                                        {

                                                        }
                                                        else
                                                        {
                                                            if (column.Visible)
                                                            {
                                                                // Only columns present in the stored dictionary are
                                                                // compared; a column added later does not prevent a
                                                                // match.
                                                                if (createdParameters.Keys.Contains(column.Name.ToLower()))
                                                                {
                                                                    // Both sides are lowercased text: a stored "office"
                                                                    // matches a cell "Office" but not "Office 2".
                                                                    if (createdParameters[column.Name.ToLower()].Equals(item.Cells[column.Name].Value.ToString().ToLower()))
                                                                    {
                                                                    }
                                                                    else
                                                                    {
                                                                        allcolsMatch = false;
                                                                        break;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }

                                                    if (allcolsMatch)
                                                    {
                                                        foreach (DataGridViewCell cell in item.Cells)
                                                        {
                                                            // Group fields and the HVAC id column keep their own
                                                            // color when the row is painted.
                                                            if ((!this.dataReader.bidBrowser.GroupFields.Contains(cell.OwningColumn.Name)) && (!cell.OwningColumn.Name.ToLower().Equals(RoomSpaceGlobalParameters.parameterName_HVACId.ToLower())))
                                                            {
                                                                cell.Style.BackColor = System.Drawing.Color.FromArgb(255, 220, 231, 163);
                                                            }
                                                        }
                                                        //color rows
                                                        break;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // This fallback always reads project information,
                                                // whatever category the file has.
                                                Dictionary<string, string> dictwithNameNonOstColumns = new Dictionary<string, string>();
                                                int countParams = 0;
                                                foreach (DataGridViewColumn item in dataReader.bidBrowser.dataGridView.Columns)
                                                {
                                                    if (item.Name.ToLower().Equals(DataReaderGlobalParameters.columnName_Guid.ToLower()))
                                                    {
                                                    }
                                                    else
                                                    {
                                                        if (!this.dataReader.bidBrowser.GroupFields.Contains(item.Name))
                                                        {
                                                            if (item.Visible)
                                                            {
                                                                // Counts every candidate column, so the comparison
                                                                // below runs only when each one exists in project
                                                                // information: with three columns and only two
                                                                // found, nothing is highlighted.
                                                                countParams++;
                                                                Autodesk.Revit.DB.Parameter param = null;
                                                                try
                                                                {
                                                                    param = _uiApp.ActiveUIDocument.Document.ProjectInformation.GetParameter(item.Name);
                                                                }
                                                                catch
                                                                {
                                                                    param = null;
                                                                }
                                                                if (param != null)
                                                                {
                                                                    var value = ParameterUtilsAc.GetParameterValue(param);
                                                                    dictwithNameNonOstColumns.Add(item.Name, value.ToString());
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                if (countParams == dictwithNameNonOstColumns.Count)
                                                {
                                                    foreach (DataGridViewRow item in dataReader.bidBrowser.dataGridView.Rows)
                                                    {
                                                        bool allcolsMatch = true;
                                                        foreach (DataGridViewColumn column in dataReader.bidBrowser.dataGridView.Columns)
                                                        {
                                                            if (column.Name.ToLower().Equals(DataReaderGlobalParameters.columnName_Guid.ToLower()))
                                                            {
                                                            }
                                                            else
                                                            {
                                                                if (!this.dataReader.bidBrowser.GroupFields.Contains(column.Name))
                                                                {
                                                                    if (column.Visible)
                                                                    {
                                                                        Autodesk.Revit.DB.Parameter param = null;
                                                                        try
                                                                        {
                                                                            param = _uiApp.ActiveUIDocument.Document.ProjectInformation.GetParameter(column.Name);
                                                                        }
                                                                        catch
                                                                        {
                                                                            param = null;
                                                                        }
                                                                        if (param != null)
                                                                        {
                                                                            // The cell is first turned into the text the
                                                                            // parameter would receive, then both sides are
                                                                            // trimmed and lowercased; " Office " in the file
                                                                            // matches "office" in the project.
                                                                            string oldValue = GetParameterValueConverted(param, column.Name, item.Cells[column.Name].Value);
                                                                            var dictionarvalue = dictwithNameNonOstColumns[column.Name];

                                                                            oldValue = oldValue.Trim();
                                                                            dictionarvalue = dictionarvalue.Trim();
                                                                            if (oldValue.ToLower().Equals(dictionarvalue.ToLower()))
                                                                            {
                                                                            }
                                                                            else
                                                                            {
                                                                                allcolsMatch = false;
                                                                                break;
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            // A column missing from project information rules
                                                                            // the row out.
                                                                            allcolsMatch = false;
                                                                            break;
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }

                                                        if (allcolsMatch)
                                                        {
                                                            foreach (DataGridViewCell cell in item.Cells)
                                                            {
                                                                if ((!this.dataReader.bidBrowser.GroupFields.Contains(cell.OwningColumn.Name)) && (!cell.OwningColumn.Name.ToLower().Equals(RoomSpaceGlobalParameters.parameterName_HVACId.ToLower())))
                                                                {
                                                                    cell.Style.BackColor = System.Drawing.Color.FromArgb(255, 220, 231, 163);
                                                                }
                                                            }
                                                            //color rows
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Turns a cell selection into a whole-row selection, sets Previous and Next for the list
        /// ends and opens the file. With three files, selecting the last one enables Previous and
        /// disables Next.
        /// </summary>
        private void SelectionChanged()
        {
            if (_dataWasSet)
            {
                if (dataGridViewFileList.SelectedCells.Count > 0)
                {
                    dataGridViewFileList.Rows[dataGridViewFileList.SelectedCells[0].OwningRow.Index].Selected = true;

                    if (this.dataGridViewFileList.SelectedRows[0].Index == 0)
                    {
                        this.buttonPreviuos.Enabled = false;
                    }
                    else
                    {
                        this.buttonPreviuos.Enabled = true;
                    }

                    if (this.dataGridViewFileList.SelectedRows[0].Index == this.dataGridViewFileList.Rows.Count - 1)
                    {
                        this.buttonNext.Enabled = false;
                    }
                    else
                    {
                        this.buttonNext.Enabled = true;
                    }

                    OpenSelectedItemFromListBox();
                }
            }
        }

        #endregion Private Properties, Methods

        #region position parameters

        /// <summary>
        /// Static, so they are shared by every dialog instance in the process; written when the
        /// form closes and read by SetPosition.
        /// </summary>
        private static int locationX;
        private static int locationY;
        private static int height;
        private static int width;

        #endregion position parameters

        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Public so callers can configure the reader control directly before showing the dialog.
        /// </summary>
        public DataReaderControl dataReader;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelOKCancel;
        private System.Windows.Forms.Button buttonCreateProjectParameters;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Button buttonNext;
        private System.Windows.Forms.Button buttonPreviuos;
        private System.Windows.Forms.DataGridView dataGridViewFileList;

        /// <summary>
        /// The OK/Cancel/navigation panel is placed inside the reader control's own layout, not
        /// directly on the form; the reader fills the right panel of the split container and the
        /// file list sits in the left one.
        /// </summary>
        private void InitializeComponent()
        {
            this.dataReader = new LanmeNo.Revit.Extentions.Common.Controls.DataReaderControl();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.tableLayoutPanelOKCancel = new System.Windows.Forms.TableLayoutPanel();
            this.buttonCreateProjectParameters = new System.Windows.Forms.Button();
            this.buttonNext = new System.Windows.Forms.Button();
            this.buttonPreviuos = new System.Windows.Forms.Button();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.dataGridViewFileList = new System.Windows.Forms.DataGridView();
            this.tableLayoutPanelOKCancel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewFileList)).BeginInit();
            this.SuspendLayout();
            // 
            // dataReader
            // 
            this.dataReader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataReader.bidBrowser.tableLayoutPanel4.Controls.Add(this.tableLayoutPanelOKCancel, 4, 0);
            this.dataReader.bidBrowser.tableLayoutPanelGrid.SetColumnSpan(this.dataReader.bidBrowser.dataGridView, 2);
            this.dataReader.Location = new System.Drawing.Point(0, -25);
            this.dataReader.Name = "dataReader";
            this.dataReader.Size = new System.Drawing.Size(920, 481);
            this.dataReader.TabIndex = 0;
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.buttonOK.AutoSize = true;
            this.buttonOK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonOK.Location = new System.Drawing.Point(321, 3);
            this.buttonOK.MinimumSize = new System.Drawing.Size(80, 23);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(80, 23);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.buttonCancel.AutoSize = true;
            this.buttonCancel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonCancel.Location = new System.Drawing.Point(407, 3);
            this.buttonCancel.MinimumSize = new System.Drawing.Size(80, 23);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(80, 23);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // tableLayoutPanelOKCancel
            // 
            this.tableLayoutPanelOKCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanelOKCancel.AutoSize = true;
            this.tableLayoutPanelOKCancel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanelOKCancel.ColumnCount = 5;
            this.tableLayoutPanelOKCancel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelOKCancel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelOKCancel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelOKCancel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelOKCancel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelOKCancel.Controls.Add(this.buttonCancel, 4, 0);
            this.tableLayoutPanelOKCancel.Controls.Add(this.buttonOK, 3, 0);
            this.tableLayoutPanelOKCancel.Controls.Add(this.buttonCreateProjectParameters, 2, 0);
            this.tableLayoutPanelOKCancel.Controls.Add(this.buttonNext, 1, 0);
            this.tableLayoutPanelOKCancel.Controls.Add(this.buttonPreviuos, 0, 0);
            this.tableLayoutPanelOKCancel.Location = new System.Drawing.Point(423, 421);
            this.tableLayoutPanelOKCancel.Name = "tableLayoutPanel2";
            this.tableLayoutPanelOKCancel.RowCount = 1;
            this.tableLayoutPanelOKCancel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelOKCancel.Size = new System.Drawing.Size(490, 29);
            this.tableLayoutPanelOKCancel.TabIndex = 10;
            // 
            // buttonCreateProjectParameters
            // 
            this.buttonCreateProjectParameters.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.buttonCreateProjectParameters.AutoSize = true;
            this.buttonCreateProjectParameters.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonCreateProjectParameters.Location = new System.Drawing.Point(175, 3);
            this.buttonCreateProjectParameters.MinimumSize = new System.Drawing.Size(80, 23);
            this.buttonCreateProjectParameters.Name = "buttonCreateProjectParameters";
            this.buttonCreateProjectParameters.Size = new System.Drawing.Size(140, 23);
            this.buttonCreateProjectParameters.TabIndex = 2;
            this.buttonCreateProjectParameters.Text = "Create Project Parameters";
            this.buttonCreateProjectParameters.UseVisualStyleBackColor = true;
            this.buttonCreateProjectParameters.Click += new System.EventHandler(this.buttonCreateProjectParameters_Click);
            // 
            // buttonNext
            // 
            this.buttonNext.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.buttonNext.AutoSize = true;
            this.buttonNext.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonNext.Location = new System.Drawing.Point(89, 3);
            this.buttonNext.MinimumSize = new System.Drawing.Size(80, 23);
            this.buttonNext.Name = "buttonNext";
            this.buttonNext.Size = new System.Drawing.Size(80, 23);
            this.buttonNext.TabIndex = 3;
            this.buttonNext.Text = "Next";
            this.buttonNext.UseVisualStyleBackColor = true;
            this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
            // 
            // buttonPreviuos
            // 
            this.buttonPreviuos.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.buttonPreviuos.AutoSize = true;
            this.buttonPreviuos.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonPreviuos.Location = new System.Drawing.Point(3, 3);
            this.buttonPreviuos.MinimumSize = new System.Drawing.Size(80, 23);
            this.buttonPreviuos.Name = "buttonPreviuos";
            this.buttonPreviuos.Size = new System.Drawing.Size(80, 23);
            this.buttonPreviuos.TabIndex = 4;
            this.buttonPreviuos.Text = "Previous";
            this.buttonPreviuos.UseVisualStyleBackColor = true;
            this.buttonPreviuos.Click += new System.EventHandler(this.buttonPreviuos_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.dataGridViewFileList);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.dataReader);
            this.splitContainer1.Size = new System.Drawing.Size(1150, 456);
            this.splitContainer1.SplitterDistance = 221;
            this.splitContainer1.TabIndex = 11;
            // 
            // dataGridViewFileList
            // 
            this.dataGridViewFileList.AllowUserToAddRows = false;
            this.dataGridViewFileList.AllowUserToDeleteRows = false;
            this.dataGridViewFileList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridViewFileList.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridViewFileList.BackgroundColor = System.Drawing.Color.White;
            this.dataGridViewFileList.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleVertical;
            this.dataGridViewFileList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dataGridViewFileList.Location = new System.Drawing.Point(12, 37);
            this.dataGridViewFileList.MultiSelect = false;
            this.dataGridViewFileList.Name = "dataGridViewFileList";
            this.dataGridViewFileList.ReadOnly = true;
            this.dataGridViewFileList.RowHeadersVisible = false;
            this.dataGridViewFileList.Size = new System.Drawing.Size(206, 377);
            this.dataGridViewFileList.TabIndex = 0;
            this.dataGridViewFileList.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dataGridViewFileList.ColumnHeadersVisible = false;
            this.dataGridViewFileList.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewFileList_CellClick);
            this.dataGridViewFileList.SelectionChanged += new System.EventHandler(this.dataGridViewFileList_SelectionChanged);
            // 
            // GeneralParameterCreatorFormWithWizzard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1150, 456);
            this.Controls.Add(this.splitContainer1);
            this.Name = "GeneralParameterCreatorFormWithWizzard";
            this.ShowIcon = false;
            this.Text = "RoomsDataReaderForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DataReaderForm_FormClosing);
            this.Load += new System.EventHandler(this.DataReaderForm_Load);
            this.tableLayoutPanelOKCancel.ResumeLayout(false);
            this.tableLayoutPanelOKCancel.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewFileList)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion Windows Form Designer generated code
    }
}
