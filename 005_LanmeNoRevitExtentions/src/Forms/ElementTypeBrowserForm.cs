/*
 * Lets the user pick an element type in a category browser control, narrowed by a family search
 * control, and reports the pick through SelectedElementId, DialogResult, exitCode or
 * selectedFamilySymbolForDrag. After construction one Initialize overload must be called: each
 * restores the saved window layout, stores the UIApplication, turns category ids into family ids
 * for the search control, and wires catBrowser's list and tree callbacks to itemSelected and
 * treeAfterSelect, which set selectedElementId and enable the buttons. Search results come back
 * through FoundFamiliesCallBack, which filters the browser and saves the request as XML for
 * DeserializeAndSetSearchRequest to replay later. Static fields carry position, size and splitter
 * between instances: FormClosing writes them and SetPosition reads them.
 */
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions.Common.Controls;
using LanmeNo.Revit.Extentions.Properties;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace LanmeNo.Revit.Extentions.Forms
{
    public partial class ElementTypeBrowserForm : Form, IF1Help
    {
        /// <summary>
        /// Static, so every instance in the process shares them. A locationX of 0 tells SetPosition
        /// that no earlier instance has stored a layout.
        /// </summary>
        private static int locationX;
        private static int locationY;
        private static int formHeight;
        private static int formWidth;
        private static int splitterDistance;
        private UIApplication _uiApp;
        /// <summary>
        /// Null until exactly one list item, or a tree node whose type is a FamilySymbol, is
        /// chosen. OK, Edit Family, type naming and drag-drop all read it.
        /// </summary>
        private ElementId selectedElementId;
        public ElementId SelectedElementId => selectedElementId;
        /// <summary>
        /// Closed together with this form when OK or Cancel is pressed.
        /// </summary>
        private Form _BIDForm;
        private List<int> _selectedElementsIds;
        /// <summary>
        /// Receives the type naming result in buttonTypeNameConfiguration_Click, so it must be set
        /// by the cbc Initialize overload or SetCBC before that button can be used.
        /// </summary>
        private CategoryBrowserController _cbc;
        /// <summary>
        /// Shown by the type name configuration button. Callers may replace it with another
        /// ITypeNamingController before showing the form.
        /// </summary>
        public ITypeNamingController TypeNamingController = new TypeNamingDefaultController(true);
        /// <summary>
        /// Edit Family commits this transaction if it has been started. Its finally block restarts
        /// it only when the status then reads RolledBack.
        /// </summary>
        private Transaction _currentTransaction;
        public Transaction CurrentTransaction
        {
            get => _currentTransaction;
            set => _currentTransaction = value;
        }
        public List<Element> intialSelectedElementsForTypeChange;
        /// <summary>
        /// Reset to empty on every Load. Set to "DragDrop" when a drag-drop hides the form.
        /// </summary>
        public string exitCode = string.Empty;
        /// <summary>
        /// Read only in the Load handler, so it must be set before the form is shown.
        /// </summary>
        public bool EnableDragDropWithSymbolPlace;
        public FamilySymbol selectedFamilySymbolForDrag;
        /// <summary>
        /// When true, OK shows a message and keeps the form open until a type is selected.
        /// </summary>
        public bool oneSelected;
        /// <summary>
        /// The DesignMode check keeps localization, search setup and the F1 help hook out of the
        /// forms designer.
        /// </summary>
        public ElementTypeBrowserForm(Transaction currentTransaction = null)
        {
            _currentTransaction = currentTransaction;
            InitializeComponent();
            if (!DesignMode)
            {
                Ac.Mui.Localization.SetControlsText(this);
                InitializeSearchComponent();
                HelpRequested += OpenHelp;
            }
        }
        /// <summary>
        /// Loads the default conditions and search types first, then registers
        /// FoundFamiliesCallBack through the FoundFamilies delegate so the search control can
        /// report results.
        /// </summary>
        public void InitializeSearchComponent()
        {
            familySearchControl.InitializeDefaultSearchCondition();
            familySearchControl.InitializeDefaultSearchTypes();
            FoundFamilies foundFamilies = new FoundFamilies(FoundFamiliesCallBack);
            familySearchControl.SetSearchCallback(foundFamilies);
        }

        #region SET_FORM_CAPTION
        public void SetFormCaption(string caption)
        {
            Text = caption;
        }
        #endregion



        #region Initialize Form
        /// <summary>
        /// familyHash holds category ids, as FillCategories produces. catBrowser gets them
        /// unchanged, while the search control gets the family ids derived from them. The last
        /// saved search is replayed only after the callbacks are wired, so its results reach the
        /// browser.
        /// </summary>
        public void Initialize(UIApplication uiApp, HashSet<ElementId> familyHash)
        {
            SetPosition();
            _uiApp = uiApp;
            familySearchControl.SetuiApp(uiApp);
            HashSet<ElementId> formatedFamilyHash = FormatFamilyHashFromCategoryHash(familyHash);
            familySearchControl.SetFamilyIdHash(formatedFamilyHash);

            catBrowser.Init(uiApp, familyHash);

            catBrowser.selectedItemChangedCallBack(itemSelected);
            catBrowser.treeAfterSelectCallBack(treeAfterSelect);
            catBrowser.selectedItemChangedCallBack(itemSelected);
            DeserializeAndSetSearchRequest();
        }
        #region -- FILTERED FAMILIES
        /// <summary>
        /// Called by the search control. A non-empty result filters the browser and saves the
        /// request. A null or empty result only shows a message and leaves the browser's current
        /// filter in place. Exceptions are caught so the call always returns normally to the search
        /// control.
        /// </summary>
        public void FoundFamiliesCallBack(HashSet<ElementId> filteredFamilies, SearchRequestManager searchRequest)
        {
            try
            {
                if (filteredFamilies != null &&
                    filteredFamilies.Count > 0)
                {
                    catBrowser.SetFilteredElementTypes(filteredFamilies);
                    // The request is saved only after a search that found something, so a later
                    // dialog replays a search that had results.
                    AppDomainUtils.ApplicationData.SerializeXml(searchRequest, XMLFamilySearchContolFileName.XmlFileName);
                }
                else
                {
                    MessageBoxUtilities.ShowMessage(
                        "messageSearchYieldedNoResults", MessageBoxIcon.Information);
                }
            }
            catch
            {

            }
        }
        #endregion -- FILTERED FAMILIES
        /// <summary>
        /// Three cases. A saved request with non-blank text is replayed. A saved request with blank
        /// text triggers no search. No saved request (null) runs a default "contains" family-name
        /// search with empty text.
        /// </summary>
        private void DeserializeAndSetSearchRequest()
        {
            SearchRequestManager deserializedSearchRequest =
                (SearchRequestManager)
                AppDomainUtils.ApplicationData
                .DeserializeXml(typeof(SearchRequestManager), XMLFamilySearchContolFileName.XmlFileName, true);
            if (deserializedSearchRequest != null)
            {
                if (!string.IsNullOrWhiteSpace(deserializedSearchRequest.SearchText))
                {
                    familySearchControl.SearchBySearchRequest(deserializedSearchRequest);
                }
            }
            else
            {
                SearchRequestManager searchRequest = new SearchRequestManager();
                searchRequest.SearchCondition = Ac.Mui.Localization.GetString("comboBoxItemSearchContains");
                searchRequest.SearchText = "";
                searchRequest.SearchType = Ac.Mui.Localization.GetString("comboBoxItemSearchControlSearchFamilyName");
                familySearchControl.SearchBySearchRequest(searchRequest);
            }
        }
        /// <summary>
        /// For each category id, collects the element types of the active document and keeps the
        /// Family id of each FamilySymbol. Non-family types are skipped. The set removes
        /// duplicates, so two door types of one family give a single id. It reads _uiApp, so
        /// callers must assign it first. An empty input gives an empty set.
        /// </summary>
        private HashSet<ElementId> FormatFamilyHashFromCategoryHash(HashSet<ElementId> familyHash)
        {
            HashSet<ElementId> formatedFamilyHash = new HashSet<ElementId>();
            foreach (ElementId elem in familyHash)
            {
                FilteredElementCollector familylist = new FilteredElementCollector(_uiApp.ActiveUIDocument.Document)
                                .OfCategoryId(elem)
                                .WhereElementIsElementType();
                foreach (Element element in familylist)
                {
                    if (element is FamilySymbol)
                    {
                        FamilySymbol fs = (FamilySymbol) element;
                        formatedFamilyHash.Add(fs.Family.Id);
                    }
                }
            }
            return formatedFamilyHash;
        }




        /// <summary>
        /// Unlike the other overloads, this one does not call catBrowser.Init and wires only the
        /// list callback. A tree selection therefore does not update selectedElementId through this
        /// form.
        /// </summary>
        public void Initialize(UIApplication uiApp, ElementId categoryId, List<int> selectedElementsIds, Form parentForm, bool onlySkyligths)
        {
            SetPosition();
            _uiApp = uiApp;
            familySearchControl.SetuiApp(uiApp);
            HashSet<ElementId> catIdHast = new HashSet<ElementId>();
            catIdHast.Add(categoryId);
            HashSet<ElementId> formatedFamilyHash = FormatFamilyHashFromCategoryHash(catIdHast);
            familySearchControl.SetFamilyIdHash(formatedFamilyHash);
            _selectedElementsIds = selectedElementsIds;
            _BIDForm = parentForm;

            catBrowser.selectedItemChangedCallBack(itemSelected);

            DeserializeAndSetSearchRequest();
        }



        /// <summary>
        /// Fills the browser with one category and no initial elements. A list selection notifies
        /// both this form and cbc, because both itemSelected handlers are registered.
        /// </summary>
        public void Initialize(UIApplication uiApp, ElementId categoryId, List<int> selectedElementsIds, Form parentForm, CategoryBrowserController cbc)
        {
            SetPosition();
            _uiApp = uiApp;
            familySearchControl.SetuiApp(uiApp);
            HashSet<ElementId> catIdHast = new HashSet<ElementId>();
            catIdHast.Add(categoryId);
            HashSet<ElementId> formatedFamilyHash = FormatFamilyHashFromCategoryHash(catIdHast);
            familySearchControl.SetFamilyIdHash(formatedFamilyHash);
            _selectedElementsIds = selectedElementsIds;
            _BIDForm = parentForm;

            catBrowser.Init(uiApp, categoryId, null);

            catBrowser.selectedItemChangedCallBack(itemSelected);
            catBrowser.treeAfterSelectCallBack(treeAfterSelect);
            catBrowser.selectedItemChangedCallBack(cbc.itemSelected);
            _cbc = cbc;
            DeserializeAndSetSearchRequest();
        }
        /// <summary>
        /// Adds a callback on top of treeAfterSelect; it does not replace it.
        /// </summary>
        public void SetTreeAfterSelectCallback(EventHandler callback)
        {
            catBrowser.treeAfterSelectCallBack(callback);
        }
        /// <summary>
        /// When no initial elements are passed, the FamilyInstances in the current selection are
        /// used instead, and other element kinds are dropped. An exception while reading the
        /// selection is ignored and initialElements keeps its passed value. No saved search is
        /// replayed here.
        /// </summary>
        public void InitializeForTypeChange(UIApplication uiApp, ElementId categoryId, List<Element> initialElements = null)
        {
            SetPosition();
            _uiApp = uiApp;
            try
            {
                List<Element> currentSelection = uiApp.ActiveUIDocument.GetSelectionElements();
                if (initialElements == null &&
                    uiApp != null &&
                    uiApp != null &&
                    uiApp.ActiveUIDocument != null &&
                    !currentSelection.IsNullOrEmptyIList())
                {
                    initialElements = new List<Element>();
                    foreach (Element element in currentSelection)
                    {
                        if (element != null && 
                            element is FamilyInstance)
                        {
                            initialElements.Add(element);
                        }
                    }
                }
            }
            catch { }
            familySearchControl.SetuiApp(uiApp);
            HashSet<ElementId> catIdHast = new HashSet<ElementId>();
            catIdHast.Add(categoryId);
            HashSet<ElementId> formatedFamilyHash = FormatFamilyHashFromCategoryHash(catIdHast);
            familySearchControl.SetFamilyIdHash(formatedFamilyHash);

            catBrowser.changeTypeImagesWithAssemblies(false);
            catBrowser.Init(uiApp, categoryId, initialElements);
            catBrowser.selectedItemChangedCallBack(itemSelected);
            catBrowser.treeAfterSelectCallBack(treeAfterSelect);
        }
        /// <summary>
        /// filteredElementTypes goes to the search control as is, without the category-to-family
        /// conversion. No saved search is replayed.
        /// </summary>
        public void InitializeForSpecifiedFamilies(
            UIApplication uiApp,
            HashSet<ElementId> categoryIds,
            HashSet<ElementId> filteredElementTypes,
            List<Element> initialElements = null)
        {
            SetPosition();
            _uiApp = uiApp;
            familySearchControl.SetuiApp(uiApp);
            familySearchControl.SetFamilyIdHash(filteredElementTypes);
            catBrowser.changeTypeImagesWithAssemblies(false);
            catBrowser.Init(uiApp, categoryIds, filteredElementTypes, true);
            catBrowser.selectedItemChangedCallBack(itemSelected);
            catBrowser.treeAfterSelectCallBack(treeAfterSelect);
        }

        #endregion

        public void buttonCloseVisible(bool visible)
        {
            buttonCancel.Visible = visible;
        }
        public void buttonTypeNameConfigurationVisible(bool visible)
        {
            buttonTypeNameConfiguration.Visible = visible;
        }
        public void buttonOkVisible(bool visible)
        {
            buttonOK.Visible = visible;
        }
        public void ShowKeepOldDimensionsCheckBox(bool visible)
        {
            checkBoxKeepOldDimensions.Visible = visible;
        }
        public void SetBIDForm(Form bid)
        {
            _BIDForm = bid;
        }

        /// <summary>
        /// The button always starts disabled here. itemSelected or treeAfterSelect enables it once
        /// a type is chosen.
        /// </summary>
        public void buttonEditFamilySetVisible(bool visible)
        {
            buttonEditFamily.Visible = visible;
            buttonEditFamily.Enabled = false;
        }

        /// <summary>
        /// Runs in addition to buttonEditFamily_Click, which the designer subscribed first.
        /// </summary>
        public void buttonEditFamilyCallBack(EventHandler handler)
        {
            buttonEditFamily.Click += handler;
        }

        public void ExcludeCategoryFamilyHavingBuiltinParameter(
            ElementId catId,
            BuiltInParameter parameter,
            StorageType st,
            object parameterValue)
        {
            catBrowser.ExcludeCategoryFamilyHavingBuiltinParameter(catId, parameter, st, parameterValue);
        }

        public void IncludeOnlyCategoryFamilyHavingBuiltinParameter(
            ElementId catId,
            BuiltInParameter parameter,
            StorageType st,
            object parameterValue)
        {
            catBrowser.IncludeOnlyCategoryFamilyHavingBuiltinParameter(catId, parameter, st, parameterValue);
        }
        /// <summary>
        /// okButton_Click was subscribed in InitializeComponent, so it runs first. By the time this
        /// handler runs, the form and any _BIDForm are already closed, unless oneSelected blocked
        /// the close.
        /// </summary>
        public void buttonOkCallBack(EventHandler handler)
        {
            buttonOK.Click += handler;
        }
        /// <summary>
        /// Runs after cbKeepOldDimensions_CheckedChanged, which the designer subscribed first.
        /// </summary>
        public void cbKeepOldDimensionsCallBack(EventHandler handler)
        {
            checkBoxKeepOldDimensions.CheckedChanged += handler;
        }

        /// <summary>
        /// Acts only when exactly one item is selected. With none or several selected, the previous
        /// selectedElementId and button states stay as they were. Each item's Tag holds its
        /// ElementId.
        /// </summary>
        private void itemSelected(object sender, EventArgs e)
        {
            ListView view = (ListView)sender;
            if (view.SelectedItems.Count == 1)
            {
                selectedElementId = (ElementId)view.SelectedItems[0].Tag;

                buttonOK.Enabled = true;
                buttonEditFamily.Enabled = true;
                // Same rule as cbKeepOldDimensions_CheckedChanged: type naming is offered only
                // while old dimensions are kept.
                if (checkBoxKeepOldDimensions.Checked)
                {
                    buttonTypeNameConfiguration.Enabled = true;
                }
                else
                {
                    buttonTypeNameConfiguration.Enabled = false;
                }
            }
        }
        /// <summary>
        /// Node Tags are TreeNodeTagInfo. Only a node whose TypeId resolves to a FamilySymbol
        /// changes the selection. Other nodes leave the previous selection and buttons unchanged.
        /// The type name button is not touched here.
        /// </summary>
        private void treeAfterSelect(object sender, EventArgs e)
        {
            var tree = (TreeView)sender;
            ElementId elementId = ((TreeNodeTagInfo)tree.SelectedNode.Tag).TypeId;
            
            if (elementId != null &&
                CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, elementId) is FamilySymbol)
            {
                selectedElementId = elementId;
                
                buttonEditFamily.Enabled = true;
                buttonOK.Enabled = true;
            }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // A null selection with oneSelected false still closes with OK, so callers reading
            // SelectedElementId must handle null.
            if (oneSelected && SelectedElementId == null)
            {
                MessageBoxUtilities.ShowMessage("messageSelectOneElement", MessageBoxIcon.Information);
            }
            else
            {
                // DialogResult is set before Close so ShowDialog returns OK.
                DialogResult = DialogResult.OK;
                Close();
                if (_BIDForm != null)
                {
                    _BIDForm.Close();
                }
            }
        }


        /// <summary>
        /// Runs at the start of every Initialize overload. Example: a previous instance closed at
        /// (300, 200) with size 800 x 600 and splitter 250; the next one opens there with the same
        /// size and splitter. With no stored layout only the location is set, to (100, 100), and
        /// the designer size stays. A form last closed with its left edge at X 0 is treated like a
        /// first opening.
        /// </summary>
        void SetPosition()
        {
            if (locationX != 0)
            {
                Location = new System.Drawing.Point(locationX, locationY);
                Size = new System.Drawing.Size(formWidth, formHeight);
                catBrowser.setSplitterDistance(splitterDistance);
            }
            else
            {
                Location = new System.Drawing.Point(100, 100);
            }
        }

        /// <summary>
        /// Not reached when the drag-drop path hides the form, so a hidden form does not store its
        /// layout.
        /// </summary>
        private void Form2_FormClosing(object sender, FormClosingEventArgs e)
        {
            locationX = Location.X;
            locationY = Location.Y;
            formHeight = Height;
            formWidth = Width;
            splitterDistance = catBrowser.getSplitterDistance();
        }

        /// <summary>
        /// Checking the box enables type naming only when a type is already selected. Unchecking
        /// always disables it.
        /// </summary>
        private void cbKeepOldDimensions_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox checkB = (CheckBox)sender;
            if (checkB.Checked)
            {
                if (selectedElementId != null)
                {
                    buttonTypeNameConfiguration.Enabled = true;
                }
            }
            else
            {
                buttonTypeNameConfiguration.Enabled = false;
            }
        }

        #region FILL CATEGORIES
        /// <summary>
        /// Builds a fixed set of family-based category ids and writes it to familyHash, which is
        /// always replaced, never merged. excludeCategories removes ids by integer value.
        /// predefinedCategories, when non-empty, narrows the result to those of its entries that
        /// are in the fixed set.
        /// </summary>
        public static void FillCategories(
            Document oDocument, 
            ref HashSet<ElementId> familyHash,
            HashSet<BuiltInCategory> predefinedCategories = null,
            List<int> excludeCategories = null)
        {
            Categories cats = oDocument.Settings.Categories;
            Category cat = null;
            // familyHash is reset at once, so the value the caller passed in is discarded.
            familyHash = new HashSet<ElementId>();
            HashSet<ElementId> familyHash_Temp = new HashSet<ElementId>();

            cat = cats[BuiltInCategory.OST_DuctTerminal];
            familyHash_Temp.Add(cat.Id);

            cat = cats[(BuiltInCategory)(-2005301)];
            familyHash_Temp.Add(cat.Id);

            cat = cats[BuiltInCategory.OST_CableTrayFitting];
            familyHash_Temp.Add(cat.Id);

            cat = cats[BuiltInCategory.OST_Casework];
            familyHash_Temp.Add(cat.Id);

            cat = cats[BuiltInCategory.OST_Columns];
            familyHash_Temp.Add(cat.Id);

            cat = cats[BuiltInCategory.OST_CommunicationDevices];
            familyHash_Temp.Add(cat.Id);

            cat = cats[BuiltInCategory.OST_ConduitFitting];
            familyHash_Temp.Add(cat.Id);

            cat = cats[BuiltInCategory.OST_DataDevices];
            familyHash_Temp.Add(cat.Id);

            cat = cats[BuiltInCategory.OST_Doors];
            familyHash_Temp.Add(cat.Id);

            cat = cats[BuiltInCategory.OST_DuctAccessory];
            familyHash_Temp.Add(cat.Id);

            cat = cats[BuiltInCategory.OST_DuctFitting];
            familyHash_Temp.Add(cat.Id);

            cat = cats[BuiltInCategory.OST_ElectricalEquipment];
            familyHash_Temp.Add(cat.Id);

            cat = cats[BuiltInCategory.OST_ElectricalFixtures];
            familyHash_Temp.Add(cat.Id);

            cat = cats[BuiltInCategory.OST_Entourage];
            familyHash_Temp.Add(cat.Id);

            cat = cats[BuiltInCategory.OST_FireAlarmDevices];
            familyHash_Temp.Add(cat.Id);

            cat = cats[BuiltInCategory.OST_Furniture];
            familyHash_Temp.Add(cat.Id);

            cat = cats[BuiltInCategory.OST_FurnitureSystems];
            familyHash_Temp.Add(cat.Id);

            cat = cats[BuiltInCategory.OST_GenericModel];
            familyHash_Temp.Add(cat.Id);

            cat = cats[BuiltInCategory.OST_LightingDevices];
            familyHash_Temp.Add(cat.Id);

            cat = cats[BuiltInCategory.OST_LightingFixtures];
            familyHash_Temp.Add(cat.Id);

            cat = cats[BuiltInCategory.OST_Mass];
            familyHash_Temp.Add(cat.Id);

            cat = cats[BuiltInCategory.OST_MechanicalEquipment];
            familyHash_Temp.Add(cat.Id);

            cat = cats[BuiltInCategory.OST_NurseCallDevices];
            familyHash_Temp.Add(cat.Id);

            cat = cats[BuiltInCategory.OST_Parking];
            familyHash_Temp.Add(cat.Id);

            cat = cats[BuiltInCategory.OST_PipeAccessory];
            familyHash_Temp.Add(cat.Id);

            cat = cats[BuiltInCategory.OST_PipeFitting];
            familyHash_Temp.Add(cat.Id);

            cat = cats[BuiltInCategory.OST_Planting];
            familyHash_Temp.Add(cat.Id);

            cat = cats[BuiltInCategory.OST_PlumbingFixtures];
            familyHash_Temp.Add(cat.Id);

            cat = cats[BuiltInCategory.OST_SecurityDevices];
            familyHash_Temp.Add(cat.Id);

            cat = cats[BuiltInCategory.OST_Site];
            familyHash_Temp.Add(cat.Id);

            cat = cats[BuiltInCategory.OST_SpecialityEquipment];
            familyHash_Temp.Add(cat.Id);

            cat = cats[BuiltInCategory.OST_Sprinklers];
            familyHash_Temp.Add(cat.Id);

            cat = cats[BuiltInCategory.OST_StructuralColumns];
            familyHash_Temp.Add(cat.Id);

            cat = cats[BuiltInCategory.OST_StructConnections];
            familyHash_Temp.Add(cat.Id);

            cat = cats[BuiltInCategory.OST_StructuralFoundation];
            familyHash_Temp.Add(cat.Id);

            cat = cats[BuiltInCategory.OST_StructuralFraming];
            familyHash_Temp.Add(cat.Id);

            cat = cats[BuiltInCategory.OST_StructuralStiffener];
            familyHash_Temp.Add(cat.Id);

            cat = cats[BuiltInCategory.OST_TelephoneDevices];
            familyHash_Temp.Add(cat.Id);

            cat = cats[BuiltInCategory.OST_Windows];
            familyHash_Temp.Add(cat.Id);


          

            // Kept in a try so a failure here only skips these two entries. If the truss lookup
            // throws, the id after it is skipped as well.
            try
            {
                cat = cats[BuiltInCategory.OST_StructuralTruss];
                familyHash_Temp.Add(cat.Id);

                familyHash_Temp.Add(ElementIdWrapper.Create(-2009600));
            }
            catch { }


            // Each int is wrapped in an ElementId to match the set. Ids not in the set are
            // ignored, because HashSet.Remove then returns false.
            if (excludeCategories != null)
            {
                foreach (int catId in excludeCategories)
                {
                    try
                    {
                        familyHash_Temp.Remove(ElementIdWrapper.Create(catId));
                    }
                    catch { }
                }
            }
            // A null or empty predefined set returns every category built above.
            if (predefinedCategories == null || 
                (
                    predefinedCategories != null &&
                    predefinedCategories.Count == 0
                ))
            {
                familyHash = familyHash_Temp;
            }
            else
            {
                // Duplicates in predefinedCategories are skipped by the Contains check.
                foreach (BuiltInCategory predefinedCategory in predefinedCategories)
                {
                    try
                    {
                        cat = cats[predefinedCategory];
                        if (cat != null && 
                            cat.Id != null &&
                            familyHash_Temp.Contains(cat.Id) &&
                            !familyHash.Contains(cat.Id))
                        {
                            familyHash.Add(cat.Id);
                        }
                        else if ((long)predefinedCategory == -2009600)
                        {
                            familyHash.Add(ElementIdWrapper.Create(-2009600));
                        }
                    }
                    catch { }
                }
                // Checked after all entries. If no entry adds anything, familyHash
                // becomes the full set object itself, so unmatched entries yield
                // every category.
                if (familyHash == null ||
                    (
                        familyHash != null &&
                        familyHash.Count == 0
                    ))
                {
                    familyHash = familyHash_Temp;
                }
            }
        }
        #endregion FILL CATEGORIES


        #region EDIT FAMILY

        /// <summary>
        /// Copies left by an earlier edit are deleted first. Then a started transaction is
        /// committed, the family document is saved under application data, closed, and the saved
        /// file is opened and activated after this form closes. After a successful commit the
        /// finally block does not restart the transaction, because its status is Committed.
        /// </summary>
        private void buttonEditFamily_Click(object sender, EventArgs e)
        {
            TryToDeleteAllRfaFilesInAppDataFolder();
            if (selectedElementId != null)
            {
                Family fam = ((FamilySymbol)CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, selectedElementId)).Family;
                try
                {
                    if (CurrentTransaction != null)
                    {
                        if (CurrentTransaction.GetStatus() == TransactionStatus.Started)
                        {
                            CurrentTransaction.Commit();
                        }
                    }
                    try
                    {
                        Document fam_doc = _uiApp.ActiveUIDocument.Document.EditFamily(fam);

                        #region REACH PATH
                        // The file is named after the family, so every family gets one fixed file
                        // name in this folder.
                        string path_name = AppDomainUtils.ApplicationData.GetFileName(fam.Name + ".rfa", true);
                        #endregion REACH PATH

                        try
                        {
                            fam_doc.SaveAs(path_name);
                        }
                        catch
                        {
                            try
                            {
                                fam_doc.Close(false);
                            }
                            catch { }
                            throw;
                        }
                        fam_doc.Close(false);

                        // The form closes before the saved family document is opened and
                        // activated.
                        Close();

                        _uiApp.OpenAndActivateDocument(path_name);
                    }
                    finally
                    {
                        if (CurrentTransaction != null &&
                            CurrentTransaction.GetStatus() == TransactionStatus.RolledBack)
                        {
                            CurrentTransaction.Start();
                        }
                    }
                }
                catch (Exception)
                {
                    string strMessageBoxCaptionMessage = Ac.Mui.Localization.GetString("messageBoxCaptionMessage");
                    if (!fam.IsEditable)
                    {
                        MessageBox.Show(
                             Ac.Mui.Localization.GetString("messageFamilyIsNotEditable"),
                             strMessageBoxCaptionMessage, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else if (fam.IsInPlace)
                    {
                        MessageBox.Show(
                             Ac.Mui.Localization.GetString("messageFamilyEditIsInPlace"),
                             strMessageBoxCaptionMessage, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    }
                    else
                    {
                        MessageBox.Show(
                             Ac.Mui.Localization.GetString("messageCantEditFamily"),
                             strMessageBoxCaptionMessage, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    }
                }
            }
        }

        /// <summary>
        /// The folder is the roaming application data path joined with product and sub-product
        /// names. Each name comes from ConfigAppDomain, with the resource string as the default.
        /// Read-only files are made writable before deletion. Each file's failure is ignored, so
        /// one locked file does not stop the rest.
        /// </summary>
        private void TryToDeleteAllRfaFilesInAppDataFolder()
        {
            string appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

            string productValue = Properties.Resources.ApplicationData_ProductG15;
            string subProductValue = Properties.Resources.ApplicationData_SubProductG15;

            string localAppDataProductoG15 = AppDomainUtils.ConfigAppDomain.GetValue("ApplicationData_ProductG15", productValue);
            string localAppDataSubProductoG15 = AppDomainUtils.ConfigAppDomain.GetValue("ApplicationData_SubProductG15", subProductValue);
            string productFilesFolder = Path.Combine(localAppDataProductoG15, localAppDataSubProductoG15);

            string localPath = Path.Combine(appData, productFilesFolder);
            if (Directory.Exists(localPath))
            {
                try
                {
                    foreach (string file in Directory.GetFiles(localPath, "*.rfa"))
                    {
                        if (!string.IsNullOrEmpty(file) &&
                            File.Exists(file))
                        {
                            FileInfo fo = new FileInfo(file);
                            if (fo.IsReadOnly)
                            {
                                try
                                {
                                    fo.IsReadOnly = false;
                                }
                                catch { }
                            }
                        }
                        try
                        {
                            File.Delete(file);
                        }
                        catch { }
                    }
                }
                catch { }
            }
        }

        private static void OpenFamily(object stateInfo)
        {
            Process.Start((string)stateInfo);
        }
        #endregion EDIT FAMILY

        /// <summary>
        /// No DialogResult is set. For a modal dialog, Close then makes ShowDialog return Cancel.
        /// The parent form is closed as well.
        /// </summary>
        private void buttonClose_Click(object sender, EventArgs e)
        {
            Close();
            if (_BIDForm != null)
            {
                _BIDForm.Close();
            }
        }

        /// <summary>
        /// Accepts a selected FamilyInstance or FamilySymbol. Any other element passes null to
        /// ShowForm. The result is stored on _cbc, which must be set.
        /// </summary>
        private void buttonTypeNameConfiguration_Click(object sender, EventArgs e)
        {
            Element element = CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, selectedElementId);
            FamilySymbol fs = null;
            if (element is FamilyInstance)
            {
                fs = ((FamilyInstance)element).Symbol;
            }
            else if (element is FamilySymbol)
            {
                fs = (FamilySymbol)element;
            }
            _cbc.ntn = TypeNamingController.ShowForm(fs);
        }

        public void SetCBC(CategoryBrowserController cbc)
        {
            _cbc = cbc;
        }

        private void catBrowser_Load(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// The signature matches FoundFamiliesCallBack, which InitializeSearchComponent wraps in
        /// it.
        /// </summary>
        delegate void FoundFamilies(HashSet<ElementId> filteredFamilies, SearchRequestManager searchRequest);
        /// <summary>
        /// Hooked to HelpRequested in the constructor, so F1 anywhere in the form opens help.
        /// </summary>
        public void OpenHelp(Object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            AppDomainUtils.ConfigAppDomain.ShowHelp();
        }

        /// <summary>
        /// Clears the results of any earlier drag-drop each time the form loads. The drag event is
        /// subscribed only when drag-drop placement was enabled beforehand.
        /// </summary>
        private void CategoryBrowserForm_Load(object sender, EventArgs e)
        {
            exitCode = string.Empty;
            if (EnableDragDropWithSymbolPlace)
            {
                catBrowser.DragDropEvent += catBrowser_DragDropEvent;
            }
            selectedFamilySymbolForDrag = null;
        }

        /// <summary>
        /// The form is hidden, not closed. The caller reads exitCode and
        /// selectedFamilySymbolForDrag, and FormClosing does not run. If the selection is not a
        /// FamilySymbol, the cast throws, the exception is caught, and the form stays visible with
        /// no symbol set.
        /// </summary>
        private void catBrowser_DragDropEvent(object sender, EventArgs e)
        {
            selectedFamilySymbolForDrag = null;
            if (selectedElementId != null)
            {
                try
                {
                    FamilySymbol fs = (FamilySymbol)CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, selectedElementId);
                    if (fs != null)
                    {
                        selectedFamilySymbolForDrag = fs;
                        exitCode = "DragDrop";
                        this.Hide();
                    }
                }
                catch
                {

                }
            }
        }

        public void SetReselectLeavesForWindowsCase(bool p)
        {
            catBrowser.SetReselectLeavesForWindowsCase(p);
        }

        /// <summary>
        /// With multi-select on, itemSelected still updates the selection only when exactly one
        /// item is selected.
        /// </summary>
        internal void EnableMultiSelction()
        {
            catBrowser.ListViewImages.MultiSelect = true;
        }
    }
}
