/*
 * Hosts a bidBrowser grid that lists model elements with one column per parameter, and writes
 * edits back to the elements' parameters. The string constructor runs Init(string), which loads
 * the user's saved column choice from an XML file, adds the two hidden columns and hooks the grid
 * events and context-menu items. One of the data-loading Init overloads then builds a DataTable
 * from the elements, hands it to bidBrowser together with the selected column names and the
 * controller, and creates the element manager on the first call. Every row carries its
 * ElementInfoCS in the hidden "ZALTEZAElementHid" column and the set of parameter names that element
 * owns in "ZALTEZAElementHIDParameters". The cell handlers, copy and paste, copy-value and calculate
 * actions all read these two columns to find the element and decide whether a cell may change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using Ac.Mui;
using LanmeNo.Revit.UnitUtilities;
using Autodesk.Revit.DB;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions.CalculateValue;
using LanmeNo.Revit.Extentions.Common.Forms;
using LanmeNo.Revit.Extentions.Common.Interfaces;
using LanmeNo.Revit.Extentions.Forms;
using LanmeNo.Utilities.AppDomainUtils;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.UI;
using System.Text;

namespace LanmeNo.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// User control that pairs bidBrowser (row 1, spanning both columns) with pnDynamicSection (row
    /// 0) inside tableLayoutPanel1. Most state is public fields that callers may set before or
    /// after Init: the parameter dictionaries and hiddenColumns are rebuilt on every data Init.
    /// selectedParameters and the copy buffer persist between calls.
    /// </summary>
    public class ElementBrowser : UserControl
    {
        #region Init Methods

        /// <summary>
        /// The set handed in by the caller is kept by reference, so adding the elements picked in
        /// the category dialog, or clearing it after the first tree selection, changes the caller's
        /// set too. SetSelectedElements replaces it with a new set.
        /// </summary>
        public HashSet<ElementInfoCS> selectedElements;
        /// <summary>
        /// Reset to a new empty dictionary by each data Init and then filled by the table builder.
        /// The parameter selection form offers its contents as the choosable columns.
        /// </summary>
        public Dictionary<string, ParameterInfo> allParameters;
        /// <summary>
        /// Set only by the main Init overload. It becomes null when the builder throws, and
        /// SetGridMultiLanguage skips header translation for grouping columns while it is null.
        /// </summary>
        public Dictionary<string, ParameterInfo> groupingParameters;
        /// <summary>
        /// Filled by the table builder. DataGridView_DataSourceChanged hides every grid column
        /// whose name is in this set.
        /// </summary>
        public HashSet<string> hiddenColumns;
        /// <summary>
        /// Passed to the table builder only by the overload that takes a host form, which creates
        /// an empty set first when none was assigned. Callers can therefore preset it before
        /// calling that Init.
        /// </summary>
        public HashSet<string> HiddenParameters;
        /// <summary>
        /// Each Init creates it as a copy of allParameters made right after that dictionary was
        /// reset, so it starts empty and is filled by the table builder.
        /// </summary>
        public Dictionary<string, ParameterInfo> commonParameters;
        /// <summary>
        /// Table produced by the most recent successful data Init. GenericButton_Click rebinds this
        /// same table after the column choice changes, and GetDataTable returns it.
        /// </summary>
        public DataTable _dataTable;
        private List<string> _selectedParameters;

        /// <summary>
        /// Names of the grid columns to show, passed to every bidBrowser.Init call. It is null
        /// until Init(string) or a caller assigns it. AddSpecialColumns appends the two hidden
        /// column names to it in place.
        /// </summary>
        public List<string> selectedParameters
        {
            get { return _selectedParameters; }
            set { _selectedParameters = value; }
        }

        /// <summary>
        /// Created by the first data Init that finds it null and reused afterwards, so later Init
        /// calls keep the same manager and dynamic section panel. The delete event handlers require
        /// it to exist.
        /// </summary>
        public BidBrowserElementManager _bem;
        public UIApplication uiApp;
        /// <summary>
        /// Each data Init adds the categories of its elements here without clearing the set first,
        /// so names from earlier calls stay in it.
        /// </summary>
        public HashSet<string> CategoryNames = new HashSet<string>();
        /// <summary>
        /// Becomes " - " plus the category name when exactly one category has been collected, and
        /// an empty string for several. With no elements it keeps its previous value.
        /// </summary>
        public string CategoryName = string.Empty;

        /// <summary>
        /// Documents, elements and categories kept for the InitNew and InitData path and for the
        /// category button. _allElements stays null until InitNew runs.
        /// </summary>
        protected List<Document> _allDocuments;
        protected List<ElementInfoCS> _allElements;
        protected List<Category> _selectedCategories;
        protected List<ParameterInfo> _selectedParametersInfoList;
        /// <summary>
        /// Name of the XML file that stores the column choice. When it is null or empty, Save and
        /// Load fall back to "SelectedParameters.xml".
        /// </summary>
        private string _specifiedParametersFileName;
        protected bool ConfigureGroupingOK;
        /// <summary>
        /// The context-menu items below are created and added to the grid menu by Init(string).
        /// They stay null until it runs, and GridContextMenu_Opening uses miPaste, miCalculateValue
        /// and menuItemCopyValue without null checks.
        /// </summary>
        protected ToolStripMenuItem miCalculateValue;
        protected ToolStripMenuItem miCopy;
        protected ToolStripMenuItem miDefineConnections;
        protected ToolStripMenuItem miPaste;
        protected ToolStripMenuItem menuItemCopyValue;
        /// <summary>
        /// Snapshot of the rows in the grid, taken just before bidBrowser reconfigures.
        /// bidBrowser_AfterConfigure uses it to restore the same row filter.
        /// </summary>
        private HashSet<ElementInfoCS> selectedElementsFromCurrentGridView;
        /// <summary>
        /// Row-count panel and its labels, built by CreateLabelForRowCount when the main Init is
        /// called with includeCounter.
        /// </summary>
        private System.Windows.Forms.Label labelRowCount;
        private System.Windows.Forms.Label labelRowCountValue;
        private TableLayoutPanel tableLayoutPanelCount;
        private System.ComponentModel.IContainer components;

        #region Propertyen    
        /// <summary>
        /// Rows selected when the context menu last opened while every selected element passed
        /// ManageDefineConnectionActivation.
        /// </summary>
        private HashSet<ElementInfoCS> selectedElementsForDefineConnection { get; set; }
        public BidBrowser BidBrowser => bidBrowser;

        /// <summary>
        /// Cast to BidBrowserControler on every bidBrowser.Init call. Init(string) creates a
        /// default controller when it is still null, and the main Init replaces it whenever a
        /// non-null controller is passed.
        /// </summary>
        public ElementInfoControler controler;
        /// <summary>
        /// The designer builds the layout first. Localized control texts are applied only at run
        /// time, because DesignMode is true inside the designer.
        /// </summary>
        public ElementBrowser()
        {
            InitializeComponent();
            if (!DesignMode)
            {
                Localization.SetControlsText(this);
            }
        }

        /// <summary>
        /// Runs the full event and menu setup through Init(string) after the layout exists. The
        /// data-loading Init overloads must be called afterwards to fill the grid.
        /// </summary>
        public ElementBrowser(string specifiedParametersFileName) : this()
        {
            if (!DesignMode)
            {
                Init(specifiedParametersFileName);
            }
        }

        /// <summary>
        /// Forwarded to the table builder by the ElementsToDataTable overloads to decide whether
        /// grouping parameters are added to the table.
        /// </summary>
        public bool AddBidGoupingParameters = true;

        /// <summary>
        /// Same as the form overload below with no category dialog supplied, so an empty element
        /// list opens a new SelectCategoryModify2.
        /// </summary>
        public virtual bool Init(UIApplication uiApp, List<Document> allDocuments, List<ElementInfoCS> elements,
            HashSet<ElementInfoCS> selectedElements)
        {
            return Init(uiApp, allDocuments, elements, selectedElements, (SelectCategoryModify2)null);
        }

        #region Methoden zum Initialisieren BidBroweser in PlayerCalculateSales

        /// <summary>
        /// Builds the table with ElementsToDataTableSpecific, starting from the given dataTable and
        /// the parameters that must stay editable. It opens no category dialog and leaves
        /// CategoryNames untouched, so an empty element list goes straight to the builder.
        /// </summary>
        public bool Init(UIApplication uiApp, List<Document> allDocuments, List<ElementInfoCS> elements,
            HashSet<ElementInfoCS> selectedElements, DataTable dataTable, HashSet<string> notReadOnlySpecificParameters)
        {
            this.uiApp = uiApp;
            this.selectedElements = selectedElements;
            allParameters = new Dictionary<string, ParameterInfo>();
            hiddenColumns = new HashSet<string>();
            commonParameters = new Dictionary<string, ParameterInfo>(allParameters);

            var etdt = new ElementsToDataTableSpecific(false);
            _dataTable = etdt.BuildTable(elements, hiddenColumns, allParameters, commonParameters, allDocuments,
                dataTable,
                notReadOnlySpecificParameters);

            // A null table means the build failed. bidBrowser keeps its previous data and the
            // manager is not created.
            if (_dataTable == null)
            {
                return false;
            }

            bidBrowser.Init(uiApp, _dataTable, selectedParameters, (BidBrowserControler)controler);
            // The element manager is created once per control. It is bound to bidBrowser, the
            // hidden element column and pnDynamicSection, and then builds its selection function.
            if (_bem == null)
            {
                _bem = new BidBrowserElementManager(bidBrowser, "ZALTEZAElementHid", uiApp, pnDynamicSection);
                _bem.GenerateElementSelectionFunction();
            }

            return true;
        }

        /// <summary>
        /// Same as the previous overload, but it can replace the stored column choice with
        /// defaultParameters before the grid is bound.
        /// </summary>
        public bool Init(UIApplication uiApp, List<Document> allDocuments, List<ElementInfoCS> elements,
            HashSet<ElementInfoCS> selectedElements, DataTable dataTable, HashSet<string> notReadOnlySpecificParameters,
            List<ParameterInfo> defaultParameters)
        {
            this.uiApp = uiApp;
            this.selectedElements = selectedElements;
            allParameters = new Dictionary<string, ParameterInfo>();
            hiddenColumns = new HashSet<string>();
            commonParameters = new Dictionary<string, ParameterInfo>(allParameters);

            var etdt = new ElementsToDataTableSpecific(false);
            _dataTable = etdt.BuildTable(elements, hiddenColumns, allParameters, commonParameters, allDocuments,
                dataTable,
                notReadOnlySpecificParameters);

            if (_dataTable == null)
            {
                return false;
            }

            // Runs when selectedParameters holds exactly two names, such as only the two hidden
            // columns added by AddSpecialColumns. For example, ["ZALTEZAElementHid",
            // "ZALTEZAElementHIDParameters"] with defaults Mark and Level is saved and reloaded, and
            // becomes a list of four names.
            if (selectedParameters != null && selectedParameters.Count == 2)
            {
                // The defaults overwrite the user's saved file before being read back. The saved
                // choice therefore becomes defaultParameters from this point on.
                this.SaveSelectedParameters(defaultParameters);
                var param = LoadSelectedParameters();
                var nn = new List<string>();
                if (param != null)
                {
                    nn = new List<string>(param.Select(x => x.Name));
                    selectedParameters.AddRange(nn);
                }
            }

            bidBrowser.Init(uiApp, _dataTable, selectedParameters, (BidBrowserControler)controler);
            if (_bem == null)
            {
                _bem = new BidBrowserElementManager(bidBrowser, "ZALTEZAElementHid", uiApp, pnDynamicSection);
                _bem.GenerateElementSelectionFunction();
            }

            return true;
        }

        #region Methoden zum Initialisieren BidBroweser in Excel Export

        /// <summary>
        /// Excel export variant. Its body matches the overload that takes only the category form,
        /// and the extra flag is not read here.
        /// </summary>
        public virtual bool Init(UIApplication uiApp, List<Document> allDocuments, List<ElementInfoCS> elements,
            HashSet<ElementInfoCS> selectedElements, SelectCategoryModify2 form, bool temp)
        {
            this.uiApp = uiApp;
            this.selectedElements = selectedElements;
            allParameters = new Dictionary<string, ParameterInfo>();
            hiddenColumns = new HashSet<string>();
            commonParameters = new Dictionary<string, ParameterInfo>(allParameters);

            ElementsToDataTable etdt = new ElementsToDataTable(false);
            // With no elements the user picks categories in SelectCategoryModify2. On OK the
            // chosen elements replace the list and are added to selectedElements. Any other result
            // returns false before a table is built.
            if (elements.Count == 0)
            {
                {
                    if (form == null)
                    {
                        form = new SelectCategoryModify2(uiApp);
                    }

                    form.ShowDialog();

                    if (form.DialogResult == DialogResult.OK)
                    {
                        elements = form.CategoryElements;

                        foreach (var el in elements)
                        {
                            selectedElements.Add(el);
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            // Collects category names so CategoryName can give a one-category grid a title suffix.
            for (int i = 0; i < elements.Count; i++)
            {
                CategoryNames.Add(elements[i].Category);
            }

            if (CategoryNames.Count == 1)
            {
                CategoryName = " - " + CategoryNames.ElementAt(0);
            }
            else if (CategoryNames.Count > 1)
            {
                CategoryName = "";
            }

            // The builder fills allParameters, commonParameters and hiddenColumns through its
            // arguments. AddBidGoupingParameters decides whether grouping columns are included.
            _dataTable = etdt.BuildTable(elements, hiddenColumns, ref allParameters, ref commonParameters, allDocuments,
                AddBidGoupingParameters);

            if (_dataTable == null)
            {
                return false;
            }

            bidBrowser.Init(uiApp, _dataTable, selectedParameters, (BidBrowserControler)controler);
            if (_bem == null)
            {
                _bem = new BidBrowserElementManager(bidBrowser, "ZALTEZAElementHid", uiApp, pnDynamicSection);
                _bem.GenerateElementSelectionFunction();
            }

            return true;
        }

        #endregion

        /// <summary>
        /// Category-dialog variant without a controller. It repeats the main overload's steps
        /// except for grouping parameters, the counter and tree sorting.
        /// </summary>
        public virtual bool Init(UIApplication uiApp, List<Document> allDocuments, List<ElementInfoCS> elements,
            HashSet<ElementInfoCS> selectedElements, SelectCategoryModify2 form)
        {
            this.uiApp = uiApp;
            this.selectedElements = selectedElements;
            allParameters = new Dictionary<string, ParameterInfo>();
            hiddenColumns = new HashSet<string>();
            commonParameters = new Dictionary<string, ParameterInfo>(allParameters);

            ElementsToDataTable etdt = new ElementsToDataTable(false);
            if (elements.Count == 0)
            {
                {
                    if (form == null)
                    {
                        form = new SelectCategoryModify2(uiApp);
                    }

                    form.ShowDialog();

                    if (form.DialogResult == DialogResult.OK)
                    {
                        elements = form.CategoryElements;

                        foreach (var el in elements)
                        {
                            selectedElements.Add(el);
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            for (int i = 0; i < elements.Count; i++)
            {
                CategoryNames.Add(elements[i].Category);
            }

            if (CategoryNames.Count == 1)
            {
                CategoryName = " - " + CategoryNames.ElementAt(0);
            }
            else if (CategoryNames.Count > 1)
            {
                CategoryName = "";
            }

            _dataTable = etdt.BuildTable(elements, hiddenColumns, ref allParameters, ref commonParameters, allDocuments,
                AddBidGoupingParameters);

            if (_dataTable == null)
            {
                return false;
            }

            bidBrowser.Init(uiApp, _dataTable, selectedParameters, (BidBrowserControler)controler);
            if (_bem == null)
            {
                _bem = new BidBrowserElementManager(bidBrowser, "ZALTEZAElementHid", uiApp, pnDynamicSection);
                _bem.GenerateElementSelectionFunction();
            }

            return true;
        }

        /// <summary>
        /// Main init method LabelRowCount
        /// </summary>
        public virtual bool Init(UIApplication uiApp, List<Document> allDocuments, List<ElementInfoCS> elements,
            HashSet<ElementInfoCS> selectedElements, SelectCategoryModify2 form, ElementInfoControler newControler,
            bool createDynamicSectionBox = true, bool includeCounter = false, bool sortTreeView = false)
        {
            // Main overload. A non-null controller replaces the current one before the grid is
            // bound. Null keeps the controller created by Init(string) or set by the caller.
            if (newControler != null)
            {
                controler = newControler;
            }

            this.uiApp = uiApp;
            this.selectedElements = selectedElements;
            allParameters = new Dictionary<string, ParameterInfo>();
            hiddenColumns = new HashSet<string>();
            commonParameters = new Dictionary<string, ParameterInfo>(allParameters);

            ElementsToDataTable etdt = new ElementsToDataTable(false);
            // An empty element list opens the category dialog, reusing the supplied form when
            // there is one. Cancelling returns false and leaves the grid as it was.
            if (elements.Count == 0)
            {
                {
                    if (form == null)
                    {
                        form = new SelectCategoryModify2(uiApp);
                    }

                    form.ShowDialog();

                    if (form.DialogResult == DialogResult.OK)
                    {
                        elements = form.CategoryElements;

                        foreach (var el in elements)
                        {
                            selectedElements.Add(el);
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            for (int i = 0; i < elements.Count; i++)
            {
                CategoryNames.Add(elements[i].Category);
            }

            // For example, elements from one category such as "Walls" give " - Walls". Elements
            // from two categories give an empty suffix.
            if (CategoryNames.Count == 1)
            {
                CategoryName = " - " + CategoryNames.ElementAt(0);
            }
            else if (CategoryNames.Count > 1)
            {
                CategoryName = "";
            }

            _dataTable = etdt.BuildTable(elements, hiddenColumns, ref allParameters, ref commonParameters, allDocuments,
                AddBidGoupingParameters);
            // The grouping fields are read right after the build. An exception from the builder
            // only leaves groupingParameters null; it does not stop the Init.
            try
            {
                groupingParameters = etdt.GetHidenGroupingFieldParameterInfoRefactor();
            }
            catch
            {
                groupingParameters = null;
            }

            if (_dataTable == null)
            {
                return false;
            }

            // The counter panel is created before bidBrowser.Init, so its DataBindingComplete
            // handler is attached in time to see the first binding.
            if (includeCounter && tableLayoutPanelCount == null)
            {
                CreateLabelForRowCount();
            }

            bidBrowser.Init(uiApp, _dataTable, selectedParameters, (BidBrowserControler)controler, sortTreeView);
            // The manager is created only when none exists and the caller asked for the dynamic
            // section. With createDynamicSectionBox false, pnDynamicSection stays empty.
            if (_bem == null & createDynamicSectionBox)
            {
                _bem = new BidBrowserElementManager(bidBrowser, "ZALTEZAElementHid", uiApp, pnDynamicSection);
                _bem.GenerateElementSelectionFunction();
            }

            return true;
        }

        #region Dynamische label von Anzahl von Row's erstellen

        public TableLayoutPanel TableLayoutPanelCount { get => tableLayoutPanelCount; set => tableLayoutPanelCount = value; }
        public System.Windows.Forms.Label LabelRowCount { get => labelRowCount; set => labelRowCount = value; }

        /// <summary>
        /// Creates dynamical Label, where the Row's Count is going to be displayed.
        /// </summary>
        public void CreateLabelForRowCount()
        {
            // Builds a two-column panel, showing a caption and the current row count, and puts it
            // in tableLayoutPanel1. Any exception is swallowed and leaves the control without a
            // counter.
            try
            {
                // The count label is refreshed after every data binding of the grid, including
                // rebinding after a filter or a column change.
                bidBrowser.dataGridView.DataBindingComplete += new DataGridViewBindingCompleteEventHandler(dataGridView_DataBindingComplete);

                tableLayoutPanelCount = new TableLayoutPanel();
                labelRowCount = new System.Windows.Forms.Label();
                labelRowCountValue = new System.Windows.Forms.Label();

                // tableLayoutPanelCount
                // 
                this.tableLayoutPanelCount.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Right));
                this.tableLayoutPanelCount.AutoSize = true;
                this.tableLayoutPanelCount.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                this.tableLayoutPanelCount.ColumnCount = 2;
                this.tableLayoutPanelCount.ColumnStyles.Add(new ColumnStyle());
                this.tableLayoutPanelCount.ColumnStyles.Add(new ColumnStyle());
                this.tableLayoutPanelCount.Controls.Add(this.labelRowCount, 0, 0);
                this.tableLayoutPanelCount.Controls.Add(this.labelRowCountValue, 1, 0);
                this.tableLayoutPanelCount.Location = new System.Drawing.Point(322, 68);
                this.tableLayoutPanelCount.Name = "tableLayoutPanelCount";
                this.tableLayoutPanelCount.RowCount = 1;
                this.tableLayoutPanelCount.RowStyles.Add(new RowStyle());
                this.tableLayoutPanelCount.Size = new System.Drawing.Size(112, 13);
                this.tableLayoutPanelCount.TabIndex = 1;

                // 
                // labelRowCount
                // 
                this.labelRowCount.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left));
                this.labelRowCount.AutoSize = true;
                this.labelRowCount.Location = new System.Drawing.Point(3, 0);
                this.labelRowCount.Name = "labelRowCount";
                this.labelRowCount.Size = new System.Drawing.Size(86, 13);
                this.labelRowCount.TabIndex = 0;
                this.labelRowCount.Text = Localization.GetString("labelNumberOfRows");

                // 
                // labelRowCountValue
                // 
                this.labelRowCountValue.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left));
                this.labelRowCountValue.AutoSize = true;
                this.labelRowCountValue.Location = new System.Drawing.Point(95, 0);
                this.labelRowCountValue.Name = "labelRowCountValue";
                this.labelRowCountValue.Size = new System.Drawing.Size(13, 13);
                this.labelRowCountValue.TabIndex = 1;
                // Shows zero until the grid raises its first DataBindingComplete.
                this.labelRowCountValue.Text = "0";

                // Column 1, row 0 sits beside pnDynamicSection, which is in column 0 of the same
                // row.
                this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanelCount, 1, 0);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Copies the grid's current Rows.Count into the value label. It does nothing before
        /// CreateLabelForRowCount has created the label, and errors are ignored.
        /// </summary>
        private void dataGridView_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            try
            {
                if (labelRowCountValue != null && bidBrowser.dataGridView.Rows != null)
                {
                    labelRowCountValue.Text = bidBrowser.dataGridView.Rows.Count.ToString();
                }
            }
            catch
            {

            }
        }

        #endregion

        #endregion
        /// <summary>
        /// One-time setup called from the string constructor. The file name is stored first because
        /// LoadSelectedParameters and SaveSelectedParameters pick their file from it. Calling it
        /// twice would attach every handler and add every menu item a second time.
        /// </summary>
        public virtual void Init(string specifiedParametersFileName)
        {
            _specifiedParametersFileName = specifiedParametersFileName;

            if (controler == null)
            {
                controler = new ElementInfoControler();
            }

            // The two generic buttons open the parameter selection and the category selection.
            bidBrowser.GenericButton.Visible = true;
            bidBrowser.GenericButton.Text = Localization.GetString("globalCaptionSelectParameters");
            bidBrowser.GenericButton.Click += GenericButton_Click;

            bidBrowser.GenericButton1.Visible = true;
            bidBrowser.GenericButton1.Text = Localization.GetString("globalCaptionSelectCategories");
            bidBrowser.GenericButton1.Click += GenericButton1_Click;

            // BeforeConfigure snapshots the visible rows and AfterConfigure filters back to them,
            // so reconfiguring the tree keeps the user's row subset.
            bidBrowser.BeforeConfigure += new EventHandler(bidBrowser_BeforeConfigure);
            bidBrowser.AfterConfigure += new EventHandler(bidBrowser_AfterConfigure);


            _selectedParametersInfoList = LoadSelectedParameters();
            // Applies only to the two material file names. If a stored "globalCaptionUValue" entry
            // is named differently from the current language's expected text, the saved choice is
            // reset to the defaults and written back. For example, language "de" with a stored
            // name "U-Value" triggers the reset; languages other than "de" and "en" never do.
            if (_selectedParametersInfoList != null &&
                !string.IsNullOrEmpty(specifiedParametersFileName) &&
                (specifiedParametersFileName.Equals("MaterialsExportSelectedParameters.xml") ||
                 specifiedParametersFileName.Equals("MaterialsSelectedParameters.xml")))
            {
                try
                {
                    var info = _selectedParametersInfoList.Where(pInfo => "globalCaptionUValue".Equals(pInfo.mlCode)).FirstOrDefault();
                    if (info != null)
                    {
                        var nameExist = false;
                        if (Localization.Language.ToLower().Equals("de") && !info.Name.Equals("U-Wert")) nameExist = true;
                        else if (Localization.Language.ToLower().Equals("en") && !info.Name.Equals("U-Value")) nameExist = true;

                        if (nameExist)
                        {
                            _selectedParametersInfoList = DefaultColumnsInitialization(_selectedParametersInfoList);
                            this.SaveSelectedParameters(_selectedParametersInfoList);
                            selectedParameters =
                                new List<string>(_selectedParametersInfoList.Select(x => x.Name));
                        }
                    }

                }
                catch
                {

                }
            }
            // A saved choice supplies the column names. Without one, the defaults (the Mark
            // parameter) are saved first, so the next load finds a file.
            if (_selectedParametersInfoList != null)
            {
                selectedParameters = new List<string>(_selectedParametersInfoList.Select(x => x.Name));
            }
            else
            {
                _selectedParametersInfoList = DefaultColumnsInitialization(_selectedParametersInfoList);
                this.SaveSelectedParameters(_selectedParametersInfoList);
                selectedParameters = new List<string>(_selectedParametersInfoList.Select(x => x.Name));
            }

            // The bidBrowser's change-value item is relabeled and its delete-rows item hidden.
            // These items are looked up by name, so they must already exist in bidBrowser's menu.
            bidBrowser.GridContextMenu.Items["menuItemChangeValue"].Text =
                Localization.GetString("menuItemChangeSelectedParameters");
            bidBrowser.GridContextMenu.Items["menuItemDeleteRows"].Visible = false;

            // These handlers toggle _bem._deleteCompleted around a delete, so they need the
            // manager created by a data Init.
            bidBrowser.BeforeDelete += new EventHandler(bidBrowser_BeforeDelete);
            bidBrowser.AfterDelete += new EventHandler(bidBrowser_AfterDelete);

            // This must run after selectedParameters has been assigned above, because it appends
            // to that list.
            AddSpecialColumns();
            bidBrowser.DataSourceChanged += DataGridView_DataSourceChanged;

            // The tree handler runs once: it filters to selectedElements and then unsubscribes
            // itself.
            bidBrowser.TreeAfterSelect += new EventHandler(bidBrowser_TreeAfterSelect);
            bidBrowser.RowDeleted +=
                new DataRowChangeEventHandler(
                    bidBrowser_RowDeleted);

            // Begin-edit blocks cells the element cannot change, formatting greys them out, and
            // value-changed writes accepted edits to the model.
            bidBrowser.DataGridView.CellValueChanged += DataGridView_CellValueChanged;
            bidBrowser.DataGridView.CellFormatting += DataGridView_CellFormatting;
            bidBrowser.DataGridView.CellBeginEdit += DataGridView_CellBeginEdit;
            bidBrowser.DataGridView.CellDoubleClick += DataGridView_CellDoubleClick;

            // Copy stores references to the selected cells. Ctrl+C works through the shortcut as
            // well as through the menu.
            miCopy = new ToolStripMenuItem();
            miCopy.Name = "miCopy";
            miCopy.Size = new System.Drawing.Size(203, 22);
            miCopy.Text = Localization.GetString("menuItemCopy");
            miCopy.Click += miCopy_Click;
            miCopy.ShortcutKeys = Keys.Control | Keys.C;
            bidBrowser.GridContextMenu.Items.Add(miCopy);

            // Paste is enabled by GridContextMenu_Opening only when one target cell is selected
            // and a copy buffer exists.
            miPaste = new ToolStripMenuItem();
            miPaste.Name = "miPaste";
            miPaste.Size = new System.Drawing.Size(203, 22);
            miPaste.Text = Localization.GetString("menuItemPaste");
            miPaste.Click += miPaste_Click;
            miPaste.ShortcutKeys = Keys.Control | Keys.V;
            bidBrowser.GridContextMenu.Items.Add(miPaste);

            // The enabled state of paste, calculate and copy-value is recomputed each time the
            // menu opens.
            bidBrowser.GridContextMenu.Opening += new System.ComponentModel.CancelEventHandler(GridContextMenu_Opening);

            menuItemCopyValue = new ToolStripMenuItem();
            menuItemCopyValue.Name = "menuItemCopyValue";
            menuItemCopyValue.Size = new System.Drawing.Size(203, 22);
            menuItemCopyValue.Text = Localization.GetString("menuItemCopyValue");
            menuItemCopyValue.Click += new System.EventHandler(this.menuItemCopyValue_Click);
            bidBrowser.GridContextMenu.Items.Add(menuItemCopyValue);

            miCalculateValue = new ToolStripMenuItem();
            miCalculateValue.Name = "miCalculateValue";
            miCalculateValue.Tag = "miCalculateValue";
            miCalculateValue.Size = new System.Drawing.Size(203, 22);
            miCalculateValue.Text = Localization.GetString("menuItemCalculateValue");
            bidBrowser.GridContextMenu.Items.Add(miCalculateValue);
            miCalculateValue.Click += new System.EventHandler(miCalculateValue_Click);
        }

        /// <summary>
        /// Marks the manager's delete as finished. bidBrowser_BeforeDelete clears the flag when a
        /// delete starts.
        /// </summary>
        private void bidBrowser_AfterDelete(object sender, EventArgs e)
        {
            _bem._deleteCompleted = true;
        }

        private void bidBrowser_BeforeDelete(object sender, EventArgs e)
        {
            _bem._deleteCompleted = false;
        }
        #region (extracted from Init and modified)

        /// <summary>
        /// Host-form variant with no category dialog supplied. An empty element list opens a new
        /// SelectCategoryModify2.
        /// </summary>
        public virtual bool Init(System.Windows.Forms.Form form, UIApplication uiApp, List<Document> allDocuments,
            List<ElementInfoCS> elements, HashSet<ElementInfoCS> selectedElements)
        {
            return Init(form, uiApp, allDocuments, elements, selectedElements, (SelectCategoryModify2)null);
        }

        /// <summary>
        /// Like the category-dialog overloads, but it passes HiddenParameters to the builder, lets
        /// the controller adjust the table and builds the element manager with the host form.
        /// </summary>
        public virtual bool Init(System.Windows.Forms.Form form, UIApplication uiApp, List<Document> allDocuments,
            List<ElementInfoCS> elements, HashSet<ElementInfoCS> selectedElements, SelectCategoryModify2 formSelectCategory)
        {
            this.uiApp = uiApp;
            this.selectedElements = selectedElements;
            allParameters = new Dictionary<string, ParameterInfo>();
            hiddenColumns = new HashSet<string>();
            commonParameters = new Dictionary<string, ParameterInfo>(allParameters);

            var etdt = new ElementsToDataTable(false);
            if (elements.Count == 0)
            {
                {
                    if (formSelectCategory == null)
                    {
                        formSelectCategory = new SelectCategoryModify2(uiApp);
                    }

                    formSelectCategory.ShowDialog();

                    if (formSelectCategory.DialogResult == DialogResult.OK)
                    {
                        elements = formSelectCategory.CategoryElements;

                        foreach (var el in elements)
                        {
                            selectedElements.Add(el);
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            if (HiddenParameters == null)
            {
                HiddenParameters = new HashSet<string>();
            }

            _dataTable = etdt.BuildTable(elements, hiddenColumns, HiddenParameters, ref allParameters, ref commonParameters,
                allDocuments, AddBidGoupingParameters);
            if (_dataTable == null)
            {
                return false;
            }

            // A controller that implements IBidBrowserDataProceeder may change the table and
            // allParameters before the grid sees them. Its exceptions are ignored and the
            // unmodified table is used.
            try
            {
                var provider = controler as IBidBrowserDataProceeder;
                provider?.PrepareBidBrowserData(_dataTable, ref allParameters);
            }
            catch (Exception)
            {
            }

            bidBrowser.Init(uiApp, _dataTable, selectedParameters, (BidBrowserControler)controler);
            if (_bem == null)
            {
                _bem = new BidBrowserElementManager(form, bidBrowser, "ZALTEZAElementHid", uiApp,
                    pnDynamicSection);
                _bem.GenerateElementSelectionFunction();
            }

            return true;
        }

        #region //----------------2017-09-21 - nur für Zone(Methode kopiert und modifiziert)------------------------------
        /// <summary>
        /// Rebuilds the grid from _allElements and _allDocuments, which InitNew or the category
        /// button set. Unlike Init, it passes the existing parameter dictionaries and hiddenColumns
        /// to the builder without recreating them first.
        /// </summary>
        protected bool InitData()
        {
            var etdt = new ElementsToDataTable(false);
            _dataTable = etdt.BuildTable(_allElements, hiddenColumns, ref allParameters,
                ref commonParameters, _allDocuments, AddBidGoupingParameters);

            if (_dataTable == null)
            {
                return false;
            }

            bidBrowser.Init(uiApp, _dataTable, selectedParameters, (BidBrowserControler)controler);
            if (_bem == null)
            {
                _bem = new BidBrowserElementManager(bidBrowser, "ZALTEZAElementHid", uiApp, pnDynamicSection);
                _bem.GenerateElementSelectionFunction();
            }

            return true;
        }

        /// <summary>
        /// Shows every category of the active document in a list and collects the elements of the
        /// rows the user selects from allDocuments into elements. It returns true for any result
        /// other than Cancel, even with nothing selected, and leaves elements untouched on Cancel.
        /// </summary>
        protected virtual bool InitFromEmptySelection
            (List<Document> allDocuments, ref List<ElementInfoCS> elements)
        {
            GC.Collect();
            var catList = CollectorUtils.GetAllCategories(uiApp.ActiveUIDocument.Document);
            DataTable data = new DataTable();
            // The first column holds the Category object used to gather elements and is hidden by
            // the first visibility flag. The second shows the category name.
            data.Columns.Add("CategoryElement", typeof(Category));
            data.Columns.Add("Category");
            foreach (var pair in catList)
            {
                data.Rows.Add(new object[] { pair.Value, pair.Key });
            }

            GC.Collect();
            string formCaption = Localization.GetString("globalCaptionSelectCategories");
            string hiddenColumn2 =
                Localization.GetString(
                    "globalCaptionCategory");
            using FormShowData f = new FormShowData(data.DefaultView, formCaption, DataGridViewSelectionMode.FullRowSelect,
                new[] { false, true }, new[] { 10, 300 }, new string[] { "CategoryElement", hiddenColumn2 });
            // When the dialog appears, the categories chosen last time are preselected.
            f.ShowDataAfterShown += FormShowData_FormAfterShown;
            f.ShowDialog();
            if (f.DialogResult != DialogResult.Cancel)
            {
                _selectedCategories = new List<Category>();
                elements = new List<ElementInfoCS>();
                DataGridViewSelectedRowCollection selectedRows = f.dataGrid.SelectedRows;
                if (selectedRows != null)
                {
                    foreach (DataGridViewRow row in selectedRows)
                    {
                        // The category is recorded before its elements are gathered, so it stays
                        // in _selectedCategories even when gathering throws. Such failures are
                        // skipped silently.
                        try
                        {
                            Category c = row.Cells["CategoryElement"].Value as Category;
                            _selectedCategories.Add(c);
                            ElementInfoCS.GetCategoryElementInfoCS(allDocuments, c, ref elements);
                        }
                        catch { }
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Stores documents and elements for InitData and the category button, then builds the
        /// grid. An empty list asks for categories first, and cancelling returns false.
        /// </summary>
        public virtual bool InitNew(UIApplication uiApp, List<Document> allDocuments, List<ElementInfoCS> elements,
            HashSet<ElementInfoCS> selectedElements)
        {
            this.uiApp = uiApp;
            this.selectedElements = selectedElements;
            _allDocuments = allDocuments;
            _selectedCategories = new List<Category>();
            allParameters = new Dictionary<string, ParameterInfo>();
            hiddenColumns = new HashSet<string>();
            commonParameters = new Dictionary<string, ParameterInfo>(allParameters);

            // The dialog opens only for an empty list. When it is cancelled, _allElements keeps
            // its previous value.
            if (elements.Count == 0 && !InitFromEmptySelection(allDocuments, ref elements))
            {
                return false;
            }

            _allElements = elements;
            return InitData();
        }

        /// <summary>
        /// Preselects rows whose category name matches one chosen before, then sets the dialog
        /// width to 300. Nothing changes before the first choice.
        /// </summary>
        protected virtual void FormShowData_FormAfterShown(object sender, EventArgs e)
        {
            if (_selectedCategories != null && _selectedCategories.Count > 0)
            {
                var form = sender as FormShowData;
                if (form != null)
                {
                    foreach (DataGridViewRow row in form.dataGrid.Rows)
                    {
                        Category category = row.Cells["CategoryElement"].Value as Category;
                        if (category != null)
                        {
                            row.Selected = _selectedCategories.Any(c => c.Name == category.Name);
                        }
                    }

                    form.Width = 300;
                }
            }
        }
        #endregion

        /// <summary>
        /// Copies the value of another column into the single selected column for every selected
        /// editable row. The choice list is built from the first row's element and shows the
        /// visible columns whose parameter has the same storage type. A text target accepts every
        /// visible column. GetSelectedColumns().Single() throws unless the selection spans exactly
        /// one column.
        /// </summary>
        private void menuItemCopyValue_Click(object sender, EventArgs e)
        {
            var rows = GetSelectedRows().Where(r => r.ReadOnly == false).ToList();
            var row = rows.FirstOrDefault();
            if (row != null)
            {
                Element el = (GetBoundRow(row)["ZALTEZAElementHid"] as ElementInfoCS).Element;

                Parameter param = ParameterUtilsAc.GetParameter(el, GetSelectedColumns().Single().Name);
                var frm = new FormListSelector(
                    bidBrowser.dataGridView.Columns
                        .Cast<DataGridViewColumn>()
                        .Where(col => col.Visible)
                        .Select(col => new { Name = col.Name, Param = ParameterUtilsAc.GetParameter(el, col.Name) })
                        .Where(p => param.StorageType == StorageType.String ||
                                    (p.Param != null && p.Param.StorageType == param.StorageType))
                        .Select(p => new KeyValuePair<string, object>(p.Name, p.Param))
                        .ToList());
                frm.Text = Localization.GetString("SelectParameterForm");
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    // For a text target the chosen column may have no parameter, so
                    // selectedParameter may be null. That path reads the cell text instead of a
                    // parameter.
                    Parameter selectedParameter = frm.SelectedId as Parameter;
                    String selectedColumn = frm.SelectedText;

                    foreach (var r in rows)
                    {
                        Element rowElement = (GetBoundRow(r)["ZALTEZAElementHid"] as ElementInfoCS).Element;
                        // The target parameter is looked up on each row's own element by
                        // definition name. Rows whose element lacks it are skipped, with no
                        // parameter write and no cell update.
                        Parameter rowParam = ParameterUtilsAc.GetParameter(rowElement, param.Definition.Name);
                        if (rowParam == null) continue;
                        param = rowParam;

                        // A text target receives the source cell's value as text. DBNull becomes
                        // an empty string.
                        if (param.StorageType == StorageType.String)
                        {
                            param.Set(r.Cells[selectedColumn].Value is DBNull
                                ? string.Empty
                                : Convert.ToString(r.Cells[selectedColumn].Value));
                        }
                        else
                        {
                            // Other types read the source parameter from the same row's element
                            // and copy it with the matching getter. If that element has no such
                            // parameter, nothing is written to the model for this row.
                            var sp = ParameterUtilsAc.GetParameter(rowElement, selectedParameter.Definition.Name);
                            switch (sp?.StorageType)
                            {
                                case StorageType.Double:
                                    param.Set(sp.AsDouble());
                                    break;
                                case StorageType.ElementId:
                                    param.Set(sp.AsElementId());
                                    break;
                                case StorageType.Integer:
                                    param.Set(sp.AsInteger());
                                    break;
                                case StorageType.String:
                                    param.Set(sp.AsString());
                                    break;
                            }
                        }

                        // The grid cell is updated as well, and setting it raises
                        // CellValueChanged. That handler writes the cell value to the parameter
                        // once more using its own conversion.
                        r.Cells[param.Definition.Name].Value = r.Cells[selectedColumn].Value;
                    }
                }
            }
        }
        /// <summary>
        /// Returns the DataRow behind a grid row whether the grid is bound directly to rows or
        /// through a DataView. Any other bound item, such as the new-row placeholder, gives null.
        /// </summary>
        public DataRow GetBoundRow(DataGridViewRow row)
        {
            if (row.DataBoundItem is DataRow)
            {
                return row.DataBoundItem as DataRow;
            }
            else if (row.DataBoundItem is DataRowView)
            {
                DataRowView view = row.DataBoundItem as DataRowView;
                if (view != null)
                {
                    return view.Row;
                }
            }

            return null;
        }

        /// <summary>
        /// Reapplies the filter saved by bidBrowser_BeforeConfigure, keeping only rows whose hidden
        /// element is in the snapshot. An empty snapshot leaves every row shown.
        /// </summary>
        protected virtual void bidBrowser_AfterConfigure(object sender, EventArgs e)
        {
            if (selectedElementsFromCurrentGridView != null && selectedElementsFromCurrentGridView.Count > 0)
            {
                bidBrowser.FilterRows(a => { return (selectedElementsFromCurrentGridView.Contains((ElementInfoCS)((DataRow)a)["ZALTEZAElementHid"])); });
            }
        }

        private void bidBrowser_BeforeConfigure(object sender, EventArgs e)
        {
            selectedElementsFromCurrentGridView = GetCurrentGridViewRows();
        }

        /// <summary>
        /// Recomputes which context-menu items apply to the current cell selection.
        /// </summary>
        protected virtual void GridContextMenu_Opening(object sender,
            System.ComponentModel.CancelEventArgs e)
        {
            if (miDefineConnections != null)
            {
                var currentSelectedElements = GetSelectedElementInfoCSs();
                // The define-connection selection is remembered only when every selected element
                // passes the category check. Otherwise that item is hidden.
                if (ManageDefineConnectionActivation(currentSelectedElements))
                {
                    selectedElementsForDefineConnection = currentSelectedElements;
                }
            }

            // Paste needs exactly one target cell and a copy buffer.
            // DataGridView_DataSourceChanged drops the buffer on every rebinding.
            if (bidBrowser.DataGridView.SelectedCells.Count != 1 || cells == null)
            {
                miPaste.Enabled = false;
            }
            else
            {
                miPaste.Enabled = true;
            }

            // Calculate and copy-value need a non-empty selection inside one column with no
            // read-only cell. For example, two editable cells in column 3 enable both items, and
            // adding a cell from column 4 disables them.
            bool calcAble = bidBrowser.DataGridView.SelectedCells.Count > 0;
            var columnIndex = calcAble ? bidBrowser.DataGridView.SelectedCells[0].ColumnIndex : -1;
            foreach (DataGridViewCell cell in bidBrowser.DataGridView.SelectedCells)
            {
                if (cell.ReadOnly == true || columnIndex != cell.ColumnIndex)
                {
                    calcAble = false;
                    break;
                }
            }

            if (!calcAble)
            {
                miCalculateValue.Enabled = false;
                menuItemCopyValue.Enabled = false;
            }
            else
            {
                miCalculateValue.Enabled = true;
                menuItemCopyValue.Enabled = true;
            }
        }

        /// <summary>
        /// The copy buffer holds the cell objects, not their values, so paste reads each source
        /// cell's value at the time of pasting. minRowIndex and minColumnIndex are the top-left
        /// corner of the copied block.
        /// </summary>
        List<DataGridViewCell> cells;
        private int minRowIndex;
        private int minColumnIndex;

        /// <summary>
        /// Pastes the copied block with its top-left corner at the selected cell, keeping each
        /// cell's offset. For example, copied cells (row 2, col 3) and (row 3, col 4) pasted at
        /// (row 10, col 5) land at (10, 5) and (11, 6). Targets outside the grid or read-only are
        /// skipped, and every written cell raises CellValueChanged.
        /// </summary>
        private void miPaste_Click(object sender, EventArgs e)
        {
            if (bidBrowser.DataGridView.SelectedCells.Count == 1 && cells != null)
            {
                var actual = bidBrowser.DataGridView.SelectedCells[0];
                var values = cells.ToDictionary(c => c, c => c.Value);
                foreach (var cell in cells)
                {
                    var column = actual.ColumnIndex + cell.ColumnIndex - minColumnIndex;
                    var row = actual.RowIndex + cell.RowIndex - minRowIndex;
                    if (column < bidBrowser.DataGridView.ColumnCount && row < bidBrowser.DataGridView.RowCount
                         && column >= 0 && row >= 0)
                    {
                        var cellTo = bidBrowser.DataGridView.Rows[row].Cells[column];
                        if (cellTo.ReadOnly == false)
                        {
                            cellTo.Value = values[cell];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts from int.MaxValue so the first selected cell sets both minimums. Selecting
        /// nothing leaves an empty buffer, and pasting it changes no cell.
        /// </summary>
        private void miCopy_Click(object sender, EventArgs e)
        {
            cells = new List<DataGridViewCell>();
            minRowIndex = int.MaxValue;
            minColumnIndex = int.MaxValue;

            foreach (var cell in bidBrowser.DataGridView.SelectedCells)
            {
                if (((DataGridViewCell)cell).ColumnIndex < minColumnIndex)
                {
                    minColumnIndex = ((DataGridViewCell)cell).ColumnIndex;
                }

                if (((DataGridViewCell)cell).RowIndex < minRowIndex)
                {
                    minRowIndex = ((DataGridViewCell)cell).RowIndex;
                }

                cells.Add((DataGridViewCell)cell);
            }
        }


        /// <summary>
        /// Asks for categories again and rebuilds from the new element list. The result of InitData
        /// is not checked.
        /// </summary>
        protected virtual void GenericButton1_Click(object sender, EventArgs e)
        {
            if (InitFromEmptySelection(_allDocuments, ref _allElements))
            {
                InitData();
            }
        }

        /// <summary>
        /// Lets the user choose the shown parameters, starting from the saved choice. The stored
        /// list is cleared first, so a cancelled dialog makes SetGridMultiLanguage reload it from
        /// the file. On OK the choice is saved, the hidden columns are appended and the existing
        /// table is rebound.
        /// </summary>
        protected virtual void GenericButton_Click(object sender, EventArgs e)
        {
            _selectedParametersInfoList = null;

            // This local snapshot of the visible rows reapplies the user's row filter after
            // rebinding. It hides the field of the same name.
            var selectedElementsFromCurrentGridView = GetCurrentGridViewRows();

            using SelectElementsForm form = new SelectElementsForm(allParameters, commonParameters, LoadSelectedParameters());

            form.ShowDialog();


            if (form.DialogResult == DialogResult.OK)
            {
                this.SaveSelectedParameters(form.SelectedParameters);

                _selectedParametersInfoList = form.SelectedParameters;

                selectedParameters =
                    new List<string>(form.SelectedParameters
                        .Select(x => x.Name));
                AddSpecialColumns();

                bidBrowser.Init(uiApp, _dataTable, selectedParameters,
                    (BidBrowserControler)controler);

                if (selectedElementsFromCurrentGridView != null && selectedElementsFromCurrentGridView.Count > 0)
                {
                    bidBrowser.FilterRows(a =>
                    { return (selectedElementsFromCurrentGridView.Contains((ElementInfoCS)((DataRow)a)["ZALTEZAElementHid"])); });
                }
            }
        }

        /// <summary>
        /// Runs on the first tree selection only: it limits the grid to the rows in
        /// selectedElements, unsubscribes itself and clears that set. The set is the one given to
        /// Init unless SetSelectedElements has replaced it.
        /// </summary>
        protected virtual void bidBrowser_TreeAfterSelect(object sender, EventArgs args)
        {
            bidBrowser.FilterRows(a => { return (selectedElements.Contains((ElementInfoCS)((DataRow)a)["ZALTEZAElementHid"])); });
            bidBrowser.TreeAfterSelect -=
                new EventHandler(bidBrowser_TreeAfterSelect);
            selectedElements.Clear();
        }

        /// <summary>
        /// Cancels an edit when the element has no parameter named like the column, when the
        /// element is read-only, or when the column is bidBrowser's discipline column. Every row
        /// must carry a parameter-name set and an ElementInfoCS, since neither is checked for null.
        /// </summary>
        private void DataGridView_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            DataGridView dgv = (DataGridView)sender;
            HashSet<string> parameters =
                dgv.Rows[e.RowIndex].Cells["ZALTEZAElementHIDParameters"].Value as
                    HashSet<string>;
            var element = dgv.Rows[e.RowIndex].Cells["ZALTEZAElementHid"].Value as
                ElementInfoCS;
            if (!parameters.Contains(dgv.Columns[e.ColumnIndex].Name) || element.ReadOnly ||
                (!string.IsNullOrEmpty(bidBrowser.GetDisciplineParameterName()) &&
                 dgv.Columns[e.ColumnIndex].Name == bidBrowser.GetDisciplineParameterName()))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// A double-click on an editable discipline column passes the parsed ViewDiscipline to
        /// bidBrowser. The value is read from the first selected cell, not from the clicked one.
        /// Text that does not parse does nothing, and header clicks fail and are ignored.
        /// </summary>
        private void DataGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(bidBrowser.GetDisciplineParameterName()) &&
                    !bidBrowser.dataGridView.SelectedCells[0].ReadOnly &&
                    bidBrowser.dataGridView.Columns[e.ColumnIndex].Name == bidBrowser.GetDisciplineParameterName())
                {
                    string value = bidBrowser.dataGridView.SelectedCells[0].Value.ToString();
                    ViewDiscipline tmp = ViewDiscipline.Architectural;
                    if (Enum.TryParse(value, out tmp))
                    {
                        bidBrowser.InvokeChangeValueForDiscipline(tmp);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs for every painted cell. A cell the element cannot edit is greyed and marked
        /// read-only, but only in columns that are editable themselves. Marking the cell is what
        /// lets the copy, paste and calculate checks see it as read-only.
        /// </summary>
        public virtual void DataGridView_CellFormatting(object sender,
            DataGridViewCellFormattingEventArgs e)
        {
            DataGridView dgv = (DataGridView)sender;
            HashSet<string> parameters =
                dgv.Rows[e.RowIndex].Cells["ZALTEZAElementHIDParameters"].Value as
                    HashSet<string>;
            var element = dgv.Rows[e.RowIndex].Cells["ZALTEZAElementHid"].Value as
                ElementInfoCS;

            if (!parameters.Contains(dgv.Columns[e.ColumnIndex].Name) || element.ReadOnly)
            {
                if (!dgv.Columns[e.ColumnIndex].ReadOnly)
                {
                    e.CellStyle.BackColor = System.Drawing.Color.LightGray;
                    dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].ReadOnly = true;
                }
            }
            // The hidden element column is hidden again on each formatting pass, and any exception
            // is ignored.
            try
            {
                dgv.Columns["ZALTEZAElementHid"].Visible = false;
            }
            catch
            {
            }
        }

        private void bidBrowser_RowDeleted(object sender, DataRowChangeEventArgs e)
        {
        }

        /// <summary>
        /// Writes an accepted cell change to the parameter of the same name on the row's element.
        /// Header changes and read-only elements return early, and columns with no matching
        /// parameter are ignored. Every exception is swallowed, so a failed write leaves the grid
        /// showing the new value while the model keeps the old one.
        /// </summary>
        private void DataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            DataGridViewRow row = null;
            try
            {
                if (e.RowIndex >= 0)
                {
                    row = bidBrowser.DataGridView.Rows[e.RowIndex];
                }
            }
            catch
            {
            }

            if (row == null)
            {
                return;
            }
            ElementInfoCS eInfo = (ElementInfoCS)(row).Cells["ZALTEZAElementHid"].Value;
            if (eInfo.ReadOnly) return;
            Element element = eInfo.Element;
            string paramName = (bidBrowser.DataGridView.Columns[e.ColumnIndex]).Name;
            Parameter parameter = ParameterUtilsAc.GetParameter(element, paramName);
            if (parameter != null)
            {
                try
                {
                    if (!((row).Cells[e.ColumnIndex].Value is DBNull))
                    {
                        switch (parameter.StorageType)
                        {
                            case StorageType.Double:
                                // The cell holds the value in display units, and
                                // Parameter_DUT_ToApi converts it to the parameter's internal
                                // units before writing. The cell must hold a boxed double.
                                double unitValue = ((double)(row).Cells[e.ColumnIndex].Value).Parameter_DUT_ToApi(parameter);
                                parameter.Set(unitValue);
                                break;
                            case StorageType.Integer:
                                try
                                {
                                    // The view discipline parameter is shown as the enum name. The
                                    // text is parsed back to a ViewDiscipline and stored as its
                                    // integer, and text that does not parse writes nothing.
                                    if ((int)(parameter.Definition as InternalDefinition).BuiltInParameter == (int)BuiltInParameter.VIEW_DISCIPLINE)
                                    {
                                        ViewDiscipline value = ViewDiscipline.Architectural;
                                        if (Enum.TryParse((string)(row).Cells[e.ColumnIndex].Value, out value))
                                        {
                                            parameter.Set((int)value);
                                        }
                                    }
                                    else if (parameter.Definition.GetDataType() == SpecTypeId.Boolean.YesNo)
                                    {
                                        // A Yes/No cell holds a bool, stored as 1 for true and 0
                                        // for false.
                                        parameter.Set((bool)(row).Cells[e.ColumnIndex].Value == true ? 1 : 0);
                                    }
                                    else
                                    {
                                        parameter.Set((int)(row).Cells[e.ColumnIndex].Value);
                                    }
                                }
                                catch
                                {
                                }

                                break;
                            case StorageType.String:
                                parameter.Set((string)(row).Cells[e.ColumnIndex].Value);
                                break;
                        }
                    }
                    else
                    {
                        switch (parameter.StorageType)
                        {
                            case StorageType.Double:
                                double unitValue = (0.0).Parameter_DUT_ToApi(parameter);
                                parameter.Set(unitValue);
                                break;
                            case StorageType.Integer:
                                try
                                {
                                    if ((int)(parameter.Definition as InternalDefinition).BuiltInParameter == (int)BuiltInParameter.VIEW_DISCIPLINE)
                                    {

                                    }
                                    else if (parameter.Definition.GetDataType() == SpecTypeId.Boolean.YesNo)
                                    {

                                    }
                                    else
                                    {
                                        parameter.Set(0);
                                    }
                                }
                                catch
                                {

                                }
                                break;
                            case StorageType.String:
                                parameter.Set("");
                                break;
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }


        /// <summary>
        /// A new data source makes the buffered cells stale, so the copy buffer is dropped. Columns
        /// listed in hiddenColumns are then hidden and the headers translated.
        /// </summary>
        protected virtual void DataGridView_DataSourceChanged(object sender, EventArgs e)
        {
            cells = null;
            var col = ((DataGridView)sender).Columns;
            foreach (DataGridViewColumn c in col)
            {
                c.Visible = !hiddenColumns.Contains(c.Name);
            }
            SetGridMultiLanguage();
        }

        /// <summary>
        /// Opens the calculation dialog for the selected cells of one column and writes its results
        /// back into those cells. Every written cell raises CellValueChanged, which stores it in
        /// the model. Errors are shown in a message box.
        /// </summary>
        private void miCalculateValue_Click(object sender, EventArgs e)
        {
            var rows = GetSelectedRows().Where(r => r.ReadOnly == false).ToList();

            var row = rows.FirstOrDefault();

            if (row != null)
            {
                try
                {
                    List<DataGridViewCell> cells = new List<DataGridViewCell>();
                    int pre = -1;
                    // The target column is the first column whose cell is selected in the first
                    // row, and each selected row adds its cell in that column. For example, rows A
                    // and B selected in column 5 give cells = [A.col5, B.col5].
                    foreach (DataGridViewColumn col in bidBrowser.DataGridView.Columns)
                    {
                        foreach (var r in rows)
                        {
                            if (pre == -1 && (row).Cells[col.Index].Selected == true)
                            {
                                pre = col.Index;
                            }
                            if (pre == col.Index && (row).Cells[col.Index].Selected == true)
                            {
                                cells.Add((r).Cells[col.Index]);
                            }
                        }
                    }
                    Element el = (GetBoundRow(row)["ZALTEZAElementHid"] as ElementInfoCS).Element;
                    // Both lookups take the parameter from the first row's element for the single
                    // selected column. The second keeps the target's storage type after param is
                    // reassigned below.
                    Parameter param = ParameterUtilsAc.GetParameter(el, GetSelectedColumns().Single().Name);
                    Parameter selectedParameterOriginal = ParameterUtilsAc.GetParameter(el, GetSelectedColumns().Single().Name);

                    if (param != null)
                    {
                        List<List<object>> valueList = new List<List<object>>();
                        List<KeyValuePair<string, object>> selectedParamList = new List<KeyValuePair<string, object>>();
                        try
                        {
                            // Offers visible columns whose parameter has the same storage type as
                            // the target, plus integer-to-double pairs in either direction except
                            // Yes/No parameters. For example, an Integer target offers a Double
                            // column, and a Double target skips a Yes/No column.
                            selectedParamList = bidBrowser.dataGridView.Columns
                            .Cast<DataGridViewColumn>()
                            .Where(col => col.Visible)
                            .Select(col => new { Name = col.Name, Param = ParameterUtilsAc.GetParameter(el, col.Name) })
                            .Where(p => p.Param != null && (p.Param.StorageType == selectedParameterOriginal.StorageType || (selectedParameterOriginal.StorageType == StorageType.Integer && p.Param.StorageType == StorageType.Double && selectedParameterOriginal.Definition.GetDataType() != SpecTypeId.Boolean.YesNo) || (selectedParameterOriginal.StorageType == StorageType.Double && p.Param.StorageType == StorageType.Integer && p.Param.Definition.GetDataType() != SpecTypeId.Boolean.YesNo)))
                            .Select(p => new KeyValuePair<string, object>(p.Name, p.Param))
                            .ToList();
                        }
                        catch
                        {
                            // If building the list fails, the target parameter is the only
                            // operand.
                            selectedParamList = new List<KeyValuePair<string, object>>();
                            selectedParamList.Add(new KeyValuePair<string, object>(selectedParameterOriginal.Definition.Name, selectedParameterOriginal));
                        }


                        // Builds one value list per offered column, with one entry per selected
                        // row, read from the cell in the column named after that parameter. The
                        // parameter is looked up on the first row's element, falling back to its
                        // type element.
                        for (int i = 0; i <= selectedParamList.Count - 1; i++)
                        {
                            List<object> vl = new List<object>();
                            foreach (var r in rows)
                            {
                                Element boundRow = (GetBoundRow(row)["ZALTEZAElementHid"] as ElementInfoCS).Element;
                                param = ParameterUtilsAc.GetParameter(boundRow, selectedParamList[i].Key);
                                if (param == null)
                                {
                                    param = ParameterUtilsAc.GetParameter(ElementInfoUtils.GetObjectTypeAsElement(boundRow, null), selectedParamList[i].Key);
                                }
                                vl.Add((r).Cells[param.Definition.Name].Value);
                            }
                            valueList.Add(vl);
                        }
                        // The dialog receives the operand columns, their row values and the target
                        // storage type. SelectedCalculatedValues must hold at least one result per
                        // cell in cells.
                        var calc = new CalculateValue.CalculateValue(selectedParamList, valueList,
                            selectedParameterOriginal.StorageType);
                        if (calc.ShowDialog() == DialogResult.OK)
                        {
                            var result = calc.SelectedCalculatedValues;
                            for (int i = 0; i < cells.Count; i++)
                            {
                                if (param != null)
                                {
                                    if (selectedParameterOriginal.StorageType == StorageType.Integer)
                                    {
                                        try
                                        {
                                            double val = 0;
                                            string resultVal = result[i].ToString();
                                            // A comma group separator is stripped before parsing.
                                            // For example, "1,234.6" becomes "1234.6", which is
                                            // rounded to the integer 1235.
                                            if (CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator == ",")
                                            {
                                                resultVal = resultVal.Replace(",",
                                              "");
                                            }
                                            if (double.TryParse(resultVal, out val))
                                            {
                                                val = Math.Round(val, 0);
                                                int valInt = (int)val;
                                                cells[i].Value = valInt;
                                            }
                                            else
                                            {
                                                cells[i].Value = result[i];
                                            }
                                        }
                                        catch
                                        {
                                            cells[i].Value = result[i];
                                        }
                                    }
                                    else if (selectedParameterOriginal.StorageType == StorageType.Double)
                                    {
                                        try
                                        {
                                            double val = 0;
                                            string resultVal = result[i].ToString();
                                            if (CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator == ",")
                                            {
                                                resultVal = resultVal.Replace(",",
                                              "");
                                            }
                                            if (double.TryParse(resultVal, out val))
                                            {
                                                cells[i].Value = val;
                                            }
                                            else
                                            {
                                                cells[i].Value = result[i];
                                            }
                                        }
                                        catch
                                        {
                                            cells[i].Value = result[i];
                                        }
                                    }
                                    else
                                    {
                                        cells[i].Value = result[i];
                                    }
                                }
                                else
                                {
                                    cells[i].Value = result[i];
                                }

                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, Localization.GetString("messageBoxCaptionMessage"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Returns false and hides the define-connection item as soon as a selected element's
        /// category id differs from the fixed id. An empty selection returns true.
        /// </summary>
        private bool ManageDefineConnectionActivation(HashSet<ElementInfoCS> selectedElements)
        {
            for (var i = 0; i < selectedElements.Count; i++)
            {
                if (selectedElements.ElementAt(i).Element.Category.Id.IntOrLong() != -2001320L)
                {
                    if (miDefineConnections != null)
                    {
                        miDefineConnections.Visible = false;
                        return false;
                    }
                }
            }


            return true;
        }

        /// <summary>
        /// Ignores the list passed in and returns a new list holding only the Mark parameter.
        /// </summary>
        public virtual List<ParameterInfo> DefaultColumnsInitialization(List<ParameterInfo> list)
        {
            list = new List<ParameterInfo>();
            list.Add(ParameterInfo.GetMarkParameterInfo());

            return list;


        }

        #region   Methoden die Parameters und Elements obtainen 
        /// <summary>
        /// Copies the selected rows' element infos into a list.
        /// </summary>
        public List<ElementInfoCS> GetSelectedElementInfoCSList()
        {
            var selectedElements = GetSelectedElementInfoCSs();
            List<ElementInfoCS> list = new List<ElementInfoCS>();
            foreach (var s in selectedElements)
            {
                list.Add(s);
            }

            return list;
        }
        #endregion


        /// <summary>
        /// Returns each column that has a selected cell once. The copy-value and calculate actions
        /// call Single() on it and fail unless exactly one column is selected.
        /// </summary>
        public List<DataGridViewColumn> GetSelectedColumns()
        {
            List<DataGridViewColumn> list = new List<DataGridViewColumn>();
            foreach (DataGridViewColumn column in bidBrowser.dataGridView.SelectedCells
                .Cast<DataGridViewCell>()
                .Select(cell => cell.OwningColumn)
                .Distinct())
            {
                list.Add(column);
            }

            return list;
        }


        /// <summary>
        /// Returns each row that has a selected cell once, in the order the grid reports the cells.
        /// </summary>
        protected List<DataGridViewRow> GetSelectedRows()
        {
            return bidBrowser.dataGridView.SelectedCells
                .Cast<DataGridViewCell>()
                .Select(cell => cell.OwningRow).Distinct().ToList();
        }

        /// <summary>
        /// Collects the element infos of rows with a selected cell. Rows holding DBNull are
        /// skipped, and an empty set is returned when the grid has no hidden element column.
        /// </summary>
        protected HashSet<LanmeNo.ElementExtentions.ElementInfoCS> GetSelectedElementInfoCSs()
        {
            var rows = bidBrowser.dataGridView.SelectedCells
                .Cast<DataGridViewCell>()
                .Select(cell => cell.OwningRow).Distinct();

            HashSet<ElementInfoCS> ret = new HashSet<ElementInfoCS>();
            foreach (DataGridViewRow row in rows)
            {
                if (bidBrowser.dataGridView.Columns.Contains("ZALTEZAElementHid") &&
                    !(row.Cells["ZALTEZAElementHid"].Value is DBNull))
                {
                    var eInfo = (ElementInfoCS)row.Cells["ZALTEZAElementHid"].Value;
                    ret.Add(eInfo);
                }
            }

            return ret;
        }


        /// <summary>
        /// Collects the element infos of every row now in the grid. The configure handlers and the
        /// parameter button use this set to restore a row filter after rebinding.
        /// </summary>
        public HashSet<ElementInfoCS> GetCurrentGridViewRows()
        {
            HashSet<ElementInfoCS> ret = new HashSet<ElementInfoCS>();
            foreach (DataGridViewRow row in bidBrowser.dataGridView.Rows)
            {
                if (bidBrowser.dataGridView.Columns.Contains("ZALTEZAElementHid") &&
                    !(row.Cells["ZALTEZAElementHid"].Value is DBNull))
                {
                    var eInfo = (ElementInfoCS)row.Cells["ZALTEZAElementHid"].Value;
                    ret.Add(eInfo);
                }
            }

            return ret;
        }

        /// <summary>
        /// Appends the two hidden column names once each, so repeated calls leave one copy. It
        /// changes the list held in selectedParameters and needs it to be non-null.
        /// </summary>
        protected void AddSpecialColumns()
        {
            if (!selectedParameters.Contains("ZALTEZAElementHid"))
            {
                selectedParameters.Add("ZALTEZAElementHid");
            }

            if (!selectedParameters.Contains("ZALTEZAElementHIDParameters"))
            {
                selectedParameters.Add("ZALTEZAElementHIDParameters");
            }
        }

        /// <summary>
        /// Writes the column choice to the control's file name, or to "SelectedParameters.xml" when
        /// none was given.
        /// </summary>
        protected void SaveSelectedParameters(List<ParameterInfo> selectedParameters)
        {
            if (string.IsNullOrEmpty(_specifiedParametersFileName))
            {
                ApplicationData.SerializeXml(selectedParameters, "SelectedParameters.xml");
            }
            else
            {
                ApplicationData.SerializeXml(selectedParameters, _specifiedParametersFileName);
            }
        }

        /// <summary>
        /// Reads the column choice from the same file SaveSelectedParameters writes. Init(string)
        /// treats a null result as no saved choice and writes the defaults instead.
        /// </summary>
        public List<ParameterInfo> LoadSelectedParameters()
        {
            if (string.IsNullOrEmpty(_specifiedParametersFileName))
            {
                return (List<ParameterInfo>)ApplicationData.DeserializeXml(typeof(List<ParameterInfo>),
                    "SelectedParameters.xml");
            }
            else
            {
                return (List<ParameterInfo>)ApplicationData.DeserializeXml(typeof(List<ParameterInfo>),
                    _specifiedParametersFileName);
            }
        }
        /// <summary>
        /// Saves a column choice under an explicit file name without a control instance.
        /// </summary>
        public static void SaveSelectedParameters(List<ParameterInfo> selectedParameters, string fileName)
        {
            ApplicationData.SerializeXml(selectedParameters, fileName);
        }

        /// <summary>
        /// Sets the localized header of each column named in the stored parameter list or in
        /// groupingParameters that has an mlCode. Columns not in the grid are skipped. If no list
        /// is stored, the list is loaded from the file first.
        /// </summary>
        public void SetGridMultiLanguage()
        {
            var gridToTranslate = bidBrowser.dataGridView;

            if (_selectedParametersInfoList == null)
                _selectedParametersInfoList = LoadSelectedParameters();

            if (_selectedParametersInfoList != null)
            {
                foreach (var s in _selectedParametersInfoList)
                {
                    if (string.IsNullOrEmpty(s.mlCode) == false)
                    {
                        if (gridToTranslate.Columns.Contains(s.Name))
                        {
                            gridToTranslate.Columns[s.Name].HeaderText = Localization.GetString(s.mlCode);
                        }
                    }
                }
            }

            if (groupingParameters != null)
            {
                foreach (var param in groupingParameters)
                {
                    if (param.Value != null)
                    {
                        if (string.IsNullOrEmpty(param.Value.mlCode) == false)
                        {
                            if (gridToTranslate.Columns.Contains(param.Value.Name))
                            {
                                gridToTranslate.Columns[param.Value.Name].HeaderText =
                                    Localization.GetString(param.Value.mlCode);
                            }
                        }
                    }
                }
            }
        }


        public DataTable GetDataTable()
        {
            return _dataTable;
        }

        /// <summary>
        /// Returns the first grid row whose element info has the same FullId, or null when none
        /// matches.
        /// </summary>
        public System.Windows.Forms.DataGridViewRow GetRow(ElementInfoCS elementInfo)
        {
            foreach (DataGridViewRow r in bidBrowser.dataGridView.Rows)
            {
                ElementInfoCS elInCS = r.Cells["ZALTEZAElementHid"].Value as ElementInfoCS;
                if ((elInCS != null)&& (elInCS.FullId == elementInfo.FullId)) { return r; }
            }
            return null;
        }

        /// <summary>
        /// Returns the first grid row whose element has the same UniqueId, or null. Rows without an
        /// element info are skipped.
        /// </summary>
        public System.Windows.Forms.DataGridViewRow GetRow(Element element)
        {
            foreach (DataGridViewRow r in bidBrowser.DataGridView.Rows)
            {
                ElementInfoCS elInCS = r.Cells["ZALTEZAElementHid"].Value as ElementInfoCS;
                if ((elInCS != null)&& (element.UniqueId == elInCS.Element.UniqueId)) { return r; }
            }
            return null;
        }




        /// <summary>
        /// Replaces selectedElements with a new set of every row's element info, so it no longer
        /// refers to the caller's set. A row without an element info adds null once.
        /// </summary>
        public void SetSelectedElements()
        {
            selectedElements = new HashSet<ElementInfoCS>();

            foreach (DataGridViewRow r in bidBrowser.DataGridView.Rows)
            {
                try
                {
                    ElementInfoCS elCS = r.Cells["ZALTEZAElementHid"].Value as ElementInfoCS;

                    selectedElements.Add(elCS);
                }
                catch (Exception)
                { }
            }
        }

        public Dictionary<string, ParameterInfo> GetAllParameters()
        {
            return allParameters;
        }

        /// <summary>
        /// Returns the list set by InitNew. It is null when the grid was filled through Init
        /// instead.
        /// </summary>
        public List<ElementInfoCS> GetAllElements()
         {
            return _allElements;
        }


        /// <summary>
        /// Returns the distinct categories of _allElements, which requires InitNew to have run.
        /// </summary>
        public List<string> GetSelectedCategoriesNames()
        {
            var catList = _allElements.Select(item => item.Category).Distinct();

            var list = new List<string>();
            foreach (var s in catList)
            {
                list.Add(s);
            }

            return list;
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.pnDynamicSection = new System.Windows.Forms.Panel();
            this.bidBrowser = new LanmeNo.Revit.Extentions.Common.Controls.BidBrowser();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.bidBrowser, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.pnDynamicSection, 0, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(730, 308);
            this.tableLayoutPanel1.TabIndex = 1;

            // 
            // pnDynamicSection
            // 
            this.pnDynamicSection.AutoSize = true;
            this.pnDynamicSection.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnDynamicSection.Location = new System.Drawing.Point(3, 3);
            this.pnDynamicSection.MinimumSize = new System.Drawing.Size(10, 10);
            this.pnDynamicSection.Name = "pnDynamicSection";
            this.pnDynamicSection.Size = new System.Drawing.Size(10, 10);
            this.pnDynamicSection.TabIndex = 1;
            // 
            // bidBrowser
            // 
            this.bidBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bidBrowser.Margin = new System.Windows.Forms.Padding(0);
            this.bidBrowser.AutoSize = true;
            this.bidBrowser.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.bidBrowser.DataTable = null;
            this.bidBrowser.Location = new System.Drawing.Point(0, 16);
            this.bidBrowser.Margin = new System.Windows.Forms.Padding(0);
            this.bidBrowser.Name = "bidBrowser";
            this.bidBrowser.Size = new System.Drawing.Size(730, 292);

            this.bidBrowser.TabIndex = 0;
            this.tableLayoutPanel1.SetColumnSpan(this.bidBrowser, 2);
            // 
            // ElementBrowser
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "ElementBrowser";
            this.Size = new System.Drawing.Size(730, 308);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Grid host created by InitComponent. It spans both columns of tableLayoutPanel1's second
        /// row, below pnDynamicSection.
        /// </summary>
        public BidBrowser bidBrowser;
        /// <summary>
        /// Handed to the element manager as its dynamic section area. It sits in row 0, column 0,
        /// and grows with its content.
        /// </summary>
        public System.Windows.Forms.Panel pnDynamicSection;
        /// <summary>
        /// Two-column layout: row 0 holds pnDynamicSection and, when requested, the row counter;
        /// row 1 holds bidBrowser.
        /// </summary>
        protected TableLayoutPanel tableLayoutPanel1;
        #endregion
    }

}
