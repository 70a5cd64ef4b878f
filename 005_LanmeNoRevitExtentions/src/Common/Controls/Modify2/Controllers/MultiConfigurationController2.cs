/*
 * Manages named, saved configurations for an element browser. Each configuration is a pair of XML
 * files kept in a per-category subfolder of the configuration folder: a selected-parameters file
 * with the FilePrefix prefix and a grouping file with the FilePrefixGroup prefix. InitController
 * connects the controller to the browser, reads the names of the browser's working files and
 * builds a toolbar row with a combo box, Save as, Save, Rename and Delete buttons and an optional
 * formulas check box. Saving copies the working files into the configuration folder. Choosing an
 * item copies the chosen pair back over the working files and asks the parent form to close and
 * refresh. IsLoaded gates the combo box handler so that programmatic selection changes don't
 * reopen a configuration.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using System.IO;
using System.Data;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;

using LanmeNo.ElementExtentions;
using LanmeNo.MepUtils;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Utilities;
using LanmeNo.Utilities.AppDomainUtils;
using LanmeNo.Revit.Extentions.Common.Forms;
using LanmeNo.Revit.Extentions.Common.Controls.DataSerializations;
using Ac.Mui;
using LanmeNo.Revit.Extentions.Common.Interfaces;

namespace LanmeNo.Revit.Extentions.Common.Controls.Modify2.Controllers
{
    /// <summary>
    /// Construct with the configuration root folder, then call InitController before anything else,
    /// because every other member reads _elementBrowser, which only InitController sets.
    /// </summary>
    public class MultiConfigurationController2
    {

        /// <summary>
        /// Becomes true after RefreshControls finishes building and filling the controls. While it
        /// is false, the combo box handler does nothing and GetActiveConfigurationName and
        /// GetActiveConfigurationUID return an empty string. Code that changes the selection itself
        /// clears this flag first so the handler doesn't copy files and close the form.
        /// </summary>
        public bool IsLoaded = false;
        /// <summary>
        /// Optional and assigned from outside. When it is null, no sort or filter state is saved,
        /// renamed, deleted or applied. Its FromSelection flag is reset whenever a configuration is
        /// saved as new or opened.
        /// </summary>
        public SortFilterController2 SortFilterController = null;
        /// <summary>
        /// Relative name of the browser's working selected-parameters file, taken from the element
        /// controller. It is resolved to a full path through ApplicationData.GetFileName before any
        /// copy.
        /// </summary>
        protected string _selectedParametersFileName;
        public string SelectedParametersFileName
        {
            get { return _selectedParametersFileName; }
            set { _selectedParametersFileName = value; }
        }
        /// <summary>
        /// Relative name of the working grouping file. It is deserialized into
        /// _elementFilterSelected, and SetConfigurationName and SetConfigurationUID stamp it before
        /// it is copied into a saved configuration.
        /// </summary>
        protected string _groupingFileName;
        /// <summary>
        /// Folder name used in place of a category name when the browser's elements span more than
        /// one category. CloseDataRefresh also compares singleCategory against it.
        /// </summary>
        public string _multiCategoryName = "_MultiCategoryConfig";
        /// <summary>
        /// Its ConfigurationName is what SetSavedConfigurationItem matches against the combo box
        /// rows, so it is re-read from the grouping file after every save as and rename.
        /// </summary>
        public ElementFilterSelected _elementFilterSelected = null;
        protected ElementBrowserModify2 _elementBrowser;
        private Autodesk.Revit.UI.UIApplication _uiApp;
        private Autodesk.Revit.DB.Document _document;

        private FormShowData formShowData = null;
        /// <summary>
        /// The constructor replaces this initial value with its argument. The result is combined
        /// with a category name to form the folder that holds the saved files.
        /// </summary>
        protected string _multiConfigurationFolder = "MC";

        /// <summary>
        /// Static, so it is shared by every instance. Together with
        /// ForceDisableCalculateFormulasRefreshCheckBox it decides whether a FormulasController and
        /// the formulas check box are created.
        /// </summary>
        public static bool includeFormulasForCalculatingValue = true;

        public System.Windows.Forms.TableLayoutPanel _tableLayoutPanelTopControls;
        /// <summary>
        /// Holds the combo box in column 0, the four buttons in columns 1 to 4 and the optional
        /// check box in column 5. It is itself placed in column 0 of _tableLayoutPanelTopControls.
        /// </summary>
        public System.Windows.Forms.TableLayoutPanel _tableLayoutPanelConfigurationControls;
        protected string panelTableLayoutControlName = "tlpPanel";
        protected ComboBox _comboBoxSavedConfiguration;
        protected Button _buttonSaveAs;
        protected Button _buttonSave;
        protected Button _buttonRename;
        protected Button _buttonDelete;
        public CheckBox _checkBoxUpdateParametersByFormulas;
        /// <summary>
        /// Relative folder of the active category, set as a side effect of GetSavedConfigurations.
        /// CopyConfigurationFiles(string), SetConfigurationUID and GetActiveConfigurationUID read
        /// it, so they depend on that method having run for the current category.
        /// </summary>
        protected string _folder;
        /// <summary>
        /// Holds the one category name, or _multiCategoryName when there are several. It stays null
        /// when the browser has no categories. It is the key under which SortFilterController
        /// stores its state.
        /// </summary>
        protected string singleCategory;

        /// <summary>  for new modify window </summary>
        public List<ElementInfoCS> AllElements;
        /// <summary>
        /// Filled by InitSelectedElements as a set-based copy of AllElements.
        /// </summary>
        public HashSet<ElementInfoCS> SelectedElements;
        /// <summary>
        /// Optional callback, invoked by RefreshCustomControls with the top panel so that a caller
        /// can add or adjust its own controls after each rebuild.
        /// </summary>
        public Action<System.Windows.Forms.TableLayoutPanel> _refreshControls;

        /// <summary>
        /// Only stores the folder. No controls or files are touched until InitController.
        /// </summary>
        public MultiConfigurationController2(string ConfigurationFolder)
        {
            _multiConfigurationFolder = ConfigurationFolder;
        }
        /// <summary>
        /// When it is true, the FormulasController and the check box are suppressed even if the
        /// static flag is on. It must be set before InitController and RefreshControls, which read
        /// it.
        /// </summary>
        public bool ForceDisableCalculateFormulasRefreshCheckBox = false;

        public FormulasController _formulasController = null;
        /// <summary>
        /// Wires this controller to the browser and reads its working file names. With full set to
        /// true it builds the whole control row. With full set to false it only refills the list
        /// and button states on controls built by an earlier full call. Nothing else happens when
        /// the browser's controller isn't an ElementInfoControlerModify2.
        /// </summary>
        public virtual void InitController(ref ElementBrowserModify2 elementBrowser, bool full = true)
        {
            // The controller is created before RefreshControls runs, so the check box built there
            // has a FormulasController to write into.
            if (!ForceDisableCalculateFormulasRefreshCheckBox && MultiConfigurationController2.includeFormulasForCalculatingValue)
            {
                _formulasController = new FormulasController();
            }

            _elementBrowser = elementBrowser;
            // Back-reference so that the browser can reach this controller.
            _elementBrowser.FormMultiConfigurationController = this;
            var elementControler = _elementBrowser.controler as ElementInfoControlerModify2;
            if (elementControler != null)
            {
                _groupingFileName = elementControler.groupingFileName;
                _selectedParametersFileName = elementControler.selectedParametersFileName;
                _uiApp = _elementBrowser.uiApp;
                _document = _elementBrowser.uiApp.ActiveUIDocument.Document;
                // Reads the working grouping file to learn which saved configuration was last
                // loaded into the working files. SetSavedConfigurationItem preselects that
                // configuration.
                _elementFilterSelected = ApplicationData.DeserializeXml(
                    typeof(ElementFilterSelected), _groupingFileName) as ElementFilterSelected;

                // Category names resolve as follows: ["Walls"] gives "Walls", ["Walls","Doors"]
                // gives "_MultiCategoryConfig", and an empty list leaves singleCategory null, so
                // sort and filter persistence is skipped.
                var strCatNames = _elementBrowser.GetAllElementsCategoriesNames();
                if (strCatNames.Count == 1)
                {
                    singleCategory = strCatNames[0];
                }
                else if (strCatNames.Count > 1)
                {
                    singleCategory = _multiCategoryName;
                }

                if (full)
                {
                    RefreshControls();

                    if (SortFilterController != null)
                    {
                        // Lets the sort/filter controller react when the grid's row filter is set.
                        _elementBrowser.bidBrowser.SetRowFilterEvent +=
                            new BidBrowserModify2.ListOfObjectsEventHandler(SortFilterController.SetRowFilter);

                        // With FromSelection set, the combo box is forced to the placeholder row 0
                        // instead of the configuration matched from the grouping file. The catch
                        // absorbs the failure when the list is empty.
                        if (SortFilterController.FromSelection)
                        {
                            try
                            {
                                _comboBoxSavedConfiguration.SelectedIndex = 0;
                            }
                            catch { }
                        }
                    }
                }
                else
                {
                    SetSavedConfiguration(null, null);
                    SetConfigurationControls();
                }

                return;
            }
        }
        /// <summary>
        /// Only files with this prefix are listed, so each configuration appears once even though
        /// it is stored as two files.
        /// </summary>
        public string FilePrefix = "sp_";
        /// <summary>
        /// Prefix of the grouping half of a saved configuration. GetFiles and
        /// CopyConfigurationFiles pair it with the same name as the FilePrefix file.
        /// </summary>
        public string FilePrefixGroup = "sg_";
        /// <summary>
        /// Builds the configuration row in code and places it into the browser's
        /// "tableLayoutPanel1". If that panel isn't found, nothing is built and IsLoaded stays
        /// false. Any exception during the build is swallowed, and RefreshCustomControls runs in
        /// every case.
        /// </summary>
        public virtual void RefreshControls()
        {
            try
            {
                TableLayoutPanel tbl = GuiControlUtils.GetControlByName(_elementBrowser, "tableLayoutPanel1") as TableLayoutPanel;
                if (tbl != null)
                {
                    tbl.Margin = new Padding(0, 0, 0, 0);
                    tbl.Padding = new Padding(0, 0, 0, 0);

                    _elementBrowser.pnDynamicSection123.Visible = false;

                    _tableLayoutPanelConfigurationControls = new TableLayoutPanel(); ;
                    _tableLayoutPanelConfigurationControls.Name = panelTableLayoutControlName;
                    _tableLayoutPanelTopControls = new TableLayoutPanel();
                    _comboBoxSavedConfiguration = new ComboBox();
                    // Layout is suspended while controls are added and resumed at the end, so the
                    // panels are laid out once rather than after each addition.
                    _tableLayoutPanelTopControls.SuspendLayout();
                    _tableLayoutPanelConfigurationControls.SuspendLayout();
                    // 
                    // comboBoxSavedConfiguration
                    // 
                    _comboBoxSavedConfiguration.Dock = DockStyle.Fill;
                    _comboBoxSavedConfiguration.FormattingEnabled = true;
                    _comboBoxSavedConfiguration.Location = new System.Drawing.Point(0, 0);
                    _comboBoxSavedConfiguration.Name = "comboBoxSavedConfiguration";
                    _comboBoxSavedConfiguration.Size = new System.Drawing.Size(300, 23);
                    _comboBoxSavedConfiguration.TabIndex = 0;
                    _comboBoxSavedConfiguration.Anchor = AnchorStyles.Left;

                    // DropDownList lets the user pick only listed rows, so Text always equals some
                    // row's Files value. DeleteClick relies on this when it uses Text as the
                    // configuration name.
                    _comboBoxSavedConfiguration.DropDownStyle = ComboBoxStyle.DropDownList;
                    // The handler is attached before the data source is bound. On the first build
                    // IsLoaded is still false, so binding and preselection don't open a
                    // configuration.
                    _comboBoxSavedConfiguration.SelectedIndexChanged += comboBoxSavedConfiguration_SelectedIndexChanged;
                    // 
                    // buttonSaveAs
                    // 
                    _buttonSaveAs = new System.Windows.Forms.Button();
                    _buttonSaveAs.Anchor = AnchorStyles.Left;
                    _buttonSaveAs.Location = new System.Drawing.Point(0, 0);
                    _buttonSaveAs.Name = "_buttonSaveAs";
                    _buttonSaveAs.Size = new System.Drawing.Size(64, 23);
                    _buttonSaveAs.MinimumSize = new System.Drawing.Size(64, 23);
                    _buttonSaveAs.TabIndex = 0;
                    // This caption also serves as the title of the name dialog in SaveFileAs.
                    _buttonSaveAs.Text = Localization.GetString("globalCaptionSaveAs"); // "Save as";
                    _buttonSaveAs.UseVisualStyleBackColor = true;
                    _buttonSaveAs.AutoSize = true;
                    _buttonSaveAs.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                    _buttonSaveAs.Click += new System.EventHandler(this.buttonSaveAs_Click);
                    // 
                    // buttonSave
                    // 
                    _buttonSave = new System.Windows.Forms.Button();
                    _buttonSave.Anchor = AnchorStyles.Left;
                    _buttonSave.Location = new System.Drawing.Point(0, 0);
                    _buttonSave.Name = "_buttonSave";
                    _buttonSave.Size = new System.Drawing.Size(64, 23);
                    _buttonSave.MinimumSize = new System.Drawing.Size(64, 23);
                    _buttonSave.TabIndex = 0;
                    _buttonSave.Text = Localization.GetString("globalCaptionSave"); //"Save";
                    _buttonSave.UseVisualStyleBackColor = true;
                    _buttonSave.AutoSize = true;
                    _buttonSave.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                    _buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
                    // 
                    // buttonRename
                    // 
                    _buttonRename = new System.Windows.Forms.Button();
                    _buttonRename.Anchor = AnchorStyles.Left;
                    _buttonRename.Location = new System.Drawing.Point(0, 0);
                    _buttonRename.Name = "_buttonRename";
                    _buttonRename.Size = new System.Drawing.Size(64, 23);
                    _buttonRename.MinimumSize = new System.Drawing.Size(64, 23);
                    _buttonRename.TabIndex = 0;
                    // This caption also serves as the title of the name dialog in RenameClick.
                    _buttonRename.Text = Localization.GetString("globalCaptionRename");//"Rename";
                    _buttonRename.UseVisualStyleBackColor = true;
                    _buttonRename.AutoSize = true;
                    _buttonRename.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                    _buttonRename.Click += new System.EventHandler(this.buttonRename_Click);
                    // 
                    // buttonDelete
                    // 
                    _buttonDelete = new System.Windows.Forms.Button();
                    _buttonDelete.Anchor = AnchorStyles.Left;
                    _buttonDelete.Location = new System.Drawing.Point(0, 0);
                    _buttonDelete.Name = "_buttonDelete";
                    _buttonDelete.Size = new System.Drawing.Size(64, 23);
                    _buttonDelete.MinimumSize = new System.Drawing.Size(64, 23);
                    _buttonDelete.TabIndex = 0;
                    _buttonDelete.Text = Localization.GetString("globalCaptionDelete") ;//"Delete";
                    _buttonDelete.UseVisualStyleBackColor = true;

                    _buttonDelete.AutoSize = true;
                    _buttonDelete.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                    _buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);

                    // The same two flags decide whether _formulasController exists, so the check
                    // box is created only when a controller exists for it to update.
                    if (!ForceDisableCalculateFormulasRefreshCheckBox && MultiConfigurationController2.includeFormulasForCalculatingValue)
                    {
                        _checkBoxUpdateParametersByFormulas = new System.Windows.Forms.CheckBox();
                        _checkBoxUpdateParametersByFormulas.Anchor = AnchorStyles.Left;
                        _checkBoxUpdateParametersByFormulas.AutoSize = true;
                        _checkBoxUpdateParametersByFormulas.Location = new System.Drawing.Point(12, 279);
                        _checkBoxUpdateParametersByFormulas.Name = "checkBoxUpdateParametersByFormulas";
                        _checkBoxUpdateParametersByFormulas.Size = new System.Drawing.Size(134, 17);
                        _checkBoxUpdateParametersByFormulas.TabIndex = 13;
                        _checkBoxUpdateParametersByFormulas.Text = Localization.GetString("checkBoxUpdateParametersByFormulas");
                        _checkBoxUpdateParametersByFormulas.UseVisualStyleBackColor = true;

                        _checkBoxUpdateParametersByFormulas.CheckedChanged += this._checkBoxUpdateParametersByFormulas_CheckedChanged;
                    }
                    // 
                    // tableLayoutPanelConfigurationControls
                    // 
                    _tableLayoutPanelConfigurationControls.AutoSize = true;
                    _tableLayoutPanelConfigurationControls.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                    // ColumnCount follows only the static flag, so it is 6 even when
                    // ForceDisableCalculateFormulasRefreshCheckBox suppresses the sixth column
                    // style and the check box.
                    _tableLayoutPanelConfigurationControls.ColumnCount = !MultiConfigurationController2.includeFormulasForCalculatingValue ? 5 : 6;
                    _tableLayoutPanelConfigurationControls.ColumnStyles.Add(new ColumnStyle());
                    _tableLayoutPanelConfigurationControls.ColumnStyles.Add(new ColumnStyle());
                    _tableLayoutPanelConfigurationControls.ColumnStyles.Add(new ColumnStyle());
                    _tableLayoutPanelConfigurationControls.ColumnStyles.Add(new ColumnStyle());
                    _tableLayoutPanelConfigurationControls.ColumnStyles.Add(new ColumnStyle());

                    if (!ForceDisableCalculateFormulasRefreshCheckBox && MultiConfigurationController2.includeFormulasForCalculatingValue)
                    {
                        _tableLayoutPanelConfigurationControls.ColumnStyles.Add(new ColumnStyle());
                    }

                    _tableLayoutPanelConfigurationControls.Margin = new Padding(0, 0, 0, 0);
                    _tableLayoutPanelConfigurationControls.Padding = new Padding(0, 0, 0, 0);
                    // Positions: combo box at column 0, then Save as, Save, Rename and Delete at
                    // columns 1 to 4, all in row 0.
                    _tableLayoutPanelConfigurationControls.Controls.Add(this._comboBoxSavedConfiguration, 0, 0);
                    _tableLayoutPanelConfigurationControls.Controls.Add(this._buttonSaveAs, 1, 0);
                    _tableLayoutPanelConfigurationControls.Controls.Add(this._buttonSave, 2, 0);
                    _tableLayoutPanelConfigurationControls.Controls.Add(this._buttonRename, 3, 0);
                    _tableLayoutPanelConfigurationControls.Controls.Add(this._buttonDelete, 4, 0);

                    if (!ForceDisableCalculateFormulasRefreshCheckBox && MultiConfigurationController2.includeFormulasForCalculatingValue)
                    {
                        if (_checkBoxUpdateParametersByFormulas != null)
                        {
                            _tableLayoutPanelConfigurationControls.Controls.Add(this._checkBoxUpdateParametersByFormulas, 5, 0);
                        }
                    }
                    // 
                    // tableLayoutPanelTopControls
                    // 
                    _tableLayoutPanelTopControls.AutoSize = true;
                    _tableLayoutPanelTopControls.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                    _tableLayoutPanelTopControls.Dock = DockStyle.Fill;
                    _tableLayoutPanelTopControls.ColumnCount = 6;
                    _tableLayoutPanelTopControls.ColumnStyles.Add(new ColumnStyle());
                    // Column 1 is the only percentage column, so it absorbs the spare width.
                    // Column 0 keeps the configuration row at its auto size, and the controls
                    // placed in columns 2 to 4 sit to its right.
                    _tableLayoutPanelTopControls.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
                    _tableLayoutPanelTopControls.ColumnStyles.Add(new ColumnStyle());
                    _tableLayoutPanelTopControls.ColumnStyles.Add(new ColumnStyle());
                    _tableLayoutPanelTopControls.ColumnStyles.Add(new ColumnStyle());
                    _tableLayoutPanelTopControls.ColumnStyles.Add(new ColumnStyle());
                    _tableLayoutPanelTopControls.Controls.Add(this._tableLayoutPanelConfigurationControls, 0, 0);
                    // An existing browser control is moved into this panel. Adding it to another
                    // Controls collection takes it out of its previous parent.
                    var c = GuiControlUtils.GetControlByName(_elementBrowser, "checkBoxDynamicSectionBox");
                    if (c != null)
                    {
                        c.Dock = DockStyle.Fill;
                        _tableLayoutPanelTopControls.Controls.Add(c, 2, 0);
                    }
                    _elementBrowser.labelNumberOfRows.Dock = DockStyle.Fill;
                    _elementBrowser.labelNumberOfRowsValue.Dock = DockStyle.Fill;
                    _tableLayoutPanelTopControls.Controls.Add(_elementBrowser.labelNumberOfRows, 3, 0);
                    _tableLayoutPanelTopControls.Controls.Add(_elementBrowser.labelNumberOfRowsValue, 4, 0);
                    _tableLayoutPanelTopControls.Location = new System.Drawing.Point(0, 0);
                    _tableLayoutPanelTopControls.Name = "tableLayoutPanelTopControls";
                    _tableLayoutPanelTopControls.RowCount = 1;
                    _tableLayoutPanelTopControls.RowStyles.Add(new RowStyle());
                    _tableLayoutPanelTopControls.Size = new System.Drawing.Size(608, 29);
                    _tableLayoutPanelTopControls.TabIndex = 0;
                    // The finished row goes into cell (0,0) of the browser's layout panel.
                    tbl.Controls.Add(this._tableLayoutPanelTopControls, 0, 0);
                    _tableLayoutPanelConfigurationControls.ResumeLayout(false);
                    _tableLayoutPanelConfigurationControls.PerformLayout();
                    _tableLayoutPanelTopControls.ResumeLayout(false);
                    _tableLayoutPanelTopControls.PerformLayout();

                    // The list is filled and the item matching the grouping file is selected while
                    // IsLoaded is still false, so that selection opens nothing. IsLoaded is set
                    // only after the button states are updated.
                    SetSavedConfiguration();
                    SetConfigurationControls();

                    IsLoaded = true;
                }
            }
            catch (Exception ex)
            {
            }
            // Called outside the try, so custom controls are refreshed even when the build failed.
            // The top panel may then still be null.
            RefreshCustomControls();
        } // !RefreshControls
        /// <summary>
        /// Exceptions thrown by the caller's callback are swallowed here.
        /// </summary>
        public void RefreshCustomControls()
        {
            try
            {
                if (_refreshControls != null)
                {
                    _refreshControls(_tableLayoutPanelTopControls);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Stores the check box state in the loaded formulas and saves them.
        /// OpenFormulasByCurrentSelectedParametersFile sets Checked itself, so this handler also
        /// runs, and saves the same value back, whenever loading changes the box.
        /// </summary>
        private void _checkBoxUpdateParametersByFormulas_CheckedChanged(object sender, EventArgs e)
        {
            if (_formulasController!= null && _formulasController.AvailableFormulasForParameters!=null)
            {
                _formulasController.AvailableFormulasForParameters.automaticRecalculateOnLoad = _checkBoxUpdateParametersByFormulas.Checked;

                SaveFormulasByCurrentSelectedParametersFile();
            }
        }

        /// <summary>
        /// Fills either the given combo box or this controller's own box with saved configurations.
        /// A given category overrides the browser's categories. Only the own box gets the matching
        /// item preselected. All exceptions are swallowed, leaving the box cleared.
        /// </summary>
        public void SetSavedConfiguration(ComboBox comboBox = null, Category category = null)
        {

            try {

                ComboBox theComboBox = _comboBoxSavedConfiguration;
                if (comboBox != null)
                {
                    theComboBox = comboBox;
                }

                // The data source is detached first because a data-bound ComboBox throws when its
                // Items collection is modified.
                theComboBox.DataSource = null;
                theComboBox.Items.Clear();


                // FilePrefix limits the list to selected-parameters files. Each row's Value is the
                // bare configuration name.
                DataTable dt = GetSavedConfigurations(FilePrefix, category);

                // A null table leaves the box empty, for example when the browser has no
                // categories.
                if (dt != null)
                {
                    theComboBox.DataSource = dt.DefaultView;
                    theComboBox.DisplayMember = "Files";
                    theComboBox.ValueMember = "Value";
                }

                if (comboBox == null)
                {

                    // Only the controller's own box follows the working grouping file's
                    // configuration name.
                    SetSavedConfigurationItem();
                }
            

            } catch (Exception ex) { }
        }

        /// <summary>
        /// Selects the first combo box row whose Files text equals
        /// _elementFilterSelected.ConfigurationName. With no match the current selection is left
        /// unchanged. With lockEvent set, IsLoaded is cleared for the duration so the selection
        /// change doesn't open anything.
        /// </summary>
        private void SetSavedConfigurationItem(bool lockEvent = false)
        {
            if (lockEvent)
            {
                IsLoaded = false;
            }
            for (int i = 0, loopTo = _comboBoxSavedConfiguration.Items.Count - 1; i <= loopTo; i++)
            {
                // Example: for rows [placeholder prompt, "A", "B"] and a configuration name of
                // "B", index 2 is selected.
                if ((_comboBoxSavedConfiguration.Items[i] as DataRowView)[_comboBoxSavedConfiguration.DisplayMember].ToString() ==
                    _elementFilterSelected.ConfigurationName)
                {
                    _comboBoxSavedConfiguration.SelectedIndex = i;
                    break;
                }
            }
            if (lockEvent)
            {
                IsLoaded = true;
            }
        }

        /// <summary>
        /// Returns DataSet with all saved configuration
        /// </summary>
        /// <param name="filePrefix">Determines the folder and file prefix ("sp_" - for configurations, "sg_" - for groups)</param>
        /// <returns></returns>
        public DataTable GetSavedConfigurations(string filePrefix, Category category = null)
        {
            // Resolves the active category the same way InitController does, unless a category is
            // passed in. As a side effect it updates _folder, which later opens and UID lookups
            // use.
            try
            {
                string activeCategory = null;
                List<string> strCategoryNames = null;
                if (category != null)
                {
                    activeCategory = category.Name;
                }
                else
                {
                    strCategoryNames = _elementBrowser.GetAllElementsCategoriesNames();

                    if (strCategoryNames.Count == 1)
                    {
                        activeCategory = strCategoryNames[0];
                    }
                    else if (strCategoryNames.Count > 1)
                    {
                        activeCategory = _multiCategoryName;
                    }
                }


                // With no category there is nothing to list, and callers leave the combo box
                // empty.
                if (activeCategory == null)
                {
                    return null;
                }

                _folder = Path.Combine(_multiConfigurationFolder, activeCategory);


                string strFolder = ApplicationData.GetFileName(_folder);

                string[] strFiles = null;
                // A missing folder or a failed listing leaves strFiles null. The table is still
                // built with the placeholder and any default rows.
                try
                {
                    if (!string.IsNullOrWhiteSpace(strFolder))
                    {
                        if (System.IO.Directory.Exists(strFolder))
                        {
                            strFiles = System.IO.Directory.GetFiles(strFolder);
                        }
                    }
                }
                catch { }
                // Create Data Set
                DataTable dt = new DataTable();
                // FullPath is the absolute file path, Files the displayed text and Value the
                // configuration name. User rows leave IsDefault as DBNull.
                dt.Columns.Add("FullPath");
                dt.Columns.Add("Files");
                dt.Columns.Add("Value");
                dt.Columns.Add("IsDefault", typeof(bool));

                string strChoose = Localization.GetString("globalCaptionPleaseSelectConfiguration"); // "Please select configuration";
                // Placeholder row: its Value is DBNull, which SetConfigurationControls,
                // DeleteClick, RenameClick and SaveClick test to recognise "nothing saved
                // selected".
                dt.Rows.Add(new object[] { null, strChoose, null });
                if (_elementBrowser != null)
                {
                    var elementControler = _elementBrowser.controler as ElementInfoControlerModify2;
                    if (elementControler != null)
                    {
                        if (elementControler.DefaultConfiguration != null)
                        {
                            // The element controller may append its own default rows. The
                            // selection handler opens rows with an empty Value and IsDefault true
                            // by their FullPath.
                            elementControler.DefaultConfiguration.AddDefaultConfigurations(ref dt);

                        }
                    }

                }

                // The placeholder row is already present, so this returns null only if
                // AddDefaultConfigurations leaves the table empty.
                if (strFiles == null || strFiles.Length == 0)
                {
                    if (dt.Rows.Count < 1)
                    {
                        return null;
                    }
                }

                if (strFiles != null)
                {
                    foreach (string fileName in strFiles)
                    {
                        try
                        {
                            string strFileName = Path.GetFileName(fileName);
                            // A file name shorter than the prefix makes Substring throw. The
                            // per-file catch then skips that file, as it does any other failing
                            // file.
                            if (strFileName.Substring(0, filePrefix.Length) == filePrefix)
                            {
                                // Example: "sp_Level 1.xml" is listed as "Level 1", while
                                // "sg_Level 1.xml" fails the prefix test and is not listed.
                                string strFileNameCut = Path.GetFileNameWithoutExtension(strFileName).Substring(filePrefix.Length);
                                dt.Rows.Add(new object[] { fileName, strFileNameCut, strFileNameCut });
                            }

                        }
                        catch { }
                    }
                }

                // Return Data Set
                GC.Collect();
                return dt;

            }
            catch (Exception ex)
            {
            }

            return null;
        }


        /// <summary>
        /// Enables the configuration row when exactly one category is present; it never disables it
        /// here. Save, Rename and Delete are disabled while the placeholder (DBNull Value) is
        /// selected. Save as stays enabled in every case.
        /// </summary>
        public void SetConfigurationControls() 
        {
            try
            {
                if (_elementBrowser.GetAllElementsCategoriesNames().Count == 1)
                {
                    _tableLayoutPanelConfigurationControls.Enabled = true;
                }
                DataRowView drv = _comboBoxSavedConfiguration.SelectedItem as DataRowView;
                if (drv != null)
                {
                    if (drv["Value"] is DBNull)
                    {
                        _buttonDelete.Enabled = false;
                        _buttonRename.Enabled = false;
                        _buttonSave.Enabled = false;
                    }
                    else
                    {
                        _buttonDelete.Enabled = true;
                        _buttonRename.Enabled = true;
                        _buttonSave.Enabled = true;
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        private void miSave_Click(object sender, EventArgs e)
        {
            SaveFileAs();
        }

        /// <summary>
        /// Asks for a name, prefilled with the current selection, and proceeds only when
        /// FileNameUtils.IsFileNameValid accepts it. It then copies the working files to new
        /// sp_/sg_ files, adds a combo box row for them and selects it without reopening.
        /// </summary>
        public virtual void SaveFileAs()
        {
            string configurationNEw = null;

            FormGetValue form = new FormGetValue(_buttonSaveAs.Text, typeof(string), Localization.GetString("messageEnterConfigurationName")); // "Enter configuration name");
            SetSelectedValue(ref form);
            if (form.ShowDialog() == DialogResult.OK)
            {
                configurationNEw = form.ReturnValue;
            }
            form.Dispose();


            if (FileNameUtils.IsFileNameValid(configurationNEw, true))
            {
                string hostPathSaveTo;
                string hostIdNameFileSaveTo;
                GetFiles(configurationNEw, out hostPathSaveTo, out hostIdNameFileSaveTo);

                // An existing configuration is never overwritten here. Save handles overwriting
                // the selected one.
                if (File.Exists(hostPathSaveTo))
                {
                    LanmeNo.Revit.Extentions.Utilities.MessageBoxUtilities.ShowText(
                        Localization.GetString("messageConfiguration001", new object[] { configurationNEw }), MessageBoxIcon.Warning); // "Configuration '" + configurationNEw + "' already exists!", MessageBoxIcon.Warning);
                    return;
                }

                var folderToSelectedParameters = ApplicationData.GetFileName(_selectedParametersFileName);
                var folderToGroupingFileName = ApplicationData.GetFileName(_groupingFileName);

                // The working grouping file is stamped with the new name and a fresh GUID before
                // copying, so the saved copy carries them. The working file keeps them too, which
                // lets SetSavedConfigurationItem find the new row after the re-read below.
                ElementFilterSelected.SetConfigurationName(folderToGroupingFileName, configurationNEw);
                ElementFilterSelected.SetConfigurationUID(folderToGroupingFileName, Guid.NewGuid().ToString());

                InputOutputUtilities.CopyFile(folderToSelectedParameters, hostPathSaveTo);
                InputOutputUtilities.CopyFile(folderToGroupingFileName, hostIdNameFileSaveTo);

                if (_formulasController != null)
                {
                    // Formulas belonging to the working parameters file are copied next to the new
                    // saved parameters file.
                    _formulasController.CopyFormulasToApropriateConfigurationBySelectedParametersFile(folderToSelectedParameters, hostPathSaveTo);
                }
                SerializeSortFilterController(configurationNEw);
                if (this.SortFilterController != null)
                {
                    this.SortFilterController.FromSelection = false;
                }
                // IsLoaded is cleared so that adding the row and selecting it don't fire the
                // handler, which would copy the files back and close the form.
                IsLoaded = false;
                AddRow(hostPathSaveTo, configurationNEw);
                _elementFilterSelected = ApplicationData.DeserializeXml(typeof(ElementFilterSelected),
                    _groupingFileName) as ElementFilterSelected;

                SetSavedConfigurationItem();
                SetConfigurationControls();
                IsLoaded = true;
            }
        }

        /// <summary>
        /// Prefills the name dialog with the selected configuration name. The placeholder yields an
        /// empty string, so no default is set.
        /// </summary>
        protected void SetSelectedValue(ref FormGetValue form)
        {
            string selected = GetSelectedValue();
            if (!string.IsNullOrEmpty(selected))
            {
                form.SetDefaultValueString(selected);
            }
        }

        /// <summary>
        /// Returns null when nothing is selected: the NullReferenceException is caught.
        /// </summary>
        protected string GetSelectedValue()
        {
            try
            {
                return _comboBoxSavedConfiguration.SelectedValue.ToString();
            }
            catch (Exception ex)
            { }
            return null;
        }

        /// <summary>
        /// Appends a row to the table behind the combo box's DataView, so the box shows it at the
        /// end of the list. IsDefault is left DBNull, marking it as a user configuration.
        /// </summary>
        private void AddRow(string FullPath, string name)
        {
            try
            {
                DataTable dataTable = (_comboBoxSavedConfiguration.DataSource as DataView).Table;
                DataRow newRow = dataTable.NewRow();
                newRow["FullPath"] = FullPath;
                newRow["Files"] = name;
                newRow["Value"] = name;
                dataTable.Rows.Add(newRow);
            } catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Builds the absolute paths of both files of a named configuration. It recomputes the
        /// category from the browser rather than using _folder. Both outputs stay null when there
        /// is no category or a step throws. Example: root "MC", category "Walls" and name "A" give
        /// GetFileName("MC\Walls\sp_A.xml") and GetFileName("MC\Walls\sg_A.xml").
        /// </summary>
        protected void GetFiles(string configurationName, out string dspFFN, out string dsgFFN)
        {
            dspFFN = null;
            dsgFFN = null;

            try
            {
                
                List<string> strCategoryNames = _elementBrowser.GetAllElementsCategoriesNames();

                string activeCategory = null;
                if (strCategoryNames.Count == 1)
                {
                    activeCategory = strCategoryNames[0];
                }
                else if (strCategoryNames.Count > 1)
                {
                    activeCategory = _multiCategoryName;
                }

                if (activeCategory == null)
                {
                    return;
                }

                var mcFolder = Path.Combine(_multiConfigurationFolder, activeCategory);

                string dspFileNameHost = Path.Combine(mcFolder, FilePrefix + configurationName + ".xml");
                string dsgFileNameHost = Path.Combine(mcFolder, FilePrefixGroup + configurationName + ".xml");

                dspFFN = ApplicationData.GetFileName(dspFileNameHost);
                dsgFFN = ApplicationData.GetFileName(dsgFileNameHost);
            } catch (Exception ex) {             }
        }

        /// <summary>
        /// Opens the chosen configuration only after loading (IsLoaded). It is the one handler here
        /// that shows exceptions to the user instead of swallowing them.
        /// </summary>
        public virtual void comboBoxSavedConfiguration_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (IsLoaded && _comboBoxSavedConfiguration.SelectedValue != null)
                {
                    // While DataSource is assigned before ValueMember is set, SelectedValue is the
                    // row object itself, so the event is ignored.
                    if (_comboBoxSavedConfiguration.SelectedValue is DataRowView)
                    {
                        return;
                    }

                    if (!string.IsNullOrEmpty(_comboBoxSavedConfiguration.SelectedValue.ToString()))
                    {
                        // A non-empty Value means a user configuration, which is opened by name
                        // from _folder.
                        OpenConfiguration1(_comboBoxSavedConfiguration.SelectedValue.ToString());
                    }
                    else
                    {
                        // An empty Value covers both the placeholder and default rows. Only rows
                        // flagged IsDefault are opened, by their full path.
                        var drv = _comboBoxSavedConfiguration.SelectedItem as DataRowView;
                        if (drv != null)
                        {
                            if (drv.Row.GetValueBool("IsDefault"))
                            {
                                OpenConfigurationDefault(drv["FullPath"].ToString());
                            }
                        }

                    }

                    SetConfigurationControls();

                }
            }
            catch (Exception ex)
            {
                MessageBoxUtilities.ShowText(ex.Message, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Copies the saved files over the working ones, then lets the parent form close and reload
        /// with them.
        /// </summary>
        protected void OpenConfiguration1(string configurationName)
        {
            CopyConfigurationFiles(configurationName);

            if (SortFilterController != null)
            {
                this.SortFilterController.FromSelection = false;
            }


            CloseDataRefresh();
        }

        /// <summary>
        /// Copies the saved pair from _folder over the working files, creating the working files
        /// first if they are missing. When formulas are enabled, their files follow the parameters
        /// file and are reloaded, which also updates the check box.
        /// </summary>
        public void CopyConfigurationFiles(string configurationName)
        {
            string dspFileNameHost = Path.Combine(_folder, FilePrefix + configurationName + ".xml");
            string dsgFileNameHost = Path.Combine(_folder, FilePrefixGroup + configurationName + ".xml");

            string dspFFN = ApplicationData.GetFileName(dspFileNameHost);
            string dsgFFN = ApplicationData.GetFileName(dsgFileNameHost);

            string folderToSelectedParameters = ApplicationData.GetFileName(_selectedParametersFileName, ApplicationData.FileExistsAction.CreateIfNotExists);
            string folderToGroupingFileName = ApplicationData.GetFileName(_groupingFileName, ApplicationData.FileExistsAction.CreateIfNotExists);

            InputOutputUtilities.CopyFile(dspFFN, folderToSelectedParameters);
            InputOutputUtilities.CopyFile(dsgFFN, folderToGroupingFileName);

            if (_formulasController != null)
            {
                this._formulasController.CopyFormulasFilesBySelectedParametersFile(dspFFN, folderToSelectedParameters);
                OpenFormulasByCurrentSelectedParametersFile();
            }
        }

        /// <summary>
        /// Variant for an explicit category. The targets are not this controller's working files
        /// but "sp_&lt;category&gt;.xml" and "grouping_sp_&lt;category&gt;.xml". Formulas are
        /// copied but not reloaded.
        /// </summary>
        public void CopyConfigurationFiles(string categoryName, string configurationName)
        {

            string mcFolder = Path.Combine(_multiConfigurationFolder, categoryName);


            string dspFileNameHost = Path.Combine(mcFolder, FilePrefix + configurationName + ".xml");
            string dsgFileNameHost = Path.Combine(mcFolder, FilePrefixGroup + configurationName + ".xml");

            string dspFFN = ApplicationData.GetFileName(dspFileNameHost);
            string dsgFFN = ApplicationData.GetFileName(dsgFileNameHost);

            string dspFileName = FilePrefix + categoryName + ".xml";
            string folderToSelectedParameters = ApplicationData.GetFileName(dspFileName, ApplicationData.FileExistsAction.CreateIfNotExists);


            string dsfFileName = "grouping_" + FilePrefix + categoryName + ".xml"; 
            string folderToGroupingFileName = ApplicationData.GetFileName(dsfFileName, ApplicationData.FileExistsAction.CreateIfNotExists);

            InputOutputUtilities.CopyFile(dspFFN, folderToSelectedParameters);
            InputOutputUtilities.CopyFile(dsgFFN, folderToGroupingFileName);

            if (_formulasController != null)
            {
                this._formulasController.CopyFormulasFilesBySelectedParametersFile(dspFFN, folderToSelectedParameters);
            }
        }
        /// <summary>
        /// A default configuration's grouping file lies beside its parameters file with a
        /// "grouping_" prefix. For example, "...\sp_Walls.xml" pairs with
        /// "...\grouping_sp_Walls.xml". No formulas are copied on this path.
        /// </summary>
        protected void OpenConfigurationDefault(string fileName)
        {
            string dspFFN = fileName;
            string folderName = Path.GetDirectoryName(fileName);
            string gsfFileName = "grouping_" + Path.GetFileName(fileName);
            string gsfFFN = Path.Combine(folderName, gsfFileName);


            string folderToSelectedParameters = ApplicationData.GetFileName(_selectedParametersFileName, ApplicationData.FileExistsAction.CreateIfNotExists);
            string folderToGroupingFileName = ApplicationData.GetFileName(_groupingFileName, ApplicationData.FileExistsAction.CreateIfNotExists);

            InputOutputUtilities.CopyFile(dspFFN, folderToSelectedParameters);
            InputOutputUtilities.CopyFile(gsfFFN, folderToGroupingFileName);

            CloseDataRefresh();
        }

        /// <summary>
        /// Exceptions from SaveFileAs are swallowed here.
        /// </summary>
        private void buttonSaveAs_Click(object sender, EventArgs e)
        {
            try
            {
                SaveFileAs();
            }
            catch (Exception ex)
            {
            }
        }
              
        private void buttonDelete_Click(object sender, EventArgs e)
        {
            DeleteClick();
        }
        /// <summary>
        /// Deletes the selected user configuration: both files, its sort/filter state and its combo
        /// box row. The placeholder is ignored.
        /// </summary>
        public virtual void DeleteClick()
        {
            try
            {
           
                DataRowView drv = _comboBoxSavedConfiguration.SelectedItem as DataRowView;
                if (drv != null)
                {
                    if (drv["Value"] is DBNull)
                    {
                        return;// no default to do anything with default values
                    }
                }
                // The index is taken before the selection moves, so the right DataView row can be
                // removed later. The box is bound to DefaultView, so combo box and view indexes
                // match.
                int currentItemId = _comboBoxSavedConfiguration.SelectedIndex;
                string configurationName = _comboBoxSavedConfiguration.Text;
                string dspFFN;
                string dsgFFN;
                GetFiles(configurationName, out dspFFN, out dsgFFN);

                // The selection moves to the placeholder before the row is removed, so the deleted
                // row is never the selected one.
                _comboBoxSavedConfiguration.SelectedIndex = 0;

                InputOutputUtilities.DeleteFile(dspFFN);
                InputOutputUtilities.DeleteFile(dsgFFN);

                if (SortFilterController != null && !string.IsNullOrEmpty(singleCategory))
                {
                    SortFilterController.Delete(singleCategory, configurationName);
                }

                (_comboBoxSavedConfiguration.DataSource as DataView).Delete(currentItemId);

            } catch (Exception ex) { }
        }

        private void buttonRename_Click(object sender, EventArgs e)
        {
            RenameClick();
        }
        /// <summary>
        /// Renames the selected user configuration. The old saved files are deleted, and the
        /// current working files, stamped with the new name, are copied under the new name. The
        /// saved content becomes the working state, not the old files.
        /// </summary>
        public virtual void RenameClick()
        {
            try {
                // A count under 2 means only the placeholder is listed.
                if (_comboBoxSavedConfiguration.Items.Count < 2)
                    return;

                string configurationName = null;

                DataRowView drv = _comboBoxSavedConfiguration.SelectedItem as DataRowView;
                if (drv["Value"] is DBNull)
                {
                    return;// no default to do anything with default values
                }

                configurationName = drv["Value"].ToString();

                string configurationNEw = null;

                FormGetValue form = new FormGetValue(_buttonRename.Text, typeof(string), Localization.GetString("messageEnterConfigurationName"));
                SetSelectedValue(ref form);
                if (form.ShowDialog() == DialogResult.OK)
                {
                    configurationNEw = form.ReturnValue;
                }
                form.Dispose();


                if (FileNameUtils.IsFileNameValid(configurationNEw, true))
                {
                    string dspFFN;
                    string dsgFFN;
                    GetFiles(configurationName, out dspFFN, out dsgFFN);

                    InputOutputUtilities.DeleteFile(dspFFN);
                    InputOutputUtilities.DeleteFile(dsgFFN);

                    var folderToSelectedParameters = ApplicationData.GetFileName(_selectedParametersFileName);
                    var folderToGroupingFileName = ApplicationData.GetFileName(_groupingFileName);

                    // Stamping the working grouping file lets the re-read below supply the new
                    // name for the row.
                    ElementFilterSelected.SetConfigurationName(folderToGroupingFileName, configurationNEw);


                    GetFiles(configurationNEw, out dspFFN, out dsgFFN);


                    InputOutputUtilities.CopyFile(folderToSelectedParameters, dspFFN);
                    InputOutputUtilities.CopyFile(folderToGroupingFileName, dsgFFN);


                    if (_formulasController != null)
                    {
                        // The formulas file is moved rather than copied to sit beside the renamed
                        // parameters file.
                        _formulasController.MoveFileBySelectedParametersFile(folderToSelectedParameters, dspFFN);
                    }

                    if (SortFilterController != null && !string.IsNullOrEmpty(singleCategory))
                    {
                        SortFilterController.Rename(singleCategory, configurationName, configurationNEw);
                    }


                    _elementFilterSelected = ApplicationData.DeserializeXml(typeof(ElementFilterSelected), _groupingFileName) as ElementFilterSelected;
                    DataRowView drvNew = _comboBoxSavedConfiguration.SelectedItem as DataRowView;
                    // The selected row is updated in place, so its position in the list is kept.
                    drvNew["Files"] = _elementFilterSelected.ConfigurationName;
                    drvNew["Value"] = _elementFilterSelected.ConfigurationName;
                    drvNew["FullPath"] = dspFFN;


                    // The selection is reset and then rematched while IsLoaded is false, so the
                    // renamed row shows as selected without reopening it.
                    IsLoaded = false;
                    _comboBoxSavedConfiguration.SelectedIndex = 0;
                    SetSavedConfigurationItem();
                    IsLoaded = true;
                }
            } catch (Exception ex) { }
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            SaveClick();
        }
        /// <summary>
        /// Overwrites the selected configuration with the current working files. With only the
        /// placeholder listed, or the placeholder selected, it falls back to Save as. Unlike Save
        /// as, it keeps the stored UID and only restamps the name.
        /// </summary>
        public virtual void SaveClick()
        {
            try {
                if (_comboBoxSavedConfiguration.Items.Count < 2)
                {
                    SaveFileAs();
                    return;
                }
                DataRowView drv = _comboBoxSavedConfiguration.SelectedItem as DataRowView;
                if (drv != null)
                {
                    if (drv["Value"] is DBNull)
                    {
                        SaveFileAs();
                        return;
                    }

                    string configurationName = drv["Value"].ToString();

                    string dspFFN;
                    string dsgFFN;
                    GetFiles(configurationName, out dspFFN, out dsgFFN);

                    // The old files are removed before the copy, and any failure is swallowed, so
                    // a failed copy can leave the configuration without files.
                    InputOutputUtilities.DeleteFile(dspFFN);
                    InputOutputUtilities.DeleteFile(dsgFFN);

                    var folderToSelectedParameters = ApplicationData.GetFileName(_selectedParametersFileName);
                    var folderToGroupingFileName = ApplicationData.GetFileName(_groupingFileName);

                    ElementFilterSelected.SetConfigurationName(folderToGroupingFileName, configurationName);

                    InputOutputUtilities.CopyFile(folderToSelectedParameters, dspFFN);
                    InputOutputUtilities.CopyFile(folderToGroupingFileName, dsgFFN);

                    SerializeSortFilterController(_comboBoxSavedConfiguration.SelectedValue.ToString());

                    if (_formulasController != null)
                    {
                        _formulasController.CopyFormulasFilesBySelectedParametersFile(folderToSelectedParameters, dspFFN);
                    }
                }


            } catch (Exception ex) { }
        }


        /// <summary>
        /// Applies the saved sort and filter of the selected configuration to the grid and updates
        /// the row count label. It is skipped when the current view came from a selection or when
        /// no category is known.
        /// </summary>
        public void SetSortFilter()
        {
            if (SortFilterController != null)
            {
                if (SortFilterController.FromSelection)
                {
                    return;
                }
                if (!string.IsNullOrEmpty(singleCategory))
                {
                    try
                    {
                        SortFilterController.SetSortAndFilter(ref _elementBrowser.bidBrowser, singleCategory,
                            _comboBoxSavedConfiguration.SelectedValue.ToString() + ".xml");
                        _elementBrowser.SetRowsCountCallBack(_elementBrowser.bidBrowser.dataGridView.RowCount, null);
                    }
                    catch { }
                }
            }
        }
        /// <summary>
        /// The state is stored under the active category and "&lt;name&gt;.xml", the same key
        /// SetSortFilter reads back.
        /// </summary>
        protected void SerializeSortFilterController(string serializationName)
        {
            if (SortFilterController != null)
            {
                SortFilterController.Serialize(singleCategory, serializationName + ".xml", _elementBrowser.bidBrowser);
            }
        }

        /// <summary>
        /// FromSelection is always reset. Only when the hosting form implements IExitCodes are
        /// Revit elements selected and the form asked to close and refresh. With several categories
        /// all elements are selected, with one category the grid's elements.
        /// </summary>
        public virtual void CloseDataRefresh()
        {
            if (SortFilterController != null)
            {
                SortFilterController.FromSelection = false;
            }
            var exitParent = _elementBrowser.FindForm() as IExitCodes;
            if (exitParent != null)
            {
                if (singleCategory == _multiCategoryName)
                {
                    _elementBrowser.SelectAllElementsInRevit();
                }
                else
                {
                    _elementBrowser.SelectGridViewElementsInRevit();
                }
                exitParent.CloseDataRefresh();
            }
        }

        /// <summary> for new modify window </summary>
        public void InitSelectedElements()
        {
            // Copies every element from AllElements. Entries that the set considers equal collapse
            // into one. A null AllElements throws.
            SelectedElements = new HashSet<ElementInfoCS>();
            foreach (var v in AllElements)
            {
                SelectedElements.Add(v);
            }
        }

        /// <summary>
        /// Returns "" before loading, when nothing is selected (the exception is caught) and for
        /// the placeholder or default rows, whose Value converts to an empty string.
        /// </summary>
        public string GetActiveConfigurationName()
        {
            try
            {
                if (IsLoaded)
                {
                    if (!string.IsNullOrEmpty(_comboBoxSavedConfiguration.SelectedValue.ToString()))
                    {
                        return _comboBoxSavedConfiguration.SelectedValue.ToString();
                    }
                    else
                    {
                        return "";
                    }
                }
            }
            catch(Exception ex) { }
            return "";
        }

        /// <summary>
        /// Writes the UID into the saved sg_ file of the active configuration under _folder, not
        /// into the working grouping file.
        /// </summary>
        public void SetConfigurationUID(string UID)
        {
            try
            {
                string configurationName = GetActiveConfigurationName();
                if (!string.IsNullOrWhiteSpace(configurationName))
                {
                    string groupingFileName = Path.Combine(_folder, FilePrefixGroup + configurationName + ".xml");
                    ElementFilterSelected.SetConfigurationUID(ApplicationData.GetFileName(groupingFileName), UID);
                }
            }
            catch (Exception ex) 
            {
            }
        }

        /// <summary>
        /// Reads the UID from the saved grouping file of the active configuration. It returns ""
        /// before loading, with no active configuration or when reading fails.
        /// </summary>
        public string GetActiveConfigurationUID()
        {
            try
            {
                if (IsLoaded)
                {
                    string configurationName = GetActiveConfigurationName();
                    if (!string.IsNullOrWhiteSpace(configurationName))
                    {
                        string groupingFileName = Path.Combine(_folder, FilePrefixGroup + configurationName + ".xml");
                        return ElementFilterSelected.DeserializeXml(ApplicationData.GetFileName(groupingFileName)).UID;
                    }

                }
            }
            catch(Exception ex) { }

            return "";
        }

        /// <summary>
        /// Loads the formulas that belong to the working parameters file and mirrors their
        /// recalculate-on-load flag into the check box.
        /// </summary>
        internal void OpenFormulasByCurrentSelectedParametersFile()
        {
            if (_formulasController != null)
            {
                this._formulasController.OpenFormulasByCurrentSelectedParametersFile(_selectedParametersFileName);
                if (this._checkBoxUpdateParametersByFormulas != null)
                {
                    if (this._formulasController.AvailableFormulasForParameters != null)
                    {
                        this._checkBoxUpdateParametersByFormulas.Checked = this._formulasController.AvailableFormulasForParameters.automaticRecalculateOnLoad;
                    }
                }
            }
        }

        /// <summary>
        /// Saves the working formulas first, then copies them to the selected saved configuration
        /// so that the saved copy stays current.
        /// </summary>
        internal void SaveFormulasByCurrentSelectedParametersFile()
        {
            if (_formulasController != null)
            {
                _formulasController.SaveFormulas(_selectedParametersFileName);

                CopyFormulasFileToApropriateConfigurationPlace();
            }
        }

        /// <summary>
        /// Runs only while a user configuration is selected. The placeholder and default rows have
        /// no saved parameters file to copy next to.
        /// </summary>
        private void CopyFormulasFileToApropriateConfigurationPlace()
        {
            try
            {
                DataRowView drv = _comboBoxSavedConfiguration.SelectedItem as DataRowView;
                if (drv != null)
                {
                    if (!(drv["Value"] is DBNull))
                    {
                        string configurationName = drv["Value"].ToString();

                        string dspFFN;
                        string dsgFFN;
                        GetFiles(configurationName, out dspFFN, out dsgFFN);

                        var sourceFolderToSelectedParameters = ApplicationData.GetFileName(_selectedParametersFileName);
                        _formulasController.CopyFormulasToApropriateConfigurationBySelectedParametersFile(sourceFolderToSelectedParameters, dspFFN);
                    }
                }
            }
            catch (Exception ex) { }
        }
    }
}
