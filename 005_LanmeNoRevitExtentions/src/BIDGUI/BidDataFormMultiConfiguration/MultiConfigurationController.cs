/*
 * Keeps named setups of a data table's chosen parameters and grouping by copying two working XML
 * files, the selected-parameters file and the grouping file. The copies go to and from
 * per-category folders under application data, named "sp_<name>.xml" and "sg_<name>.xml".
 * InitController reads the working file names from the table's content controller and builds a row
 * of controls: a setup list, Save As, Save, Rename, Delete, and an optional formula-recalculation
 * checkbox. The handlers save the working files out, or copy a stored setup back in and ask the
 * table to reload. Sort/filter state and formulas go along through SortFilterController and
 * FormulasController when those exist. The IsLoaded flag gates the list's selection handler, so
 * code that rebinds or reselects the list clears it first to avoid reopening a setup.
 */
namespace LanmeNo.Revit.Extentions.BIDGUI.BidDataFormMultiConfiguration
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;

    using LanmeNo.Revit.Extentions.BIDGUI.BidDataFormInfoPersistance;
    using LanmeNo.Revit.Extentions.Common.Controls.DataSerializations;
    using LanmeNo.Revit.Extentions.BIDGUI.UserControls;
    using LanmeNo.Revit.Extentions.Common.Controls;
    using LanmeNo.Revit.Extentions.Common.Forms;
    using LanmeNo.Revit.Extentions.Common.Controls.Modify2.Controllers;
    using LanmeNo.Revit.Extentions.Utilities;

    using Ac.Mui;
    using LanmeNo.Utilities;

    /// <summary>
    /// Most members are virtual, so a derived controller can replace initialisation, the click
    /// actions and the CloseDataRefresh hook, which does nothing in this class.
    /// </summary>
    public class MultiConfigurationController
    {
        /// <summary>
        /// Set true only at the end of a successful RefreshControls and after batch reselection.
        /// While it is false, comboBoxSavedConfiguration_SelectedIndexChanged ignores selection
        /// changes, and GetActiveConfigurationName and GetActiveConfigurationUID return an empty
        /// string.
        /// </summary>
        public bool IsLoaded;

        /// <summary>
        /// Optional. When null, sort/filter state is not saved, renamed, deleted or restored with
        /// setups, and the table's row-filter event is not wired.
        /// </summary>
        public SortFilterController SortFilterController;

        /// <summary>
        /// Working selected-parameters file name, resolved through
        /// AppDomainUtils.ApplicationData.GetFileName. The table's current state lives in this
        /// file, and every stored "sp_" file is a copy of it.
        /// </summary>
        protected string _selectedParametersFileName;

        /// <summary>
        /// Working grouping file name. Its copy becomes a setup's "sg_" file, and
        /// ElementFilterSelected stamps the setup name and UID into it before copying.
        /// </summary>
        protected string _groupingFileName;

        /// <summary>
        /// Read from the working grouping file. Its ConfigurationName is what
        /// SetSavedConfigurationItem matches to pick the list entry, so it is re-read after Save As
        /// and Rename restamp the file.
        /// </summary>
        public ElementFilterSelected _elementFilterSelected;

        protected UserControls.UcBidData _bidData;

        private FormShowData formShowData;

        public TableLayoutPanel _tableLayoutPanelTopControls;

        public TableLayoutPanel _tableLayoutPanelConfigurationControls;

        public ComboBox _comboBoxSavedConfiguration;

        protected Button _buttonSaveAs;

        protected Button _buttonSave;

        protected Button _buttonRename;

        protected Button _buttonDelete;

        public CheckBox _checkBoxUpdateParametersByFormulas;

        /// <summary>
        /// Relative folder of the current category's setups, for example "MC\Walls". It is set only
        /// as a side effect of GetSavedConfigurations and is read by CopyConfigurationFiles(string)
        /// and the UID methods, so the list must be filled before those run.
        /// </summary>
        protected string _folder;

        /// <summary>
        /// Key under which sort/filter state is stored: the one shown category, or
        /// _multiCategoryName for several. It stays null with no categories, and then Delete and
        /// Rename skip the sort/filter step.
        /// </summary>
        protected string singleCategory;

        /// <summary>
        /// Used instead of a category name as the setup folder whenever the table shows more than
        /// one category.
        /// </summary>
        public string _multiCategoryName = "_MultiCategoryConfig";

        /// <summary>
        /// Root folder of all setups below application data; the constructor always replaces this
        /// default.
        /// </summary>
        protected string _multiConfigurationFolder = "MC";

        protected string panelTableLayoutControlName = "tlpPanel";

        /// <summary>
        /// Copied from InitController; when false, RefreshControls creates no recalculation
        /// checkbox.
        /// </summary>
        public bool InitFormulaRecalculateCheckBox = true;

        /// <summary>
        /// Optional callback that puts extra controls into the top panel; it receives the panel,
        /// then the column and row to use.
        /// </summary>
        public Action<TableLayoutPanel, int, int> _addSheduleControls;

        public FormulasController _formulasController;

        public string SelectedParametersFileName
        {
            get
            {
                return this._selectedParametersFileName;
            }
            set
            {
                this._selectedParametersFileName = value;
            }
        }

        public MultiConfigurationController(string ConfigurationFolder)
        {
            this._multiConfigurationFolder = ConfigurationFolder;
        }

        /// <summary>
        /// Must run before any other member, since everything reads _bidData.
        /// </summary>
        public virtual void InitController(UserControls.UcBidData ucBidData, bool full = true, bool initFormulaRecalculateCheckBox = true, string configDefaultName = "")
        {
            this._bidData = ucBidData;
            LanmeNo.Revit.Extentions.BIDGUI.BidDataFormInfoPersistance.ElementInfoBidDataController formContentController = ucBidData.FormContentController;
            // Without a content controller the method returns early, leaving no FormulasController
            // and no category key.
            if (formContentController == null)
            {
                return;
            }

            InitFormulaRecalculateCheckBox = initFormulaRecalculateCheckBox;
            // A new FormulasController is created on every call, so formulas loaded earlier are
            // dropped.
            _formulasController = new FormulasController();

            this._groupingFileName = formContentController.groupingFileName;
            this._selectedParametersFileName = formContentController.selectedParametersFileName;
            this._elementFilterSelected = AppDomainUtils.ApplicationData.DeserializeXml(typeof(ElementFilterSelected), this._groupingFileName) as ElementFilterSelected;
            // Same category rule as GetSavedConfigurations and GetFiles: one category gives its
            // own name, several give _multiCategoryName, and none leaves singleCategory unchanged.
            List<string> bidDataCategoryNames = this._bidData.BidDataHolder.GetBidDataCategoryNames();
            if (bidDataCategoryNames.Count == 1)
            {
                this.singleCategory = bidDataCategoryNames[0];
            }
            else if (bidDataCategoryNames.Count > 1)
            {
                this.singleCategory = this._multiCategoryName;
            }
            if (full)
            {
                this.RefreshControls(configDefaultName);
                if (this.SortFilterController != null)
                {
                    // Row-filter changes in the table are forwarded to SortFilterController only
                    // when one was assigned before this call.
                    this._bidData.FilterAndSortControl.SetRowFilterEvent += new InternalFilterAndSortControl.ListOfObjectsEventHandler(this.SortFilterController.SetRowFilter);
                    return;
                }
            }
            else
            {
                // The non-full path only refills the list and button states, so it relies on
                // controls built by an earlier full call; any exception is swallowed inside those
                // methods.
                this.SetSavedConfiguration(null, null, "");
                this.SetConfigurationControls();
            }
        }

        /// <summary>
        /// Builds the setup controls into the table's layout, binds the list and selects the
        /// current setup. It does nothing when no control named "tableLayoutPanelMainControl"
        /// exists. Each call creates new panels and puts them into cell (0, 0) of that layout. Any
        /// exception stops it silently and leaves IsLoaded unchanged.
        /// </summary>
        public virtual void RefreshControls(string defaultConfigName = "")
        {
            try
            {
                TableLayoutPanel tableLayoutMainControl = GuiControlUtils.GetControlByName(this._bidData, "tableLayoutPanelMainControl") as TableLayoutPanel;
                if (tableLayoutMainControl != null)
                {
                    this._tableLayoutPanelTopControls = new TableLayoutPanel();
                    this._tableLayoutPanelConfigurationControls = new TableLayoutPanel();

                    this._tableLayoutPanelConfigurationControls.Name = panelTableLayoutControlName;

                    // Layout is suspended while both panels are filled and resumed only after the
                    // top panel is placed, so sizes are computed once.
                    this._tableLayoutPanelTopControls.SuspendLayout();
                    this._tableLayoutPanelConfigurationControls.SuspendLayout();

                    // combobox
                    this._comboBoxSavedConfiguration = new ComboBox();
                    this._comboBoxSavedConfiguration.Dock = DockStyle.Fill;
                    this._comboBoxSavedConfiguration.FormattingEnabled = true;
                    this._comboBoxSavedConfiguration.Location = new Point(0, 0);
                    this._comboBoxSavedConfiguration.Name = "comboBoxSavedConfiguration";
                    this._comboBoxSavedConfiguration.Size = new Size(300, 23);
                    this._comboBoxSavedConfiguration.Margin = new Padding(0, 3, 3, 3);
                    this._comboBoxSavedConfiguration.TabIndex = 0;
                    this._comboBoxSavedConfiguration.Anchor = AnchorStyles.Left;
                    // DropDownList stops free typing, so Text always equals the shown name of a
                    // bound row, which DeleteClick uses as the setup name.
                    this._comboBoxSavedConfiguration.DropDownStyle = ComboBoxStyle.DropDownList;
                    // The handler fires on every selection change, including changes made while
                    // binding. It acts only while IsLoaded is true, which on a first call happens
                    // only at the end of this method.
                    this._comboBoxSavedConfiguration.SelectedIndexChanged += new EventHandler(this.comboBoxSavedConfiguration_SelectedIndexChanged);

                    // save as
                    this._buttonSaveAs = new Button();
                    this._buttonSaveAs.Anchor = AnchorStyles.Left;
                    this._buttonSaveAs.Location = new Point(0, 0);
                    this._buttonSaveAs.Name = "_buttonSaveAs";
                    this._buttonSaveAs.Size = new Size(64, 23);
                    this._buttonSaveAs.MinimumSize = new Size(64, 23);
                    this._buttonSaveAs.TabIndex = 0;
                    this._buttonSaveAs.Text = Localization.GetString("globalCaptionSaveAs");
                    this._buttonSaveAs.UseVisualStyleBackColor = true;
                    this._buttonSaveAs.AutoSize = true;
                    this._buttonSaveAs.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                    this._buttonSaveAs.Click += new EventHandler(this.buttonSaveAs_Click);

                    // save
                    this._buttonSave = new Button();
                    this._buttonSave.Anchor = AnchorStyles.Left;
                    this._buttonSave.Location = new Point(0, 0);
                    this._buttonSave.Name = "_buttonSave";
                    this._buttonSave.Size = new Size(64, 23);
                    this._buttonSave.MinimumSize = new Size(64, 23);
                    this._buttonSave.TabIndex = 0;
                    this._buttonSave.Text = Localization.GetString("globalCaptionSave");
                    this._buttonSave.UseVisualStyleBackColor = true;
                    this._buttonSave.AutoSize = true;
                    this._buttonSave.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                    this._buttonSave.Click += new EventHandler(this.buttonSave_Click);
                    
                    // rename
                    this._buttonRename = new Button();
                    this._buttonRename.Anchor = AnchorStyles.Left;
                    this._buttonRename.Location = new Point(0, 0);
                    this._buttonRename.Name = "_buttonRename";
                    this._buttonRename.Size = new Size(64, 23);
                    this._buttonRename.MinimumSize = new Size(64, 23);
                    this._buttonRename.TabIndex = 0;
                    this._buttonRename.Text = Localization.GetString("globalCaptionRename");
                    this._buttonRename.UseVisualStyleBackColor = true;
                    this._buttonRename.AutoSize = true;
                    this._buttonRename.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                    this._buttonRename.Click += new EventHandler(this.buttonRename_Click);

                    // delete
                    this._buttonDelete = new Button();
                    this._buttonDelete.Anchor = AnchorStyles.Left;
                    this._buttonDelete.Location = new Point(0, 0);
                    this._buttonDelete.Name = "_buttonDelete";
                    this._buttonDelete.Size = new Size(64, 23);
                    this._buttonDelete.MinimumSize = new Size(64, 23);
                    this._buttonDelete.TabIndex = 0;
                    this._buttonDelete.Text = Localization.GetString("globalCaptionDelete");
                    this._buttonDelete.UseVisualStyleBackColor = true;
                    this._buttonDelete.AutoSize = true;
                    this._buttonDelete.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                    this._buttonDelete.Click += new EventHandler(this.buttonDelete_Click);


                    // _tableLayoutPanelConfigurationControls
                    this._tableLayoutPanelConfigurationControls.AutoSize = true;
                    this._tableLayoutPanelConfigurationControls.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                    // Five auto-sized columns, left to right: list, Save As, Save, Rename, Delete.
                    this._tableLayoutPanelConfigurationControls.ColumnCount = 5;
                    this._tableLayoutPanelConfigurationControls.ColumnStyles.Add(new ColumnStyle());
                    this._tableLayoutPanelConfigurationControls.ColumnStyles.Add(new ColumnStyle());
                    this._tableLayoutPanelConfigurationControls.ColumnStyles.Add(new ColumnStyle());
                    this._tableLayoutPanelConfigurationControls.ColumnStyles.Add(new ColumnStyle());
                    this._tableLayoutPanelConfigurationControls.ColumnStyles.Add(new ColumnStyle());

                    this._tableLayoutPanelConfigurationControls.Margin = new Padding(0, 0, 0, 0);
                    this._tableLayoutPanelConfigurationControls.Padding = new Padding(0, 0, 0, 0);
                    this._tableLayoutPanelConfigurationControls.Controls.Add(this._comboBoxSavedConfiguration, 0, 0);
                    this._tableLayoutPanelConfigurationControls.Controls.Add(this._buttonSaveAs, 1, 0);
                    this._tableLayoutPanelConfigurationControls.Controls.Add(this._buttonSave, 2, 0);
                    this._tableLayoutPanelConfigurationControls.Controls.Add(this._buttonRename, 3, 0);
                    this._tableLayoutPanelConfigurationControls.Controls.Add(this._buttonDelete, 4, 0);

                    // _tableLayoutPanelTopControls
                    this._tableLayoutPanelTopControls.Location = new Point(0, 0);
                    this._tableLayoutPanelTopControls.Name = "tableLayoutPanelTopControls";
                    this._tableLayoutPanelTopControls.RowCount = 1;
                    this._tableLayoutPanelTopControls.RowStyles.Add(new RowStyle());
                    this._tableLayoutPanelTopControls.Size = new Size(608, 29);
                    this._tableLayoutPanelTopControls.TabIndex = 0;
                    this._tableLayoutPanelTopControls.AutoSize = true;
                    this._tableLayoutPanelTopControls.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                    this._tableLayoutPanelTopControls.Dock = DockStyle.Fill;
                    // Column 0 holds the setup controls and column 1 takes the remaining width;
                    // optional columns follow.
                    this._tableLayoutPanelTopControls.ColumnCount = 2;

                    this._tableLayoutPanelTopControls.ColumnStyles.Add(new ColumnStyle());
                    this._tableLayoutPanelTopControls.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));

                    // Example: with the checkbox, the count becomes 3 and the checkbox goes into
                    // column 2. In the full path InitController has just created
                    // _formulasController, so only the flag decides.
                    if (InitFormulaRecalculateCheckBox && _formulasController != null)
                    {
                        this._tableLayoutPanelTopControls.ColumnCount = 3;
                        this._tableLayoutPanelTopControls.ColumnStyles.Add(new ColumnStyle());

                        this._checkBoxUpdateParametersByFormulas = new CheckBox();
                        this._checkBoxUpdateParametersByFormulas.Anchor = AnchorStyles.Left;
                        this._checkBoxUpdateParametersByFormulas.AutoSize = true;
                        this._checkBoxUpdateParametersByFormulas.Location = new Point(12, 279);
                        this._checkBoxUpdateParametersByFormulas.Name = "checkBoxUpdateParametersByFormulas";
                        this._checkBoxUpdateParametersByFormulas.Size = new Size(134, 17);
                        this._checkBoxUpdateParametersByFormulas.TabIndex = 13;
                        this._checkBoxUpdateParametersByFormulas.Text = Localization.GetString("checkBoxUpdateParametersByFormulas");
                        this._checkBoxUpdateParametersByFormulas.UseVisualStyleBackColor = true;
                        this._checkBoxUpdateParametersByFormulas.CheckedChanged += this._checkBoxUpdateParametersByFormulas_CheckedChanged;

                        this._tableLayoutPanelTopControls.Controls.Add(this._checkBoxUpdateParametersByFormulas, this._tableLayoutPanelTopControls.ColumnCount-1, 0);
                    }

                    if (this._addSheduleControls != null)
                    {
                        // The count is 4 whenever a formulas controller exists. With the checkbox,
                        // the callback gets column 3. With the flag off but a formulas controller
                        // present, it also gets column 3 and column 2 has no control. With
                        // neither, it gets column 2.
                        this._tableLayoutPanelTopControls.ColumnCount = this._formulasController != null ? 4 : 3;
                        this._tableLayoutPanelTopControls.ColumnStyles.Add(new ColumnStyle());

                        this._addSheduleControls(this._tableLayoutPanelTopControls, this._tableLayoutPanelTopControls.ColumnCount-1, 0);
                    }


                    this._tableLayoutPanelTopControls.Controls.Add(this._tableLayoutPanelConfigurationControls, 0, 0);

                    tableLayoutMainControl.Controls.Add(this._tableLayoutPanelTopControls, 0, 0);

                    this._tableLayoutPanelConfigurationControls.ResumeLayout(false);
                    this._tableLayoutPanelConfigurationControls.PerformLayout();

                    this._tableLayoutPanelTopControls.ResumeLayout(false);
                    this._tableLayoutPanelTopControls.PerformLayout();

                    // A given default name replaces the caption of the placeholder row at the top
                    // of the list.
                    if (defaultConfigName != "")
                    {
                        this.SetSavedConfiguration(null, null, defaultConfigName);
                    }
                    else
                    {
                        this.SetSavedConfiguration(null, null, "");
                    }

                    // Buttons are set for the entry SetSavedConfiguration just selected.
                    this.SetConfigurationControls();

                    // IsLoaded is set last, so the selection made while binding did not open a
                    // setup.
                    this.IsLoaded = true;
                }
            }
            catch (Exception exception)
            {
            }
        }

        /// <summary>
        /// Stores the checkbox state in the loaded formulas, then writes them to the working file
        /// and to the selected named setup. Setting Checked from code also raises this event when
        /// the value changes, so OpenFormulasByCurrentSelectedParametersFile can start a save.
        /// </summary>
        private void _checkBoxUpdateParametersByFormulas_CheckedChanged(object sender, EventArgs e)
        {

            if (_formulasController != null && _formulasController.AvailableFormulasForParameters != null)
            {
                _formulasController.AvailableFormulasForParameters.automaticRecalculateOnLoad = _checkBoxUpdateParametersByFormulas.Checked;
                SaveFormulasByCurrentSelectedParametersFile();
            }
        }

        /// <summary>
        /// Rebinds a list to stored setups. With no comboBox, the controller's own list is filled
        /// for the table's categories and then the current setup is selected. A given comboBox is
        /// only filled, and a given category picks the folder. Either way GetSavedConfigurations
        /// overwrites _folder. Errors leave the list as far as it got.
        /// </summary>
        public void SetSavedConfiguration(ComboBox comboBox = null, Autodesk.Revit.DB.Category category = null, string configDefaultName = "")
        {
            try
            {
                ComboBox CBSC = this._comboBoxSavedConfiguration;
                if (comboBox != null)
                {
                    CBSC = comboBox;
                }

                // The data source is cleared first because WinForms does not allow Items to change
                // while a data source is bound.
                CBSC.DataSource = null;
                CBSC.Items.Clear();

                // Only "sp_" files list setups; each one's "sg_" partner is found by name when
                // needed.
                DataTable savedConfigurations = this.GetSavedConfigurations("sp_", category, configDefaultName);
                if (savedConfigurations != null)
                {
                    // Binding shows the "Files" column and returns "Value" as SelectedValue. A
                    // null table leaves the list empty.
                    CBSC.DataSource = savedConfigurations.DefaultView;
                    CBSC.DisplayMember = "Files";
                    CBSC.ValueMember = "Value";
                }

                if (comboBox == null)
                {
                    this.SetSavedConfigurationItem(false);
                }
            }
            catch (Exception exception)
            {
            }
        }

        /// <summary>
        /// Selects the first entry whose shown name equals
        /// _elementFilterSelected.ConfigurationName, so that object must be loaded. With no match
        /// the selection is unchanged. lockEvent clears IsLoaded for the loop so the selection
        /// opens nothing, and afterwards sets it true whatever it was before.
        /// </summary>
        private void SetSavedConfigurationItem(bool lockEvent = false)
        {
            if (lockEvent)
            {
                this.IsLoaded = false;
            }
            for (int i = 0; i < this._comboBoxSavedConfiguration.Items.Count; i++)
            {
                if ((this._comboBoxSavedConfiguration.Items[i] as DataRowView)[this._comboBoxSavedConfiguration.DisplayMember].ToString() == this._elementFilterSelected.ConfigurationName)
                {
                    this._comboBoxSavedConfiguration.SelectedIndex = i;
                    break;
                }
            }
            if (lockEvent)
            {
                this.IsLoaded = true;
            }
        }

        /// <summary>
        /// Builds the table behind the setup list. Rows come in this order: a placeholder, then
        /// default setups from the content controller, then one row per file in the category folder
        /// whose name starts with filePrefix. Returns null when no category is found or on an
        /// unexpected error.
        /// </summary>
        public DataTable GetSavedConfigurations(string filePrefix, Autodesk.Revit.DB.Category category = null, string configDefaultName = "")
        {

            try
            {
                string categoryName = null;
                List<string> bidDataCategoryNames = null;

                if (category != null)
                {
                    categoryName = category.Name;
                }
                else
                {
                    bidDataCategoryNames = this._bidData.BidDataHolder.GetBidDataCategoryNames();
                    if (bidDataCategoryNames.Count == 1)
                    {
                        categoryName = bidDataCategoryNames[0];
                    }
                    else if (bidDataCategoryNames.Count > 1)
                    {
                        categoryName = this._multiCategoryName;
                    }
                }

                if (categoryName == null)
                {
                    return null;
                }


                // Example: root "MC" and category "Walls" give "MC\Walls", the folder
                // CopyConfigurationFiles(string) later reads.
                this._folder = Path.Combine(this._multiConfigurationFolder, categoryName);

                string directoryName = AppDomainUtils.ApplicationData.GetFileName(this._folder);
                string[] files = null;
                // A missing or unreadable folder leaves files null, so only the placeholder and
                // default rows are listed.
                try
                {
                    if (!string.IsNullOrWhiteSpace(directoryName) && Directory.Exists(directoryName))
                    {
                        files = Directory.GetFiles(directoryName);
                    }
                }
                catch
                {
                }
                DataTable dataTable = new DataTable();

                dataTable.Columns.Add("FullPath");
                dataTable.Columns.Add("Files");
                dataTable.Columns.Add("Value");
                dataTable.Columns.Add("IsDefault", typeof(bool));

                // The placeholder caption, replaced by configDefaultName when one is given.
                string selGroupOfParameters = Localization.GetString("globalCaptionPleaseSelectGroupOfParameters");
                if(configDefaultName != "")
                {
                    selGroupOfParameters = configDefaultName;
                }
                // FullPath and Value of the placeholder are null, stored as DBNull. The button
                // logic and the handlers use that to tell it from a named setup; IsDefault is also
                // DBNull.
                dataTable.Rows.Add(new object[]
                {
                    null,
                    selGroupOfParameters,
                    null
                });

                if (_bidData != null && _bidData.FormContentController != null && _bidData.FormContentController.DefaultConfiguration != null)
                {
                    // The selection handler opens default rows by FullPath when their Value is
                    // empty and IsDefault is true.
                    _bidData.FormContentController.DefaultConfiguration.AddDefaultConfigurations(ref dataTable);
                }

                if ((files == null || files.Length==0) && (dataTable.Rows.Count < 1))
                {
                    return null;
                }
                if(files != null)
                {
                    foreach (string fileName in files)
                    {
                        try
                        {
                            string nameWithExtension = Path.GetFileName(fileName);
                            // Example with prefix "sp_": "sp_Basic.xml" gives Files and Value
                            // "Basic" and FullPath the full path. "sg_Basic.xml" fails the test,
                            // and a name shorter than the prefix makes Substring throw and is
                            // skipped by the catch.
                            if (nameWithExtension.Substring(0, filePrefix.Length) == filePrefix)
                            {
                                string configurationName = Path.GetFileNameWithoutExtension(nameWithExtension).Substring(filePrefix.Length);
                                dataTable.Rows.Add(new object[]
                                {
                                    fileName,
                                    configurationName,
                                    configurationName
                                });
                            }
                        }
                        catch
                        {
                        }
                    }
                }

                System.GC.Collect();
                return dataTable;
            }
            catch (Exception exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Sets which buttons work for the current selection. The panel is enabled when exactly one
        /// category is shown; this method never disables it. A row whose Value is DBNull, such as
        /// the placeholder, disables Delete, Rename and Save but leaves Save As. No selection
        /// changes nothing.
        /// </summary>
        public void SetConfigurationControls()
        {
            try
            {
                if (this._bidData.BidDataHolder.GetBidDataCategoryNames().Count == 1)
                {
                    this._tableLayoutPanelConfigurationControls.Enabled = true;
                }

                DataRowView dataRowView = this._comboBoxSavedConfiguration.SelectedItem as DataRowView;
                if (dataRowView != null)
                {
                    if (dataRowView["Value"] is DBNull)
                    {
                        this._buttonDelete.Enabled = false;
                        this._buttonRename.Enabled = false;
                        this._buttonSave.Enabled = false;
                    }
                    else
                    {
                        this._buttonDelete.Enabled = true;
                        this._buttonRename.Enabled = true;
                        this._buttonSave.Enabled = true;
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        private void miSave_Click(object sender, EventArgs e)
        {
            this.SaveFileAs();
        }

        /// <summary>
        /// Prompts for a name, prefilled with the current setup name, and stores the working files
        /// as a new setup. The name is used only if FileNameUtils.IsFileNameValid accepts it; a
        /// cancelled dialog leaves it null.
        /// </summary>
        public virtual void SaveFileAs()
        {
            string configurationName = null;
            FormGetValue formGetValue = new FormGetValue(this._buttonSaveAs.Text, typeof(string), Localization.GetString("messageEnterConfigurationName"));
            this.SetSelectedValue(ref formGetValue);
            if (formGetValue.ShowDialog() == DialogResult.OK)
            {
                configurationName = formGetValue.ReturnValue;
            }
            if (FileNameUtils.IsFileNameValid(configurationName, true))
            {
                string parametersFile = null;
                string groupingFile = null;
                this.GetFiles(configurationName, out parametersFile, out groupingFile);
                // Only the "sp_" file is checked. If it exists, a warning is shown and nothing is
                // written.
                if (File.Exists(parametersFile))
                {
                    string key = "messageConfiguration001";
                    object[] args = new string[]
                    {
                        configurationName
                    };
                    MessageBoxUtilities.ShowText(Localization.GetString(key, args), MessageBoxIcon.Warning);
                    return;
                }
                string workingParametersFile = AppDomainUtils.ApplicationData.GetFileName(this._selectedParametersFileName);
                string workingGroupingFile = AppDomainUtils.ApplicationData.GetFileName(this._groupingFileName);
                // The name and a fresh GUID go into the working grouping file before it is copied,
                // so the new "sg_" file and the working file carry the same values.
                ElementFilterSelected.SetConfigurationName(workingGroupingFile, configurationName);
                ElementFilterSelected.SetConfigurationUID(workingGroupingFile, Guid.NewGuid().ToString());
                InputOutputUtilities.CopyFile(workingParametersFile, parametersFile);
                InputOutputUtilities.CopyFile(workingGroupingFile, groupingFile);
                if (_formulasController != null)
                {
                    _formulasController.CopyFormulasToApropriateConfigurationBySelectedParametersFile(workingParametersFile, parametersFile);
                }
                // Sort/filter state is stored as "<name>.xml", and FromSelection is cleared so
                // later SetSortFilter calls use the stored state.
                this.SerializeSortFilterController(configurationName);
                if (this.SortFilterController != null)
                {
                    this.SortFilterController.FromSelection = false;
                }
                // IsLoaded is cleared while the row is added and selected, so the selection does
                // not copy the just-saved files back and reload. The grouping file is re-read
                // first so its new name matches the added row.
                this.IsLoaded = false;
                this.AddRow(parametersFile, configurationName);
                this._elementFilterSelected = (AppDomainUtils.ApplicationData.DeserializeXml(typeof(ElementFilterSelected), (this._groupingFileName)) as ElementFilterSelected);
                this.SetSavedConfigurationItem(false);
                this.SetConfigurationControls();
                this.IsLoaded = true;
            }
        }

        /// <summary>
        /// Prefills the prompt with the current value. Nothing is set for the placeholder, whose
        /// value is empty, or when nothing is selected.
        /// </summary>
        protected void SetSelectedValue(ref FormGetValue form)
        {
            string selectedValue = this.GetSelectedValue();
            if (!string.IsNullOrEmpty(selectedValue))
            {
                form.SetDefaultValueString(selectedValue);
            }
        }

        /// <summary>
        /// With no selected value, ToString throws, the catch absorbs it, and null is returned.
        /// </summary>
        protected string GetSelectedValue()
        {
            try
            {
                return this._comboBoxSavedConfiguration.SelectedValue.ToString();
            }
            catch (Exception ex)
            {
            }
            return null;
        }

        /// <summary>
        /// Appends a row to the table behind the list's DataView, with Files and Value both set to
        /// the name and IsDefault left DBNull. Any failure, such as a list without a bound view,
        /// adds nothing.
        /// </summary>
        private void AddRow(string FullPath, string name)
        {
            try
            {
                DataTable dataTable = (this._comboBoxSavedConfiguration.DataSource as DataView).Table;
                DataRow dataRow = dataTable.NewRow();
                dataRow["FullPath"] = FullPath;
                dataRow["Files"] = name;
                dataRow["Value"] = name;
                dataTable.Rows.Add(dataRow);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Finds the full paths of a setup's two files using the same category rule as
        /// GetSavedConfigurations, not _folder. Example: root "MC", category "Walls" and name
        /// "Basic" give "MC\Walls\sp_Basic.xml" and "MC\Walls\sg_Basic.xml", resolved under
        /// application data. With no category, or on error, both outputs are null.
        /// </summary>
        protected void GetFiles(string configurationName, out string dspFFN, out string dsgFFN)
        {
            dspFFN = null;
            dsgFFN = null;
            try
            {
                List<string> bidDataCategoryNames = this._bidData.BidDataHolder.GetBidDataCategoryNames();
                string categoryName = null;
                if (bidDataCategoryNames.Count == 1)
                {
                    categoryName = bidDataCategoryNames[0];
                }
                else if (bidDataCategoryNames.Count > 1)
                {
                    categoryName = this._multiCategoryName;
                }

                if (categoryName == null)
                    return;

                string foldername = Path.Combine(_multiConfigurationFolder, categoryName);
                string parametersPath = Path.Combine(foldername, "sp_" + configurationName + ".xml");
                string groupingPath = Path.Combine(foldername, "sg_" + configurationName + ".xml");
                dspFFN = AppDomainUtils.ApplicationData.GetFileName(parametersPath);
                dsgFFN = AppDomainUtils.ApplicationData.GetFileName(groupingPath);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Opens the chosen setup when the selection changes, only while IsLoaded. A named setup
        /// with a non-empty Value is copied into the working files and the table reloads. A default
        /// row is copied from its FullPath. Selecting index 0 also clears the table's internal row
        /// filter. Button states follow, and an error is shown.
        /// </summary>
        public virtual void comboBoxSavedConfiguration_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (IsLoaded && this._comboBoxSavedConfiguration.SelectedValue != null)
                {
                    // A DataRowView as SelectedValue means no value column is in effect yet, so
                    // the change is ignored.
                    if (this._comboBoxSavedConfiguration.SelectedValue is DataRowView)
                    {
                        return;
                    }
                    if (!string.IsNullOrEmpty(this._comboBoxSavedConfiguration.SelectedValue.ToString()))
                    {
                        this.OpenConfiguration1(this._comboBoxSavedConfiguration.SelectedValue.ToString());
                        this.UpdateBIDDataBySelectedConfiguration();
                    }
                    else
                    {
                        DataRowView dataRowView = this._comboBoxSavedConfiguration.SelectedItem as DataRowView;
                        if (dataRowView != null && DataSetUtilities.GetValueBool(dataRowView.Row, "IsDefault"))
                        {
                            // Unlike a named setup, no reload is asked for here beyond the
                            // CloseDataRefresh call inside OpenConfigurationDefault.
                            this.OpenConfigurationDefault(dataRowView["FullPath"].ToString());
                        }
                    }
                    if (this._comboBoxSavedConfiguration.SelectedIndex == 0 && this._bidData != null)
                    {
                        this._bidData.ResetInternalRowFilter();
                    }
                    this.SetConfigurationControls();
                }
            }
            catch (Exception ex)
            {
                MessageBoxUtilities.ShowText(ex.Message, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Makes the table re-read the working parameters and grouping files, so it must come after
        /// they are copied.
        /// </summary>
        public void UpdateBIDDataBySelectedConfiguration()
        {
            if (this._bidData != null)
            {
                this._bidData.RefreshBIDDataByReloadingSelectedParametersAndGrouping();
            }
        }

        /// <summary>
        /// Copies the named setup in, then clears FromSelection so SetSortFilter and
        /// GetRowsFilterForCurrentConfiguration use its stored state. Last it calls the
        /// CloseDataRefresh hook.
        /// </summary>
        protected void OpenConfiguration1(string configurationName)
        {
            this.CopyConfigurationFiles(configurationName);
            if (this.SortFilterController != null)
            {
                this.SortFilterController.FromSelection = false;
            }
            this.CloseDataRefresh();
        }

        /// <summary>
        /// Copies the setup's "sp_" and "sg_" files from _folder over the working files, creating
        /// them if needed. It then copies and loads the setup's formulas, which also updates the
        /// checkbox. _folder must already be set by GetSavedConfigurations for the same category.
        /// </summary>
        public void CopyConfigurationFiles(string configurationName)
        {
            string sourceFileName = Path.Combine(this._folder, "sp_" + configurationName + ".xml");
            string groupingName = Path.Combine(this._folder, "sg_" + configurationName + ".xml");
            string sourceFullFileName = AppDomainUtils.ApplicationData.GetFileName(sourceFileName);
            string groupingSourceFullFileName = AppDomainUtils.ApplicationData.GetFileName(groupingName);
            string destFileName = AppDomainUtils.ApplicationData.GetFileName(this._selectedParametersFileName, AppDomainUtils.ApplicationData.FileExistsAction.Create);
            string groupingDestFileName = AppDomainUtils.ApplicationData.GetFileName(this._groupingFileName, AppDomainUtils.ApplicationData.FileExistsAction.Create);
            InputOutputUtilities.CopyFile(sourceFullFileName, destFileName);
            InputOutputUtilities.CopyFile(groupingSourceFullFileName, groupingDestFileName);

            if (_formulasController != null)
            {
                _formulasController.CopyFormulasFilesBySelectedParametersFile(sourceFullFileName, destFileName);
                OpenFormulasByCurrentSelectedParametersFile();
            }
        }

        /// <summary>
        /// Variant for an explicit category that uses neither _folder nor the working file names.
        /// Example: category "Walls" writes "sp_Walls.xml" and "grouping_sp_Walls.xml". Formulas
        /// are copied but not loaded.
        /// </summary>
        public void CopyConfigurationFiles(string categoryName, string configurationName)
        {
            string foldername = Path.Combine(this._multiConfigurationFolder, categoryName);
            string sourceFileName = Path.Combine(foldername, "sp_" + configurationName + ".xml");
            string groupingName = Path.Combine(foldername, "sg_" + configurationName + ".xml");
            string sourceFullFileName = AppDomainUtils.ApplicationData.GetFileName(sourceFileName);
            string groupingSourceFullFileName = AppDomainUtils.ApplicationData.GetFileName(groupingName);
            string fileName = "sp_" + categoryName + ".xml";
            string destFileName = AppDomainUtils.ApplicationData.GetFileName(fileName, AppDomainUtils.ApplicationData.FileExistsAction.Create);
            string groupingDestName = "grouping_" + fileName;
            string groupingDestFileName = AppDomainUtils.ApplicationData.GetFileName(groupingDestName, AppDomainUtils.ApplicationData.FileExistsAction.Create);
            InputOutputUtilities.CopyFile(sourceFullFileName, destFileName);
            InputOutputUtilities.CopyFile(groupingSourceFullFileName, groupingDestFileName);

            if (_formulasController != null)
            {
                _formulasController.CopyFormulasFilesBySelectedParametersFile(sourceFullFileName, destFileName);
            }
        }

        /// <summary>
        /// Opens a default setup from its parameters file path. Its grouping file must sit beside
        /// it with a "grouping_" prefix, so "D\Walls.xml" pairs with "D\grouping_Walls.xml".
        /// Formulas are not copied.
        /// </summary>
        protected void OpenConfigurationDefault(string fileName)
        {
            string sourceFileName = fileName;
            string directoryName = Path.GetDirectoryName(fileName);
            string groupingName = "grouping_" + Path.GetFileName(fileName);
            string groupingSourceFileName = Path.Combine(directoryName, groupingName);
            string destFileName = AppDomainUtils.ApplicationData.GetFileName(this._selectedParametersFileName, AppDomainUtils.ApplicationData.FileExistsAction.Create);
            string groupingDestFileName = AppDomainUtils.ApplicationData.GetFileName(this._groupingFileName, AppDomainUtils.ApplicationData.FileExistsAction.Create);
            InputOutputUtilities.CopyFile(sourceFileName, destFileName);
            InputOutputUtilities.CopyFile(groupingSourceFileName, groupingDestFileName);
            CloseDataRefresh();
        }

        private void buttonSaveAs_Click(object sender, EventArgs e)
        {
            // Any exception from saving is swallowed, so a failed copy shows no message.
            try
            {
                this.SaveFileAs();
            }
            catch (Exception ex)
            {
            }
        }

        private void buttonDelete_Click(object sender, EventArgs e)
        {
            this.DeleteClick();
        }

        /// <summary>
        /// Deletes the selected setup's two files, its sort/filter state and its list row. The
        /// placeholder is never deleted, and the name is taken from the shown text.
        /// </summary>
        public virtual void DeleteClick()
        {
            try
            {
                DataRowView dataRowView = this._comboBoxSavedConfiguration.SelectedItem as DataRowView;
                if (dataRowView != null && dataRowView["Value"] is DBNull)
                {
                    return;
                }
                // Index and name are read before switching to the placeholder, because the switch
                // changes both. With IsLoaded true, the switch runs the selection handler, which
                // clears the row filter and updates the buttons.
                int selectedIndex = this._comboBoxSavedConfiguration.SelectedIndex;
                string configurationName = this._comboBoxSavedConfiguration.Text;
                string path = null;
                string fileName = null;
                this.GetFiles(configurationName, out path, out fileName);
                this._comboBoxSavedConfiguration.SelectedIndex = 0;
                InputOutputUtilities.DeleteFile(path);
                InputOutputUtilities.DeleteFile(fileName);
                if (this.SortFilterController != null && !string.IsNullOrEmpty(this.singleCategory))
                {
                    this.SortFilterController.Delete(this.singleCategory, configurationName);
                }
                (this._comboBoxSavedConfiguration.DataSource as DataView).Delete(selectedIndex);
            }
            catch (Exception ex)
            {
            }
        }

        private void buttonRename_Click(object sender, EventArgs e)
        {
            this.RenameClick();
        }

        /// <summary>
        /// Renames the selected named setup. Fewer than two entries means only the placeholder
        /// exists, so there is nothing to rename.
        /// </summary>
        public virtual void RenameClick()
        {
            try
            {
                if (this._comboBoxSavedConfiguration.Items.Count < 2)
                {
                    return;
                }
                string oldValue = null;
                DataRowView dataRowView = this._comboBoxSavedConfiguration.SelectedItem as DataRowView;
                if (dataRowView["Value"] is DBNull)
                {
                    return;
                }
                oldValue = dataRowView["Value"].ToString();
                string newName = null;
                FormGetValue formGetValue = new FormGetValue(this._buttonRename.Text, typeof(string), Localization.GetString("messageEnterConfigurationName"));
                this.SetSelectedValue(ref formGetValue);
                if (formGetValue.ShowDialog() == DialogResult.OK)
                {
                    newName = formGetValue.ReturnValue;
                }
                // The old files are deleted and the new ones are copied from the current working
                // files. The renamed setup therefore holds the table's present state, not its old
                // stored content. The working grouping file gets the new name first and keeps its
                // UID.
                if (FileNameUtils.IsFileNameValid(newName, true))
                {
                    string sourceFile = null;
                    string groupingFile = null;
                    this.GetFiles(newName, out sourceFile, out groupingFile);
                    if (!string.Equals(newName, oldValue, StringComparison.OrdinalIgnoreCase) && File.Exists(sourceFile))
                    {
                        object[] args = new string[]
                        {
                            newName
                        };
                        MessageBoxUtilities.ShowText(Localization.GetString("messageConfiguration001", args), MessageBoxIcon.Warning);
                        return;
                    }
                    this.GetFiles(oldValue, out string oldSourceFile, out string oldGroupingFile);
                    InputOutputUtilities.DeleteFile(oldSourceFile);
                    InputOutputUtilities.DeleteFile(oldGroupingFile);
                    string workingParametersFile = AppDomainUtils.ApplicationData.GetFileName(this._selectedParametersFileName);
                    string workingGroupingFile = AppDomainUtils.ApplicationData.GetFileName(this._groupingFileName);
                    ElementFilterSelected.SetConfigurationName(workingGroupingFile, newName);
                    InputOutputUtilities.CopyFile(workingParametersFile, sourceFile);
                    InputOutputUtilities.CopyFile(workingGroupingFile, groupingFile);
                    if (_formulasController != null)
                    {
                        _formulasController.MoveFileBySelectedParametersFile(workingParametersFile, sourceFile);
                    }
                    if (this.SortFilterController != null && !string.IsNullOrEmpty(this.singleCategory))
                    {
                        this.SortFilterController.Rename(this.singleCategory, oldValue, newName);
                    }
                    // The row is updated in place from the re-read name. IsLoaded is cleared while
                    // the list moves to the placeholder and back to the renamed row, so no setup
                    // is reopened.
                    this._elementFilterSelected = (AppDomainUtils.ApplicationData.DeserializeXml(typeof(ElementFilterSelected), (this._groupingFileName)) as ElementFilterSelected);
                    DataRowView dataRowView2 = this._comboBoxSavedConfiguration.SelectedItem as DataRowView;
                    dataRowView2["Files"] = this._elementFilterSelected.ConfigurationName;
                    dataRowView2["Value"] = this._elementFilterSelected.ConfigurationName;
                    dataRowView2["FullPath"] = sourceFile;
                    this.IsLoaded = false;
                    this._comboBoxSavedConfiguration.SelectedIndex = 0;
                    this.SetSavedConfigurationItem(false);
                    this.IsLoaded = true;
                }
            }
            catch (Exception ex)
            {
            }
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            this.SaveClick();
        }

        /// <summary>
        /// Overwrites the selected named setup with the working files. It falls back to Save As
        /// when only the placeholder exists or is selected. The name is stamped into the working
        /// grouping file but the UID is kept, and sort/filter state and formulas are saved under
        /// the same name.
        /// </summary>
        public virtual void SaveClick()
        {
            try
            {
                if (this._comboBoxSavedConfiguration.Items.Count < 2)
                {
                    this.SaveFileAs();
                    return;
                }
                DataRowView dataRowView = this._comboBoxSavedConfiguration.SelectedItem as DataRowView;
                if (dataRowView != null)
                {
                    if (dataRowView["Value"] is DBNull)
                    {
                        this.SaveFileAs();
                        return;
                    }
                    string configurationName = dataRowView["Value"].ToString();
                    string path = null;
                    string groupingPath = null;
                    this.GetFiles(configurationName, out path, out groupingPath);
                    InputOutputUtilities.DeleteFile(path);
                    InputOutputUtilities.DeleteFile(groupingPath);
                    string workingParametersFile = AppDomainUtils.ApplicationData.GetFileName(this._selectedParametersFileName);
                    string fileName = AppDomainUtils.ApplicationData.GetFileName(this._groupingFileName);
                    ElementFilterSelected.SetConfigurationName(fileName, configurationName);
                    InputOutputUtilities.CopyFile(workingParametersFile, path);
                    InputOutputUtilities.CopyFile(fileName, groupingPath);
                    this.SerializeSortFilterController(this._comboBoxSavedConfiguration.SelectedValue.ToString());
                    if (_formulasController != null)
                    {
                        _formulasController.CopyFormulasFilesBySelectedParametersFile(workingParametersFile, path);
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Applies the selected setup's stored sort and filter, stored as "&lt;name&gt;.xml" under
        /// singleCategory, for example "Basic.xml". It is skipped while FromSelection is set or
        /// without a category key, and silently on any error such as no selection.
        /// </summary>
        public void SetSortFilter()
        {
            if (this.SortFilterController != null)
            {
                if (this.SortFilterController.FromSelection)
                {
                    return;
                }
                if (!string.IsNullOrEmpty(this.singleCategory))
                {
                    try
                    {
                        this.SortFilterController.SetSortAndFilter(ref this._bidData, this.singleCategory, this._comboBoxSavedConfiguration.SelectedValue.ToString() + ".xml", true);
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Same lookup as SetSortFilter, but calls GetSortAndFilter instead of applying the stored
        /// state.
        /// </summary>
        public void GetRowsFilterForCurrentConfiguration()
        {
            if (this.SortFilterController != null)
            {
                if (this.SortFilterController.FromSelection)
                {
                    return;
                }
                if (!string.IsNullOrEmpty(this.singleCategory))
                {
                    try
                    {
                        this.SortFilterController.GetSortAndFilter(ref this._bidData, this.singleCategory, this._comboBoxSavedConfiguration.SelectedValue.ToString() + ".xml");
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Stores current sort/filter state as "&lt;name&gt;.xml" under singleCategory; it does
        /// nothing without a SortFilterController.
        /// </summary>
        protected void SerializeSortFilterController(string serializationName)
        {
            if (this.SortFilterController != null)
            {
                this.SortFilterController.Serialize(this.singleCategory, serializationName + ".xml", this._bidData);
            }
        }


        /// <summary>
        /// Hook called after a setup's files are copied in. It does nothing here, which is why the
        /// selection handler asks for the reload itself for named setups.
        /// </summary>
        public virtual void CloseDataRefresh()
        {
        }

        /// <summary>
        /// Returns the selected setup's Value. It returns "" for the placeholder, while IsLoaded is
        /// false, or when nothing is selected.
        /// </summary>
        public string GetActiveConfigurationName()
        {
            try
            {
                if (this.IsLoaded)
                {
                    if (!string.IsNullOrEmpty(this._comboBoxSavedConfiguration.SelectedValue.ToString()))
                    {
                        return this._comboBoxSavedConfiguration.SelectedValue.ToString();
                    }
                    return "";
                }
            }
            catch (Exception ex)
            {
            }
            return "";
        }

        /// <summary>
        /// Writes the UID into the active setup's stored "sg_" file in _folder, not into the
        /// working grouping file; the placeholder is left alone.
        /// </summary>
        public void SetConfigurationUID(string UID)
        {
            try
            {
                string activeConfigurationName = this.GetActiveConfigurationName();
                if (!string.IsNullOrWhiteSpace(activeConfigurationName))
                {
                    string groupingName = Path.Combine(this._folder, "sg_" + activeConfigurationName + ".xml");
                    ElementFilterSelected.SetConfigurationUID(AppDomainUtils.ApplicationData.GetFileName(groupingName), UID);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Reads the UID from the active setup's stored "sg_" file. It returns "" when not loaded,
        /// for the placeholder, or on any error.
        /// </summary>
        public string GetActiveConfigurationUID()
        {
            try
            {
                if (this.IsLoaded)
                {
                    string activeConfigurationName = this.GetActiveConfigurationName();
                    if (!string.IsNullOrWhiteSpace(activeConfigurationName))
                    {
                        string text = Path.Combine(this._folder, "sg_" + activeConfigurationName + ".xml");
                        return ElementFilterSelected.DeserializeXml(AppDomainUtils.ApplicationData.GetFileName(text)).UID;
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return "";
        }

        /// <summary>
        /// Loads formulas for the working parameters file and copies their recalculate flag into
        /// the checkbox when one exists.
        /// </summary>
        internal void OpenFormulasByCurrentSelectedParametersFile()
        {
            if (_formulasController != null)
            {
                _formulasController.OpenFormulasByCurrentSelectedParametersFile(this._selectedParametersFileName);
                if (_checkBoxUpdateParametersByFormulas != null && _formulasController.AvailableFormulasForParameters != null)
                {
                    _checkBoxUpdateParametersByFormulas.Checked = _formulasController.AvailableFormulasForParameters.automaticRecalculateOnLoad;
                }
            }
        }

        /// <summary>
        /// Saves formulas for the working parameters file, then copies them to the selected named
        /// setup so the stored setup keeps the change.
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
        /// Acts only for a named row. The target is the setup's "sp_" path from GetFiles, and the
        /// formulas controller places the formula file from it. Errors are swallowed.
        /// </summary>
        private void CopyFormulasFileToApropriateConfigurationPlace()
        {
                try
                {
                    DataRowView dataRowView = this._comboBoxSavedConfiguration.SelectedItem as DataRowView;
                    if (dataRowView != null && !(dataRowView["Value"] is DBNull))
                    {
                        string configurationName = dataRowView["Value"].ToString();
                        string parametersPath = null;
                        string groupingPath = null;
                        this.GetFiles(configurationName, out parametersPath, out groupingPath);

                        string source = AppDomainUtils.ApplicationData.GetFileName(this._selectedParametersFileName);
                        _formulasController.CopyFormulasToApropriateConfigurationBySelectedParametersFile(source, parametersPath);
                    }
                }
                catch (Exception ex)
                {
                }
        }
    }
}
