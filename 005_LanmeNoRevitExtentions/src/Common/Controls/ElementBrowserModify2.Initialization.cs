/*
 * Sets up a grid control that turns lists of Revit elements into a DataTable and hands it to the
 * embedded bidBrowser for display and editing. The main Init loads the saved column selection, or
 * builds and saves a default one. It then builds the table, drops rows that repeat an element's
 * unique id, starts the browser in intersection mode and creates the element manager once.
 * Init(string) wires buttons and grid events to the browser. The older overloads ask for
 * categories when no elements are given and build the table through InitData. The methods share
 * _dataTable, the parameter dictionaries, selectedParameters, controler and _bem, so the controler
 * and _bem must exist before the handlers that use them run.
 */
#define DESKTOP

namespace LanmeNo.Revit.Extentions.Common.Controls
{
    using LanmeNo.Common.Excecutors.AppDomainBasedStatic;
    using LanmeNo.ElementExtentions;
    using LanmeNo.ElementUtils;
    using LanmeNo.Revit.Extentions.Common.Controls;
    using LanmeNo.Revit.Extentions.BID;
    using LanmeNo.Revit.Extentions.Common.Forms;
    using LanmeNo.Revit.Extentions.Common.Interfaces;
    using LanmeNo.Revit.Extentions.Utilities;
    using LanmeNo.Utilities.Extensions;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Windows.Forms;
    using Ac.Mui;
    using LanmeNo.Common.UI;
    using LanmeNo.Utilities.AppDomainUtils;
    using System.CodeDom;
    using LanmeNo.Revit.Extentions.Common.InterferenceCheck.WithTable;

    /// <summary>
    /// User control that browses element data in a grid with the selected parameter columns
    /// </summary>
    public partial class ElementBrowserModify2 : UserControl
    {
        #region Init

        /// <summary>
        /// Returns false only when BuildTable gives no table; otherwise it configures bidBrowser
        /// and returns true. The parameter dictionaries are rebuilt on every call, and BuildTable
        /// fills them through ref.
        /// </summary>
        public virtual bool Init(
             UIApplication uiApp,
             Dictionary<Element, List<Element>> elementsDictionary,
             List<Document> allDocuments,
        List<ElementInfoCS> elements,
        HashSet<ElementInfoCS> selectedElements,
            HashSet<long> categoryIds,
            bool temp,
            ref string selectedCategory,
            Dictionary<long, long> elementSpaceDictionary,
            IInterferenceRun InterferenceRunManager,
            DataTable ElementRelations,
            DataTable AditionalInfo)
        {
            // Clears category picks from an earlier session so they do not carry into this one.
            _selectedCategories = new List<Category>();

            _allElements = elements;
            _allDocuments = allDocuments;
            this.uiApp = uiApp;
            this.selectedElements = selectedElements;

            allParameters = new Dictionary<string, ParameterInfo>();
            hiddenColumns = new HashSet<string>();
            // Copies allParameters while it is still empty, so commonParameters starts empty and
            // only BuildTable fills it.
            commonParameters = new Dictionary<string, ParameterInfo>(allParameters);
            groupingParameters = new Dictionary<string, ParameterInfo>();

            ElementsToDataTable elementsToDataTable = new ElementsToDataTable(false);

            // A null result means no saved selection exists. Defaults are then built and saved at
            // once, so the next load finds a list.
            _selectedParametersInfoList = LoadSelectedParameters();

            if (_selectedParametersInfoList == null)
            {
                _selectedParametersInfoList = DefaultColumnsInitialization(_selectedParametersInfoList);
                SaveSelectedParameters(_selectedParametersInfoList);
            }

            // Keeps only the names, in the same order as the saved list, because the browser is
            // given the column names.
            selectedParameters = new List<string>(_selectedParametersInfoList.Select(x => x.Name));

            // Runs after selectedParameters is rebuilt, the same order that
            // RefreshSelectedParameters uses.
            AddSpecialColumns();

            // CategoryNames is not cleared in this method, so names from an earlier call stay in
            // it.
            for (int i = 0; i < elements.Count; i++)
            {
                CategoryNames.Add(elements[i].Category);
            }

            // With a single name such as "Walls", CategoryName becomes " - Walls". With none,
            // neither branch runs and CategoryName and _isMultipleCategories keep their earlier
            // values.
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


            // This BuildTable overload fills allParameters, commonParameters and
            // groupingParameters through ref. A null result stops Init before bidBrowser is
            // touched.
            _dataTable = elementsToDataTable.BuildTable(elements, hiddenColumns, ref allParameters, ref commonParameters, allDocuments, false, true, ref groupingParameters);

            if (_dataTable == null)
            {
                return false;
            }

            // Runs before the table reaches bidBrowser, so the grid never receives two rows for
            // one element.
            AddUniqueIDandRemoveDublicatedRows(ref _dataTable);

            // Both tables are assigned before InitIntersection is called, so they are in place
            // while it runs.
            bidBrowser.ElementRelations = ElementRelations;
            bidBrowser.AdditionalInfo = AditionalInfo;
            // controler is passed as it stands. Init(string) is the method here that creates it
            // when it is null, so the order of those calls decides what the browser receives.
            bidBrowser.InitIntersection(
                        uiApp,
                        _dataTable,
                        selectedParameters,
                        controler,
                        uiApp.ActiveUIDocument.Document, null,
                        elementsDictionary,
                        elementSpaceDictionary, InterferenceRunManager, null);



            bidBrowser.AfterConfigure += bidBrowser.FillMoreElementInfoIfNeeded;

            // The manager is created only once per control; later Init calls reuse the one built
            // with the first bidBrowser and uiApp.
            if (_bem == null)
            {
                // "ZALTEZAElementHid" is the same column name that
                // AddUniqueIDandRemoveDublicatedRows and bidBrowser_AfterConfigure read the
                // ElementInfoCS from.
                _bem = new InterFerenceCheck_BidBrowserElementManager(
                       bidBrowser,
                       "ZALTEZAElementHid",
                       uiApp,
                       pnDynamicSection,
                       LanmeNo.Utilities.AppDomainUtils.ConfigAppDomain.GetComponentDisplayName(),
                       LanmeNo.Common.Excecutors.AppDomainBasedStatic.TaskExecutor.GetModellesTaskExecutor("LanmeNo.Revit.Extentions.Modeless_Task_Executor")
                   );

                // Called right after construction, so the selection function exists before any
                // user interaction.
                _bem.GenerateElementSelectionFunction();
            }

            return true;
        }

        /// <summary>
        /// Adds a UNIQUE_ID column, and DataTable throws DuplicateNameException if the table
        /// already has one, so it can run only once per table. The first row for each unique id is
        /// kept and every later row with that id is removed.
        /// </summary>
        public static void AddUniqueIDandRemoveDublicatedRows(ref DataTable dataTable)
        {
            dataTable.Columns.Add("UNIQUE_ID", typeof(string));

            foreach (DataRow dataRow in dataTable.Rows)
            {
                try
                {
                    // A row whose hidden cell is not an ElementInfoCS keeps a DBNull UNIQUE_ID.
                    // Any exception is swallowed for that row alone.
                    var element = dataRow["ZALTEZAElementHid"] as ElementInfoCS;
                    if (element != null)
                    {
                        dataRow["UNIQUE_ID"] = element.Element.UniqueId;
                    }
                }
                catch { }

            }

            // Example: rows A(x), B(y), C(x) and D(x) give allUid {x, y} and dublicatedRows {x:
            // [C, D]}, so A and B stay.
            Dictionary<string, List<DataRow>> dublicatedRows = new Dictionary<string, List<DataRow>>();
            HashSet<string> allUid = new HashSet<string>();

            foreach (DataRow dataRow in dataTable.Rows)
            {
                try
                {
                    // Casting DBNull to string throws, and the catch below skips the row, so rows
                    // without an id are never treated as duplicates.
                    string uid = (string)dataRow["UNIQUE_ID"];

                    if (!string.IsNullOrEmpty(uid))
                    {
                        if (!allUid.Contains(uid))
                        {
                            allUid.Add(uid);
                        }
                        else
                        {
                            if (!dublicatedRows.ContainsKey(uid))
                            {
                                dublicatedRows.Add(uid, new List<DataRow>());
                            }
                            dublicatedRows[uid].Add(dataRow);
                        }
                    }
                }
                catch { }
            }

            // Removal runs after the scan because removing rows while enumerating Rows would break
            // the foreach.
            if (dublicatedRows != null && dublicatedRows.Count > 0)
            {
                foreach (var kvp in dublicatedRows)
                {
                    try
                    {
                        if (kvp.Value != null && kvp.Value.Count > 0)
                        {
                            foreach (var dataRow in kvp.Value)
                            {
                                dataTable.Rows.Remove(dataRow);
                            }
                        }
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Prompts the user to select categories
        /// </summary>
        /// <returns></returns>
        private bool PromptSelectCategory(out List<Category> selectedCats, bool multiSelect = false, HashSet<long> categoryIds = null)
        {
            // Assigned first so the out value is set on every return path, including the early
            // single-select return.
            selectedCats = new List<Category>();

            // Check with body elements
            var itemsAll = CategoryUtils.ChooseCategory(uiApp, null);

            // filter 

            if (itemsAll != null && itemsAll.Count > 0)
            {
                // Filtering applies only when categoryIds has entries. The ids are compared with
                // IntOrLong so long ids match too.
                if (categoryIds != null && categoryIds.Count > 0)
                {
                    // filter and remove
                    var itemsFiltered = new Dictionary<string, Category>();

                    foreach (var kvp in itemsAll)
                    {
                        if (kvp.Value != null && kvp.Value.Id != null && categoryIds.Contains(kvp.Value.Id.IntOrLong()))
                        {
                            itemsFiltered.Add(kvp.Key, kvp.Value);
                        }
                    }

                    // When no offered category is in categoryIds, the user is told which ones are
                    // required and the list is cleared, so no dialog opens and the method returns
                    // false.
                    if (itemsFiltered != null && itemsFiltered.Count > 0)
                    {
                        itemsAll.Clear();
                        itemsAll = itemsFiltered;
                    }
                    else
                    {
                        // append required multicategories missig message here
                         string categories= string.Empty;

                        foreach (long cats in categoryIds)
                        {
                            // The id is cast straight to BuiltInCategory. An id that is not a
                            // member of the enum prints as its number, because Enum.ToString does
                            // that.
                            BuiltInCategory bic = (BuiltInCategory)cats;
                            categories += " - " + bic.ToString() + "\n";
                        }

                        MessageBox.Show(string.Format(Localization.GetString("messageMissingCategories"), categories), Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Information);

                        itemsAll.Clear();
                    }
                }
            }

            if (itemsAll != null && itemsAll.Count > 0)
            {
                DataTable dataTable = new DataTable();

                // CategoryElement holds the Category object itself and Category holds its display
                // key. The view sorts by the display text.
                dataTable.Columns.Add("CategoryElement", typeof(Category));
                dataTable.Columns.Add("Category");
                dataTable.DefaultView.Sort = "Category";

                foreach (KeyValuePair<string, Category> kvp in itemsAll)
                {
                    dataTable.Rows.Add(kvp.Value, kvp.Key);
                }

                dataTable.DefaultView.Sort = "Category";

                GC.Collect();

                string caption = Localization.GetString("globalCaptionSelectCategories");

                string columnName = Localization.GetString("SelectCategoryForm");

                using (var frm = new FormShowData(dataTable.DefaultView, caption, DataGridViewSelectionMode.FullRowSelect, new bool[] { false, true }, new int[] { 10, 300 }, new string[] { "CategoryElement", columnName }))
                {

                frm.EnableDoubleClick();

                frm.dataGrid.MultiSelect = multiSelect;

                frm.Width = 300;

                // Shown modally with a FormWrapper as owner. Only an OK result is read back; any
                // other result leaves selectedCats empty.
                DialogResult dialogResult = frm.ShowDialog(new LanmeNo.Revit.Extentions.Common.Controls.Modify2.Controllers.ModifyModlessFormControls.FormWrapper());

                Category selectedCat = null;

                if (dialogResult == DialogResult.OK)
                {
                    DataGridViewSelectedRowCollection selectedRows = frm.dataGrid.SelectedRows;

                    if (selectedRows != null)
                    {
                        foreach (DataGridViewRow selectedRow in selectedRows)
                        {
                            try
                            {
                                // In multi-select mode, duplicates are skipped by Id. In
                                // single-select mode, the first selected row is taken and the
                                // method returns true at once.
                                if (multiSelect)
                                {
                                    selectedCat = selectedRow.Cells["CategoryElement"].Value as Category;

                                    // Check 
                                    if (!selectedCats.Any(x => x.Id == selectedCat.Id))
                                    {
                                        selectedCats.Add(selectedCat);
                                    }
                                    // Set on every row in multi-select mode, so the flag is true
                                    // even when the user picked one row.
                                    _isMultipleCategories = true;
                                }
                                else
                                {
                                    selectedCat = selectedRow.Cells["CategoryElement"].Value as Category;

                                    selectedCats.Add(selectedCat);

                                    _isMultipleCategories = false;

                                    // Could be only ONE
                                    return true;
                                }
                            }
                            catch
                            {
                                ;
                            }
                        }
                    }
                }
                }
            }

            // True when at least one category was collected; this covers the multi-select case
            // after the loop.
            if (selectedCats.Count > 0)
            {
                return true;
            }

            return false;
        }
        #endregion

        #region Handlers
        /// <summary>
        /// Stores the parameters file name, makes sure a controler exists and attaches all grid and
        /// button handlers. An existing controler is kept, and a new ElementInfoControler is made
        /// only when it is null.
        /// </summary>
        public virtual void Init(string specifiedParametersFileName)
        {
            // Remember new specified name for the parameters loading
            _specifiedParametersFileName = specifiedParametersFileName;

            if (controler == null)
            {
                controler = new ElementInfoControler();
            }

            // Reuses the browser's generic buttons, with localized captions, for parameter and
            // category selection.
            bidBrowser.GenericButton.Visible = true;
            bidBrowser.GenericButton.Text = Localization.GetString("globalCaptionSelectParameters");
            bidBrowser.GenericButton.Click += GenericButton_Click;

            // The null check and the empty catch let the rest of the wiring go on when the second
            // button is missing or fails.
            try
            {
                if (bidBrowser.GenericButton1 != null)
                {
                    bidBrowser.GenericButton1.Visible = true;
                    bidBrowser.GenericButton1.Text = Localization.GetString("globalCaptionSelectCategories");
                    bidBrowser.GenericButton1.Click += GenericButton1_Click;
                }
            }
            catch { }

            // Init the events using controler
            bidBrowser.BeforeConfigure += bidBrowser_BeforeConfigure;
            bidBrowser.AfterConfigure += bidBrowser_AfterConfigure;

            // Both delete handlers write to _bem, which only the main Init creates. If a delete
            // fires before that, these handlers throw.
            bidBrowser.BeforeDelete += bidBrowser_BeforeDelete;
            bidBrowser.AfterDelete += bidBrowser_AfterDelete;

            // Row Selected Changed
            bidBrowser.DataSourceChanged += DataGridView_DataSourceChanged;
            bidBrowser.TreeAfterSelect += bidBrowser_TreeAfterSelect;
            bidBrowser.RowDeleted += bidBrowser_RowDeleted;
            bidBrowser.DataGridView.CellValueChanged += DataGridView_CellValueChanged;
            bidBrowser.DataGridView.CellFormatting += DataGridView_CellFormatting;
            bidBrowser.DataGridView.CellBeginEdit += DataGridView_CellBeginEdit;
            bidBrowser.DataGridView.DataError += DataGridView_DataEror;

            // Initalizes Base context menu
            InitalizeMenuItems();

            // A new DataGridSort is made on each call, and its handler sorts when a column header
            // is clicked.
            DataGridSort dataGridSort = new DataGridSort();
            bidBrowser.dataGridView.ColumnHeaderMouseClick += dataGridSort.SortHandlerForms;

            // Shared parameters
            if (IncludeSharedParametersCreationMenuItem)
            {
                InitializeCreateSharedParametersMenuItem();
            }
        }

        /// <summary>
        /// Works only when the host form is a MODIFY2_TEST. It takes the elements of the selected
        /// rows and checks that they span at most one category before opening a parameter-creation
        /// flow.
        /// </summary>
        private void menuItemShowGeneralParameterCreationForm_Click(object sender, EventArgs e)
        {
            var frm_BID = this.FindForm() as MODIFY2_TEST;

            if (frm_BID == null)
            {
                return;
            }

            var dataCellsList = GetSelectedElementInfoCSList();
            if (dataCellsList != null && dataCellsList.Count > 0)
            {
                List<Element> elements = new List<Element>();

                // Collects distinct category ids. Elements without a category add nothing, so a
                // selection with no categories still passes the check below.
                HashSet<long> elementCards = new HashSet<long>();

                foreach (var dataCell in dataCellsList)
                {
                    if (dataCell != null && dataCell.Element != null)
                    {
                        elements.Add(dataCell.Element);

                        if (dataCell.Element.Category != null
                            && dataCell.Element.Category.Id != null && !elementCards.Contains(dataCell.Element.Category.Id.IntOrLong()))
                        {
                            elementCards.Add(dataCell.Element.Category.Id.IntOrLong());
                        }
                    }
                }

                // Two or more categories stop the action with a message, and nothing is created.
                if (elementCards.Count > 1)
                {
                    //Please select only one element
                    MessageBox.Show(Localization.GetString("messagePleaseSelectOnlyOneCartegory"), Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    // SELECT FROM FAMILY
                    if (frm_BID.LibraryLocation != null)
                    {
                        // A Revit SubTransaction can only start inside an open Transaction on the
                        // same document.
                        SubTransaction subTransaction = new SubTransaction(uiApp.ActiveUIDocument.Document);

                        try
                        {
                            var catsAll = GetAllElementsCategories();

                            if (catsAll == null)
                            {
                                return;
                            }

                            // These early returns happen before Start, so there is nothing to roll
                            // back. The category count from GetAllElementsCategories must be
                            // exactly one.
                            if (catsAll.Count != 1)
                            {
                                return;
                            }

                            subTransaction.Start();

                            var normdata = new NormativeData(uiApp, frm_BID.LibraryLocation, null);

                            // The single category's key becomes the CategoryId, and the elements
                            // from the selected rows are handed over.
                            normdata.CategoryId = catsAll.ElementAt(0).Key;
                            normdata.Elements = elements;

                            string title = Localization.GetString("menuItemShowGeneralParameterCreationForm");

                            // On Succeeded, the document is regenerated before and after
                            // RefreshAllData so the grid reads the new values, and then the
                            // subtransaction commits. Any other result rolls it back.
                            if (normdata.ManageData("PV_M_", title) == Result.Succeeded)
                            {
                                DocumentRefreshUtils.RegenerateDocument(uiApp.ActiveUIDocument.Document);

                                // Refresh - resets headers too
                                RefreshAllData(false);
                                DocumentRefreshUtils.RegenerateDocument(uiApp.ActiveUIDocument.Document);

                                SubTransactionUtilities.Commit(subTransaction);
                            }
                            else
                            {
                                SubTransactionUtilities.RollBack(subTransaction);
                            }
                        }
                        catch
                        {
                            SubTransactionUtilities.RollBack(subTransaction);
                        }
                    }

                    // SELECT FROM DLL - current main logic
                    else if (new DataReader.GeneralParameterCreatorFormWithWizzard(uiApp,
                        Localization.GetString("commandCreateParametes"), elements, true).ShowDialog() == DialogResult.OK)
                    {
                        // Refresh - resets headers too
                        RefreshAllData(false);
                    }
                }
            }
            else
            {
                //Please select one data row
                MessageBox.Show(Localization.GetString("messagePleaseSelectOneDataRow"), Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Like RefreshSelectedParameters, but the fallback list comes from the caller and load or
        /// save failures are swallowed. It finishes by calling Init(string), which stores the same
        /// file name again.
        /// </summary>
        public virtual void InitWithDefaultSelectedParameters(string specifiedParametersFileName, List<ParameterInfo> defaultParametersList)
        {
            // Remember new specified name for the parameters loading
            _specifiedParametersFileName = specifiedParametersFileName;

            // EXTERNAL PARAMTERS DEFAULT
            try
            {
                // A failed load is treated the same as having no saved list.
                _selectedParametersInfoList = LoadSelectedParameters();
            }
            catch
            {
                _selectedParametersInfoList = null;
            }

            if (_selectedParametersInfoList != null)
            {
                selectedParameters = new List<string>(_selectedParametersInfoList.Select(x => x.Name));
            }
            else
            {
                try
                {
                    // A failed save is ignored; the defaults are still used for this session.
                    try { SaveSelectedParameters(defaultParametersList); } catch { }

                    _selectedParametersInfoList = defaultParametersList;

                    // If defaultParametersList is null, Select throws, the catch clears
                    // _selectedParametersInfoList, and selectedParameters keeps its previous
                    // value.
                    selectedParameters = new List<string>(_selectedParametersInfoList.Select(x => x.Name));

                }
                catch
                {
                    _selectedParametersInfoList = null;
                }
            }

            // Init command
            Init(specifiedParametersFileName);
        }
        #endregion

        #region Internal methods

        /// <summary>
        /// Returns the index of the first separator, or 0 when there is none. Example: items [A, B,
        /// Separator, C] give 2. A separator at index 0 also gives 0.
        /// </summary>
        internal int GetFirstMenuSeparatorIndex(System.Windows.Forms.ToolStripItemCollection toolStripItemCollection)
        {
            for (int i = 0; i < toolStripItemCollection.Count; i++)
            {
                if (toolStripItemCollection[i] is System.Windows.Forms.ToolStripSeparator)
                {
                    return i;
                }
            }
            return 0;
        }


        /// <summary>
        /// Marks the delete as finished for the element manager; bidBrowser_BeforeDelete resets
        /// this flag.
        /// </summary>
        protected void bidBrowser_AfterDelete(object sender, EventArgs e)
        {
            _bem._deleteCompleted = true;
        }

        protected virtual void bidBrowser_BeforeDelete(object sender, EventArgs e)
        {
            _bem._deleteCompleted = false;
        }

        /// <summary>
        /// Reloads or creates the column selection for the given file name without rebuilding the
        /// table. The file name is stored before loading, the same order the other entry points
        /// use.
        /// </summary>
        public virtual void RefreshSelectedParameters(string specifiedParametersFileName)
        {
            // Remember new specified name for the parameters loading
            _specifiedParametersFileName = specifiedParametersFileName;

            _selectedParametersInfoList = LoadSelectedParameters();

            if (_selectedParametersInfoList == null)
            {
                _selectedParametersInfoList = DefaultColumnsInitialization(_selectedParametersInfoList);
                SaveSelectedParameters(_selectedParametersInfoList);
            }

            selectedParameters = new List<string>(_selectedParametersInfoList.Select(x => x.Name));

            AddSpecialColumns();
        }
        #endregion


        #region Older Init Code

        /// <summary>
        /// Passes a null category form, so the full overload creates one if the element list is
        /// empty.
        /// </summary>
        public virtual bool Init(System.Windows.Forms.Form form, UIApplication uiApp, List<Document> allDocuments, List<ElementInfoCS> elements, HashSet<ElementInfoCS> selectedElements)
        {
            return Init(form, uiApp, allDocuments, elements, selectedElements, null);
        }

        /// <summary>
        /// When elements is empty, a SelectCategoryModify2 dialog is shown. OK replaces the local
        /// list and adds every chosen element to selectedElements; any other result returns false.
        /// The caller's own list reference is not replaced.
        /// </summary>
        public virtual bool Init(System.Windows.Forms.Form form, UIApplication uiApp, List<Document> allDocuments, List<ElementInfoCS> elements, HashSet<ElementInfoCS> selectedElements, SelectCategoryModify2 formSelectCategory)
        {
            this.uiApp = uiApp;
            this.selectedElements = selectedElements;

            allParameters = new Dictionary<string, ParameterInfo>();
            hiddenColumns = new HashSet<string>();
            commonParameters = new Dictionary<string, ParameterInfo>(allParameters);

            ElementsToDataTable elementsToDataTable = new ElementsToDataTable(false);

            if (elements.Count == 0)
            {
                if (formSelectCategory == null)
                {
                    formSelectCategory = new SelectCategoryModify2(uiApp);
                }

                formSelectCategory.ShowDialog();

                if (formSelectCategory.DialogResult == DialogResult.OK)
                {
                    elements = formSelectCategory.CategoryElements;
                    foreach (ElementInfoCS element in elements)
                    {
                        selectedElements.Add(element);
                    }
                }
                else
                {
                    return false;
                }
            }

            // Created lazily so this BuildTable overload always gets a set.
            if (HiddenParameters == null)
            {
                HiddenParameters = new HashSet<string>();
            }


            // This overload takes HiddenParameters and AddBidGoupingParameters and does not fill
            // groupingParameters.
            _dataTable = elementsToDataTable.BuildTable(elements, hiddenColumns, HiddenParameters, ref allParameters, ref commonParameters, allDocuments, AddBidGoupingParameters);

            if (_dataTable == null)
            {
                return false;
            }
            else
            {
                try
                {
                    // The controler may or may not implement IBidBrowserDataProceeder. Errors
                    // while preparing data are swallowed so the table is still shown.
                    IBidBrowserDataProceeder dataProceeder = controler as IBidBrowserDataProceeder;

                    if (dataProceeder != null)
                    {
                        dataProceeder.PrepareBidBrowserData(_dataTable, ref allParameters);
                    }
                }
                catch (Exception)
                {

                }
            }

            // The cast to BidBrowserControler throws InvalidCastException when controler is some
            // other type; a null controler passes through as null.
            bidBrowser.Init(uiApp, _dataTable, selectedParameters, (BidBrowserControler)controler);

            return true;
        }

        /// <summary>
        /// Builds the table from _allElements and _allDocuments, which InitNew or the main Init
        /// must set first. useCreateTableBySelectedParameters decides whether the build uses every
        /// parameter or is driven by _selectedParametersInfoList.
        /// </summary>
        protected bool InitData()
        {
            ElementsToDataTable elementsToDataTable = new ElementsToDataTable(false);

            if (!useCreateTableBySelectedParameters)
            {
                _dataTable = elementsToDataTable.BuildTable(_allElements, hiddenColumns, ref allParameters, ref commonParameters, _allDocuments, false, true, ref groupingParameters);

            }
            else
            {
                _dataTable = elementsToDataTable.BuildTableBySelectedParametersWithAllParametersExtraction(_allElements, _selectedParametersInfoList, hiddenColumns, new HashSet<string>(), ref allParameters, ref commonParameters, _allDocuments, false, true, ref groupingParameters);

            }

            if (_dataTable == null)
            {
                return false;
            }

            bidBrowser.Init(uiApp, _dataTable, selectedParameters, (BidBrowserControler)controler);

            return true;
        }

        /// <summary>
        /// Lets the user pick categories, and from them the parameters file, the controler and the
        /// elements to load. It returns true when the prompt is confirmed, even if no categories
        /// come back, and false otherwise. The progress display is hidden on both paths.
        /// </summary>
        protected virtual bool InitFromEmptySelection(List<Document> allDocuments, ref List<ElementInfoCS> elements)
        {
            GC.Collect();

            ModifyElementsCategories modifyElementsCategories = new ModifyElementsCategories(new DocumentContainer(uiApp, false, true));
            modifyElementsCategories.MultiSelect = true;

            if (modifyElementsCategories.PromptSelectCategoryWithCategoryGroupingTabs())
            {
                List<Category> selectedCategories = modifyElementsCategories.SelectedCategories;

                _selectedCategories = new List<Category>();
                elements = new List<ElementInfoCS>();

                if (selectedCategories != null && selectedCategories.Count > 0)
                {
                    // Only cleared when categories were chosen, so a confirmed empty pick leaves
                    // the earlier name map untouched.
                    this.selectedCategories.Clear();

                    foreach (Category category in selectedCategories)
                    {
                        try
                        {
                            _selectedCategories.Add(category);

                            // Dictionary.Add throws on a repeated name. The catch keeps the first
                            // category for each name in the map, while _selectedCategories keeps
                            // them all.
                            try { this.selectedCategories.Add(category.Name, category); } catch (Exception ex) { }
                        }
                        catch { }
                    }

                    if (_selectedCategories.Count == 1)
                    {
                        _isMultipleCategories = false;

                        // For one category named "Walls", the file is
                        // selectedParametersFilePreffix + "Walls" + ".xml", and the controler's
                        // grouping file adds groupingFilePreffix in front.
                        string _specifiedParametersFileName = selectedParametersFilePreffix + _selectedCategories[0].Name + ".xml";

                        controler = new ElementInfoControlerModify2(groupingFilePreffix + _specifiedParametersFileName, _specifiedParametersFileName);

                        // The new controler is handed to bidBrowser before
                        // RefreshSelectedParameters runs, so both use the same instance.
                        bidBrowser._controler = controler;

                        RefreshSelectedParameters(_specifiedParametersFileName);

                        SelectedCategoriesChanged(_selectedCategories[0].Name, null);
                    }
                    else
                    {
                        _isMultipleCategories = true;

                        // Several categories share one file, selectedParametersFilePreffix +
                        // "Default.xml".
                        string _specifiedParametersFileName = selectedParametersFilePreffix + "Default" + ".xml";

                        controler = new ElementInfoControlerModify2(groupingFilePreffix + _specifiedParametersFileName, _specifiedParametersFileName);

                        bidBrowser._controler = controler;

                        RefreshSelectedParameters(_specifiedParametersFileName);

                        SelectedCategoriesChanged("", null);
                    }

                    // Group data is read after the controler is set. Each category then adds its
                    // elements to the same list through ref.
                    var groupData = bidBrowser.GetSelectedGroups();

                    foreach (Category category in _selectedCategories)
                    {
                        ElementInfoCS.GetCategoryPartialElementInfoCS(allDocuments, category, ref elements, groupData);
                    }
                }
                ProgressUtilities.Hide();
                return true;
            }
            ProgressUtilities.Hide();
            return false;
        }

        /// <summary>
        /// Empty input starts the category prompt, and a cancel returns false. The chosen elements
        /// are stored in _allElements, and then InitData builds the grid.
        /// </summary>
        public virtual bool InitNew(UIApplication uiApp, List<Document> allDocuments, List<ElementInfoCS> elements, HashSet<ElementInfoCS> selectedElements)
        {
            this.uiApp = uiApp;
            this.selectedElements = selectedElements;
            _allDocuments = allDocuments;

            _selectedCategories = new List<Category>();

            allParameters = new Dictionary<string, ParameterInfo>();
            hiddenColumns = new HashSet<string>();
            commonParameters = new Dictionary<string, ParameterInfo>(allParameters);

            if (elements.Count == 0)
            {
                if (!InitFromEmptySelection(allDocuments, ref elements))
                    return false;
            }

            _allElements = elements;

            return InitData();
        }

        /// <summary>
        /// Marks the rows of the previously selected categories as selected
        /// </summary>
        protected virtual void FormShowData_FormAfterShown(object sender, EventArgs e)
        {
            // Rows are matched to earlier picks by Category name, not Id. Rows whose cell is not a
            // Category keep their selection state.
            if (_selectedCategories != null && _selectedCategories.Count > 0)
            {
                FormShowData frm = sender as FormShowData;

                if (frm != null)
                {
                    foreach (DataGridViewRow row in frm.dataGrid.Rows)
                    {
                        Category cat = row.Cells["CategoryElement"].Value as Category;
                        if (cat != null)
                        {
                            bool found = false;

                            foreach (Category selectedCat in _selectedCategories)
                            {
                                if (selectedCat.Name == cat.Name)
                                {
                                    found = true;
                                    break;
                                }
                            }

                            if (found)
                            {
                                row.Selected = true;
                            }
                            else
                            {
                                row.Selected = false;
                            }
                        }
                    }
                    

                    // The width is set again after the form is shown, matching the width used when
                    // the form was created.
                    frm.Width = 300;
                }
            }
        }

        #endregion

        #region overriden code

        /// <summary>
        /// Restores the rows captured in bidBrowser_BeforeConfigure by keeping only rows whose
        /// hidden element is in that set. A failed cast is swallowed, and the grid then stays
        /// unfiltered.
        /// </summary>
        protected virtual void bidBrowser_AfterConfigure(object sender, EventArgs e)
        {
            if (selectedElementsFromCurrentGridView != null && selectedElementsFromCurrentGridView.Count > 0)
            {
                try
                {
                    bidBrowser.FilterRows(a => { return selectedElementsFromCurrentGridView.Contains((ElementInfoCS)((DataRow)a)["ZALTEZAElementHid"]); });
                }
                catch { }
            }
        }

        private void bidBrowser_BeforeConfigure(object sender, EventArgs e)
        {
            // Captured before configuration so the same rows can be filtered back in once the grid
            // is rebuilt.
            selectedElementsFromCurrentGridView = GetCurrentGridViewRows();
        }

        /// <summary>
        /// Returns true when every cell shares one row index, including an empty collection.
        /// Example: cells in rows 3, 3 and 5 return false when row 5 is reached.
        /// </summary>
        private bool IsSelectedCellsOnSameRow(DataGridViewSelectedCellCollection selectedCells)
        {
            int rowIndex = -1;

            foreach (DataGridViewCell cell in selectedCells)
            {
                if (rowIndex != -1)
                {
                    if (cell.RowIndex == rowIndex)
                    {
                        continue;
                    }
                    else
                    {
                        return false;
                    }
                }

                rowIndex = cell.RowIndex;
            }

            return true;
        }
        #endregion
    }
}
