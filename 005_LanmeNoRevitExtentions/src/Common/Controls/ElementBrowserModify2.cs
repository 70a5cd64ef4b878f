/*
 * Hosts a Revit element browser. Each Init overload gathers ElementInfoCS items, either as passed
 * in or picked through a category dialog and collected from every given document. It turns them
 * into a DataTable with ElementsToDataTable or ElementsToDataTableSpecific, then hands that table,
 * the chosen parameter names and the controller to the embedded bidBrowser. Table building fills
 * the shared allParameters, commonParameters and groupingParameters dictionaries and the
 * hiddenColumns set through ref or reference arguments. The category-driven path runs in two
 * steps, InitElementBrowserAndBuiltTable and then InitBidBrowser, and the second step relies on
 * _dataTable, selectedParameters and controler set by the first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Ac.Mui;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;

using LanmeNo.CollectionExtensions;
using LanmeNo.Common.Excecutors.AppDomainBasedStatic;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.MepUtils;
using LanmeNo.Utilities;
using LanmeNo.Utilities.AppDomainUtils;

using LanmeNo.Revit.Extentions.Common.Controls.Modify2.Controllers;
using LanmeNo.Revit.Extentions.BID;
using LanmeNo.Revit.Extentions.Common.Forms;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.Extentions.Utilities.InterferenceCheckInterferenceRun;
using LanmeNo.ProgressBar;


using ADB = Autodesk.Revit.DB;
using Category = Autodesk.Revit.DB.Category;
using static System.Resources.ResXFileRef;

namespace LanmeNo.Revit.Extentions.Common.Controls
{
    public partial class ElementBrowserModify2 : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// When true, InitElementBrowserAndBuiltTable builds the table with
        /// BuildTableBySelectedParametersWithAllParametersExtraction using the loaded parameter
        /// list instead of the plain BuildTable call.
        /// </summary>
        public bool useCreateTableBySelectedParameters = false;
        /// <summary>
        /// Optional predicate used by ExtraxtElements: an element is skipped when it returns false,
        /// and null means every collected element is kept.
        /// </summary>
        public Func<Element, bool> FilterElementFunction = null;
        /// <summary>
        /// Optional callback run on each new ElementInfoCS in ExtraxtElements, after its group
        /// fields are filled and before the read-only and row-filter checks.
        /// </summary>
        public Action<ElementInfoCS> CollectAdditionalInfoForElement = null;

        public bool ExecuteUpdater = true;
        /// <summary>
        /// Category names of the loaded elements; the Init overloads only add to it, so names from
        /// earlier calls stay in the set.
        /// </summary>
        public HashSet<string> CategoryNames = new HashSet<string>();
        /// <summary>
        /// Selected categories keyed by name; InitElementBrowserAndBuiltTable adds a category only
        /// when its name is not already a key.
        /// </summary>
        public Dictionary<string, Category> selectedCategories = new Dictionary<string, Category>();
        public event System.EventHandler AfterSelectParameters;
        public event System.Windows.Forms.DataGridViewCellFormattingEventHandler CellFormatting;
        public event System.Windows.Forms.DataGridViewCellCancelEventHandler CellBeginEdit;
        public event System.EventHandler SelectedCategoriesChanged;

        public Modify2State _formState;
        public List<Category> SelectedCategories
        {
            get { return _selectedCategories; }
        }

        /// <summary>
        /// Caption suffix: " - " plus the name when exactly one category is loaded, empty for
        /// several, and unchanged when no elements are loaded.
        /// </summary>
        public string CategoryName = string.Empty;
        /// <summary>
        /// Prefix of the saved selected-parameters file name; with category "Walls" the file is
        /// "sp_Walls.xml".
        /// </summary>
        public string selectedParametersFilePreffix = "sp_";
        /// <summary>
        /// Placed before the parameters prefix, so category "Walls" gives the grouping file
        /// "grouping_sp_Walls.xml".
        /// </summary>
        public string groupingFilePreffix = "grouping_";

        List<ElementInfoCS> allElements;
        /// <summary>
        /// The set passed to Init; the dialog-driven paths also add every element they collect to
        /// it.
        /// </summary>
        public HashSet<ElementInfoCS> selectedElements;
        private List<Zone> _zones = new List<Zone>();
        /// <summary>
        /// Replaced with a new dictionary on each Init and then filled by the table builder with
        /// every parameter it finds.
        /// </summary>
        public Dictionary<string, ParameterInfo> allParameters;
        public Dictionary<string, ParameterInfo> groupingParameters;
        public HashSet<string> hiddenColumns;
        public List<string> hiddenColumns4BimTree;
        public HashSet<string> HiddenParameters;
        public Dictionary<string, ParameterInfo> commonParameters;
        public System.Data.DataTable _dataTable;
        /// <summary>
        /// Names of the columns to show, derived from _selectedParametersInfoList and passed to
        /// bidBrowser.Init.
        /// </summary>
        public List<string> selectedParameters;
        /// <summary>
        /// Element manager bound to bidBrowser and pnDynamicSection; created only while still null,
        /// so a later Init keeps the first instance.
        /// </summary>
        public BidBrowserElementManagerModify2 _bem;
        public bool AddBidGoupingParameters = true;

        public List<Category> assCategories;
        public List<string> _addedSelectedParametersByCommans;
        public string BidLibraryLocation;
        /// <summary>
        /// Passed to ModifyElementsCategories to control whether the category dialog accepts more
        /// than one category.
        /// </summary>
        public bool MultiSelect;

        public bool IncludeCalculateValue = true;
        public bool IncludePaste = true;
        public bool IncludeCopyValue = true;

        public bool IncludeCopy = true;
        public LanmeNo.Revit.Extentions.Common.Controls.Modify2.Controllers.MultiConfigurationController2
            FormMultiConfigurationController = null;

        private ToolStripMenuItem menuItemShowGeneralParameterCreationForm;

        /// <summary>
        /// True when the loaded elements span more than one category name.
        /// </summary>
        public bool _isMultipleCategories;

        public UIApplication uiApp;

        /// <summary>
        /// Controller shared with bidBrowser; InitElementBrowserAndBuiltTable creates it or
        /// re-initialises it with category-specific file names.
        /// </summary>
        public ElementInfoControler controler;             

        public BidBrowserModify2 bidBrowser;

        public BidBrowserModify2 BidBrowser
        {
            get { return bidBrowser; }
        }

        public List<Document> _allDocuments;

        /// <summary>
        /// Element list from the latest InitElementBrowserAndBuiltTable or interference Init call;
        /// it is the caller's list object, so elements added later through the ref parameter are
        /// visible here.
        /// </summary>
        public List<ElementInfoCS> _allElements;

        /// <summary>
        /// Categories picked in the dialog path; a single pick is appended to the existing list,
        /// while several picks replace the list.
        /// </summary>
        protected List<Category> _selectedCategories;

        private List<ParameterInfo> _selectedParametersInfoList;
        public List<ParameterInfo> SelectedParametersInfoList
        {
            get
            {
                return _selectedParametersInfoList;
            }

            set
            {
                _selectedParametersInfoList = value;
            }
        }

        public string _specifiedParametersFileName;

        protected bool ConfigureGroupingOK;
        private ToolStripMenuItem miCreateBluePrint;

        public System.Windows.Forms.Panel pnDynamicSection123;


        private int minRowIndex;
        private int minColumnIndex;
        private List<DataGridViewCell> cells;
        private HashSet<ElementInfoCS> selectedElementsForDefineConnection { get; set; }

        protected HashSet<ElementInfoCS> selectedElementsFromCurrentGridView;
        /// <summary>
        /// Extra columns added to _dataTable by name and data type after it is built; any column
        /// whose name already exists is skipped.
        /// </summary>
        public List<DataColumn> AdditionalSpecialColumns;

        private System.ComponentModel.IContainer components;
        public System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        public System.Windows.Forms.Label labelNumberOfRows;
        public System.Windows.Forms.Label labelNumberOfRowsValue;
        public System.Windows.Forms.TableLayoutPanel tlpTop;
        public System.Windows.Forms.Label labelElementGrouping;
        public System.Windows.Forms.Panel pnDynamicSection;
        protected ToolStripMenuItem miCopy;
        protected ToolStripMenuItem miPaste;
        protected ToolStripMenuItem miDefineConnections;
        public ToolStripMenuItem miCalculateValue;
        public ToolStripMenuItem menuItemCopyValue;
        public bool IncludeSharedParametersCreationMenuItem;
        public ToolStripMenuItem menuItemCreateSharedParameters;
        private bool aded;
        public IList<SchedulableField> _schedulableFields;
        public bool TryToUseTransactionForChangeValue;

        public ElementBrowserModify2()
        {
            //
            // The InitializeComponent() call is required for Windows Forms designer support.
            //
            InitializeComponent();
            // Localization and the row-count event hookup are skipped while the designer hosts the
            // control.
            if (!DesignMode)
            {
                Localization.SetControlsText(this);
                bidBrowser.RowCountChanged += SetRowsCountCallBack;
            }
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so bidBrowser and the other components
        /// exist before Init runs.
        /// </summary>
        public ElementBrowserModify2(string specifiedParametersFileName) : this()
        {
            if (!DesignMode)
            {
                Init(specifiedParametersFileName);
            }
        }

        virtual public bool Init(UIApplication uiApp, List<Document> allDocuments, List<ElementInfoCS> elements, HashSet<ElementInfoCS> selectedElements)
        {
            // Passes a null dialog, so the overload below creates its own category dialog when the
            // element list is empty.
            return Init(uiApp, allDocuments, elements, selectedElements, null);
        }


        /// <summary>
        /// Builds the table with ElementsToDataTableSpecific from the given elements, an optional
        /// existing DataTable and the names in notReadOnlySpecificParameters; selectedParameters is
        /// passed on as it currently stands and is not loaded here.
        /// </summary>
        public bool Init(
            UIApplication uiApp,
            List<Document> allDocuments,
            List<ElementInfoCS> elements,
            HashSet<ElementInfoCS> selectedElements,
            DataTable dataTable,
            HashSet<string> notReadOnlySpecificParameters)
        {
            this.uiApp = uiApp;
            this.selectedElements = selectedElements;

            // Build a table firstTime
            allParameters = new Dictionary<string, ParameterInfo>();
            hiddenColumns = new HashSet<string>();
            // Copies the dictionary that was just created empty, so commonParameters also starts
            // empty and is filled by BuildTable.
            commonParameters = new Dictionary<string, ParameterInfo>(allParameters);

            ElementsToDataTableSpecific table = new ElementsToDataTableSpecific(false);
            _dataTable = table.BuildTable(elements, hiddenColumns, allParameters, commonParameters, allDocuments, dataTable, notReadOnlySpecificParameters);

            // A null table means the builder could not produce one; returning false leaves
            // bidBrowser uninitialised.
            if (_dataTable == null)
            {
                return false;
            }
            bidBrowser.Init(uiApp, _dataTable, selectedParameters, controler);
            return true;
        }

        /// <summary>
        /// Same table build as the overload above, plus a step that can extend selectedParameters
        /// with saved defaults before bidBrowser is initialised.
        /// </summary>
        public bool Init(
            UIApplication uiApp, 
            List<Document> allDocuments,
            List<ElementInfoCS> elements,
            HashSet<ElementInfoCS> selectedElements,
            DataTable dataTable,
            HashSet<string> notReadOnlySpecificParameters,
            List<ParameterInfo> defaultParameters) {

            this.uiApp = uiApp;
            this.selectedElements = selectedElements;


            // Build a table firstTime
            allParameters = new Dictionary<string, ParameterInfo>();
            hiddenColumns = new HashSet<string>();
            commonParameters = new Dictionary<string, ParameterInfo>(allParameters);


            ElementsToDataTableSpecific table = new ElementsToDataTableSpecific(false);
            _dataTable = table.BuildTable(elements, hiddenColumns, allParameters, commonParameters, allDocuments, dataTable, notReadOnlySpecificParameters);

            if (_dataTable == null)
            {
                return false;
            }

            // Only when selectedParameters already holds exactly two names, defaultParameters are
            // saved and read back, and the loaded names are appended; if the load returns C and D,
            // a list of A and B becomes A, B, C, D.
            if (selectedParameters != null) {
                if (selectedParameters.Count == 2)
                {
                    SaveSelectedParameters(defaultParameters);
                    List<ParameterInfo> spl = LoadSelectedParameters();
                    List<string> _spl = new List<string>();
                    if (spl != null)
                    {
                        _spl = new List<string>(from x in spl
                                                select x.Name
                                                );
                        selectedParameters.AddRange(_spl);
                    }
                }
            }

            bidBrowser.Init(uiApp, _dataTable, selectedParameters, controler);
            return true;
        }

        /// <summary>
        /// If no elements are passed, shows the category dialog and takes its CategoryElements; a
        /// cancelled dialog returns false before any table is built.
        /// </summary>
        virtual public bool Init(
            UIApplication uiApp, 
            List<Document> allDocuments, 
            List<ElementInfoCS> elements, 
            HashSet<ElementInfoCS> selectedElements,
            SelectCategoryModify2 form)
        {

            this.uiApp = uiApp;
            this.selectedElements = selectedElements;

            // Build a table firstTime
            allParameters = new Dictionary<string, ParameterInfo>();
            hiddenColumns = new HashSet<string>();
            commonParameters = new Dictionary<string, ParameterInfo>(allParameters);

            ElementsToDataTable table = new ElementsToDataTable(false);
            if (elements.Count == 0)
            {
                if (form == null)
                {
                    form = new SelectCategoryModify2(uiApp);
                }

                // Modal call; the code below reads DialogResult only after the dialog closes.
                form.ShowDialog();
                if (form.DialogResult == DialogResult.OK)
                {
                    elements = form.CategoryElements;
                    foreach (ElementInfoCS eic in elements)
                    {
                        this.selectedElements.Add(eic);
                    }
                }
                else
                {
                    return false;
                }
            }

            // Runs for both passed-in and dialog-chosen elements, so the caption and
            // multi-category flag reflect whatever list is actually built.
            for (int i = 0; i < elements.Count; i++)
            {
                CategoryNames.Add(elements[i].Category);
            }

            if (CategoryNames.Count == 1)
            {
                CategoryName = " - " + CategoryNames.ElementAt(0);
                _isMultipleCategories = false;
            }
            else if (CategoryNames.Count > 1)
            {
                CategoryName = "";
                _isMultipleCategories = true;

            }

            // This builder fills allParameters and commonParameters through ref and adds grouping
            // parameters when AddBidGoupingParameters is true.
            _dataTable = table.BuildTable(elements, hiddenColumns, ref allParameters, ref commonParameters, allDocuments, AddBidGoupingParameters);

            if (_dataTable == null)
            {
                return false;
            }
            
            bidBrowser.Init(uiApp, _dataTable, selectedParameters, controler);

            return true;
        }

        /// <summary>
        /// Runs both steps in order; if table building fails or the user cancels, InitBidBrowser is
        /// not called and false is returned.
        /// </summary>
        virtual public bool Init(UIApplication uiApp,
             List<Document> allDocuments,
             List<ElementInfoCS> elements,
             HashSet<ElementInfoCS> selectedElements,
             HashSet<long> categoryIds,
             bool temp,
             ref string selectedCategory,
             bool useModlessBem = false)
        {
            if (!InitElementBrowserAndBuiltTable(uiApp, allDocuments, elements, selectedElements, categoryIds, temp, ref selectedCategory, useModlessBem))
            {
                return false;
            }
            InitBidBrowser(allDocuments, elements, useModlessBem);
            return true;
        }

        /// <summary>
        /// Prepares the data without touching bidBrowser's table: it picks categories when no
        /// elements are passed, collects elements, loads or creates the column list, and builds
        /// _dataTable. The chosen category name is returned through selectedCategory.
        /// </summary>
        virtual public bool InitElementBrowserAndBuiltTable(UIApplication uiApp,
             List<Document> allDocuments,
             List<ElementInfoCS> elements,
             HashSet<ElementInfoCS> selectedElements,
             HashSet<long> categoryIds,
             bool temp,
             ref string selectedCategory,
             bool useModlessBem = false)
        {
            // Kept if already present, so a single-category pick below is appended to earlier
            // selections.
            if (_selectedCategories == null)
            {
                _selectedCategories = new List<Category>();
            }


            _allElements = elements;
            _allDocuments = allDocuments;
            
            this.uiApp = uiApp;
            this.selectedElements = selectedElements;

            // Build a table firstTime
            allParameters = new Dictionary<string, ParameterInfo>();
            hiddenColumns = new HashSet<string>();
            commonParameters = new Dictionary<string, ParameterInfo>(allParameters);
            groupingParameters = new Dictionary<string, ParameterInfo>();


            //Get the elements

            ElementsToDataTable table = new ElementsToDataTable(false);
            if (elements.Count == 0)
            {

                // The controller is handed to bidBrowser before ExtraxtElements, which asks
                // bidBrowser for its selected groups.
                bidBrowser._controler = controler;
                List<ADB.Category> cats;
                bool dialogResult=false;
                // Stays null in this method, so ExtraxtElements applies no saved row filter here.
                SortFilterSerialization2 sfs = null;
                // With exactly one category id, the dialog is skipped: the id is cast to
                // BuiltInCategory and looked up in the active document's categories, and the
                // choice counts as confirmed.
                if (categoryIds!=null && categoryIds.Count == 1)
                {
                
                    long category_id_long= categoryIds.FirstOrDefault<long>();
                    cats = new List<ADB.Category>
                    {uiApp.ActiveUIDocument.Document.Settings.Categories[(BuiltInCategory) category_id_long]};

                    dialogResult = true;
                }
                else
                {
                    ModifyElementsCategories modifyElementsCategories = new ModifyElementsCategories(
                        new LanmeNo.ElementExtentions.DocumentContainer(uiApp, false, true))
                    {
                        CategoryIds = categoryIds,
                        MultiSelect = MultiSelect,
                    };
                    dialogResult = modifyElementsCategories.PromptSelectCategoryWithCategoryGroupingTabs();
                    cats = modifyElementsCategories.SelectedCategories;
                }
                if (dialogResult)
                {
                    // One category gives its own name as selectedCategory; several, or none at
                    // all, give "Default", which then names the parameter files.
                    if (cats.Count == 1)
                    {
                        ADB.Category firstCategory = cats.First();
                        selectedCategory = firstCategory.Name;
                        _selectedCategories.Add(firstCategory);


                    }
                    else
                    {
                        _selectedCategories = cats;
                        selectedCategory = "Default";
                    }
                        // An empty pick skips collection, so the method goes on with the element
                        // list it was given.
                        if (cats.Count > 0)
                    {
                        if (selectedCategories == null)
                        {
                            selectedCategories = new Dictionary<string, Category>();
                        }

                        foreach (Category cat in cats)
                        {
                            // Any exception while adding a category name is swallowed so one bad
                            // entry does not stop the loop.
                            try
                            {
                                if (!selectedCategories.ContainsKey(cat.Name))
                                {
                                    selectedCategories.Add(cat.Name, cat);
                                }
                            }
                            catch { }
                        }
                        
                        // Reuses an existing ElementInfoControlerModify2 by re-initialising it
                        // with the new file names; any other or missing controller is replaced
                        // with a new one. For category "Walls" the names are
                        // "grouping_sp_Walls.xml" and "sp_Walls.xml".
                        if (!(controler is ElementInfoControlerModify2 ec)) 
                        controler = new ElementInfoControlerModify2(
                            groupingFilePreffix + selectedParametersFilePreffix + selectedCategory + ".xml",
                            selectedParametersFilePreffix + selectedCategory + ".xml");

                        else ec.Init(groupingFilePreffix + selectedParametersFilePreffix + selectedCategory + ".xml",
                            selectedParametersFilePreffix + selectedCategory + ".xml");

                        bidBrowser._controler = controler;
                        // Passed by ref, so the collected elements go into the caller's list, and
                        // _allElements sees them because it refers to the same list.
                        ExtraxtElements(uiApp, ref elements, allDocuments, cats, sfs);

                        // The progress display is hidden before the message box so the message is
                        // not covered, and the method returns false without building a table.
                        if (elements == null || (elements != null && elements.Count == 0))
                        {
                            ProgressUtilities.Hide();

                            MessageBox.Show(
                                Localization.GetString("messageNoDataToProcess"),
                                ConfigAppDomain.GetComponentDisplayName(),
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Information);
                            return false;
                        }

                        // Loads the column choice that belongs to the category-specific file
                        // before the generic load further down.
                        RefreshSelectedParameters(selectedParametersFilePreffix + selectedCategory + ".xml");

                        foreach (ElementInfoCS eic in elements)
                        {
                            this.selectedElements.Add(eic);
                        }
                    }
                }
                else
                {
                    // Cancelling the dialog closes any open progress window and returns false.
                    if (LanmeNo.ProgressBar.Progress.IsShown)
                    {
                        LanmeNo.ProgressBar.Progress.Hide();
                    }
                    return false;
                }
                ProgressUtilities.ShowProgress(false);
            }

            // A saved column list wins; if none exists, defaults are created and saved at once, so
            // the next load for the same file finds them.
            _selectedParametersInfoList = LoadSelectedParameters();
            if (_selectedParametersInfoList != null)
            {
                selectedParameters = new List<string>(
                    from x in _selectedParametersInfoList
                    select x.Name);
            }
            else
            {
                _selectedParametersInfoList = DefaultColumnsInitialization(_selectedParametersInfoList);

                SaveSelectedParameters(_selectedParametersInfoList);

                selectedParameters = new List<string>(
                    from x in _selectedParametersInfoList
                    select x.Name);
            }
            AddSpecialColumns();
            // Done after element collection, so names from dialog-chosen elements are counted too.
            for (int i = 0; i < elements.Count; i++)
            {
                CategoryNames.Add(elements[i].Category);
            }

            if (CategoryNames.Count == 1)
            {
                CategoryName = " - " + CategoryNames.ElementAt(0);
                _isMultipleCategories = false;
            }
            else if (CategoryNames.Count > 1)
            {
                CategoryName = "";
                _isMultipleCategories = true;
            }

            if (!useCreateTableBySelectedParameters)
            {
                _dataTable = table.BuildTable(
                elements, hiddenColumns, 
                ref allParameters, 
                ref commonParameters, 
                allDocuments, 
                false, true, 
                ref groupingParameters);
            }
            else
            {
                _dataTable = table.BuildTableBySelectedParametersWithAllParametersExtraction(
                            elements, 
                            _selectedParametersInfoList, 
                            hiddenColumns, 
                            new HashSet<string>(),
                            ref allParameters,
                            ref commonParameters,
                            allDocuments, 
                            false, true, 
                            ref groupingParameters);
            }

            // Extra columns are added before the null-table check; the helper guards against a
            // null table itself.
            if (AdditionalSpecialColumns != null)
            {
                AddAdditionalSpectialColumnsForTable();
            }
            
            if (_dataTable == null)
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// Adds each extra column by name and data type only, skipping names already in the table,
        /// so calling it again adds nothing new.
        /// </summary>
        private void AddAdditionalSpectialColumnsForTable()
        {
            if (_dataTable != null && _dataTable.Columns != null && AdditionalSpecialColumns != null && AdditionalSpecialColumns.Count > 0)
            {
                foreach (DataColumn dcc in AdditionalSpecialColumns)
                {
                    if (!_dataTable.Columns.Contains(dcc.ColumnName))
                    {
                        _dataTable.Columns.Add(dcc.ColumnName, dcc.DataType);
                    }
                }
            }
        }

        /// <summary>
        /// Second step of Init: it needs _dataTable, selectedParameters and controler from
        /// InitElementBrowserAndBuiltTable. It subscribes FillMoreElementInfoIfNeeded to
        /// AfterConfigure and creates the element manager once.
        /// </summary>
        public void InitBidBrowser(List<Document> allDocuments, List<ElementInfoCS> elements, bool useModlessBem = false)
        {
            bidBrowser.Init(uiApp, _dataTable, selectedParameters, controler, elements, allDocuments);
            bidBrowser.AfterConfigure += bidBrowser.FillMoreElementInfoIfNeeded;

            if (_bem == null)
            {
                // The non-modeless manager is used by default; the modeless one also receives the
                // display name and a task executor looked up by a fixed name.
                if (!useModlessBem)
                {
                    _bem = new BidBrowserElementManagerModify2(
                        bidBrowser,
                        "ZALTEZAElementHid",
                        uiApp,
                        pnDynamicSection);
                    
                }
                else
                {
                    _bem = new InterFerenceCheck_BidBrowserElementManager(
                        bidBrowser,
                        "ZALTEZAElementHid",
                        uiApp,
                        pnDynamicSection,
                        ConfigAppDomain.GetComponentDisplayName(),
                        TaskExecutor.GetModellesTaskExecutor("LanmeNo.Revit.Extentions.Modeless_Task_Executor"));
                }
                // Runs once, right after the manager is created, and not again when an existing
                // manager is kept.
                _bem.GenerateElementSelectionFunction();
                // Restores the dynamic-section checkbox from dynamicCheckboxCheckedSessionVar; any
                // exception here is ignored so initialisation still succeeds.
                try
                {
                    _bem.CheckBoxDynamicSectionBox.Checked = dynamicCheckboxCheckedSessionVar;
                }
                catch { }
            }
        }

        /// <summary>
        /// For each selected category in each document, collects the non-type elements, applies
        /// FilterElementFunction, and wraps each element in an ElementInfoCS filled for
        /// bidBrowser's selected groups. Results are appended to the passed list, which is not
        /// cleared first.
        /// </summary>
        virtual public void ExtraxtElements(
            UIApplication uiApp, 
            ref List<ElementInfoCS> elements,
            List<Document> allDocuments, 
            List<Category> selectedCats,
            SortFilterSerialization2 SortFilter)
        {
            // Read once before the loops so every element is filled for the same group selection.
            var gro = bidBrowser.GetSelectedGroups();
            foreach (Category currentCategory in selectedCats)
            {
                foreach (ADB.Document document in allDocuments)
                {
                    foreach (ADB.Element element in
                       new FilteredElementCollector(document).OfCategoryId(currentCategory.Id).WhereElementIsNotElementType())
                    {
                        if (FilterElementFunction != null && !FilterElementFunction.Invoke(element)) continue;
                        ElementInfoCS ic = new ElementInfoCS(element, false);
                        ic.InitalizeFieldsByGroups(element, allDocuments, false, gro);


                        if (CollectAdditionalInfoForElement != null)
                        {
                            CollectAdditionalInfoForElement(ic);
                        }


                        // Elements from any document whose PathName differs from the active
                        // document's are marked read-only.
                        if (uiApp.ActiveUIDocument.Document.PathName != document.PathName)
                        {
                            ic.ReadOnly = true;
                        }
                        // The row filter is applied only when SortFilter has at least one
                        // RowFilter entry; otherwise every element that passed
                        // FilterElementFunction is added.
                        if (SortFilter != null && SortFilter.RowFilter != null && SortFilter.RowFilter.Count > 0)
                        {
                            if (SortFilter.CheckElement(ic))
                            {
                                elements.Add(ic);
                            }
                        }
                        else
                        {
                            elements.Add(ic);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Returns the controller of the hosting form only when that form is a MODIFY2_TEST;
        /// otherwise, or on any exception, it returns null.
        /// </summary>
        private Modify2.Controllers.MultiConfigurationController2 GetFormMultiConfigurationController()
        {
            try
            {
                if (FindForm() is MODIFY2_TEST ModifyTwoTest)
                {
                    return ModifyTwoTest.FormMultiConfigurationController;
                }
            }
            catch (Exception)
            {
            }
            return null;
        }


        /// <summary>
        /// Interference variant: it never prompts for categories and builds the table from the
        /// elements passed in. bidBrowser gets the element dictionary, element-to-space map and run
        /// manager, and any manager created here is the interference-check one.
        /// </summary>
        virtual public bool Init(
            UIApplication uiApp,
            Dictionary<Element, List<Element>> elementsDictionary,
            List<Document> allDocuments,
            List<ElementInfoCS> elements,
            HashSet<ElementInfoCS> selectedElements,
            HashSet<long> categoryIds,
            bool temp,
            ref string selectedCategory,
            Dictionary<long, long> elementSpaceDictionary,
            IInterferenceRun InterferenceRunManager)
        {

            // Unlike InitElementBrowserAndBuiltTable, this always starts a new category list.
            _selectedCategories = new List<Category>();

            _allElements = elements;
            _allDocuments = allDocuments;

            this.uiApp = uiApp;
            this.selectedElements = selectedElements;

            // Build a table firstTime
            allParameters = new Dictionary<string, ParameterInfo>();
            hiddenColumns = new HashSet<string>();
            commonParameters = new Dictionary<string, ParameterInfo>(allParameters);
            groupingParameters = new Dictionary<string, ParameterInfo>();


            //Get the elements

            ElementsToDataTable table = new ElementsToDataTable(false);

            // Same load-or-default-and-save column logic as the category path, using the
            // controller already set on this control.
            _selectedParametersInfoList = LoadSelectedParameters();
            if (_selectedParametersInfoList != null)
            {
                selectedParameters = new List<string>(
                    from x in _selectedParametersInfoList
                    select x.Name);
            }
            else
            {
                _selectedParametersInfoList = DefaultColumnsInitialization(_selectedParametersInfoList);

                SaveSelectedParameters(_selectedParametersInfoList);

                selectedParameters = new List<string>(
                    from x in _selectedParametersInfoList
                    select x.Name);
            }
            AddSpecialColumns();
            for (int i = 0; i < elements.Count; i++)
            {
                CategoryNames.Add(elements[i].Category);
            }

            if (CategoryNames.Count == 1)
            {
                CategoryName = " - " + CategoryNames.ElementAt(0);
                _isMultipleCategories = false;
            }
            else if (CategoryNames.Count > 1)
            {
                CategoryName = "";
                _isMultipleCategories = true;
            }

            // BuildTable fills allParameters, commonParameters and groupingParameters through ref,
            // which is why they are re-created just above.
            _dataTable = table.BuildTable(elements, hiddenColumns, ref allParameters, ref commonParameters, allDocuments, false, true, ref groupingParameters);

            if (_dataTable == null)
            {
                return false;
            }
            
            // Called only after a non-null table is built, so bidBrowser never receives a null
            // table from this overload.
            bidBrowser.Init(uiApp, _dataTable, selectedParameters, controler, elements, elementsDictionary, allDocuments, elementSpaceDictionary, InterferenceRunManager);

            bidBrowser.AfterConfigure += bidBrowser.FillMoreElementInfoIfNeeded;

            // An existing manager from an earlier Init is kept, so the interference manager is
            // created only when none exists.
            if (_bem == null)
            {
                _bem = new InterFerenceCheck_BidBrowserElementManager(
                    bidBrowser,
                    "ZALTEZAElementHid",
                    uiApp,
                    pnDynamicSection,
                    ConfigAppDomain.GetComponentDisplayName(),
                    TaskExecutor.GetModellesTaskExecutor("LanmeNo.Revit.Extentions.Modeless_Task_Executor"));
                _bem.GenerateElementSelectionFunction();
            }
            return true;
        }
    }
}
