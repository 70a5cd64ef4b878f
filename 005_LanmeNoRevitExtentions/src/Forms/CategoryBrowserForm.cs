/*
 * Shows a dialog where the user picks one element type from a category browser (catBrowser),
 * narrowed by a family search panel (familySearchControl). Each Initialize variant turns category
 * ids into family ids for the search panel, sets up the browser and hooks its list and tree
 * selection into itemSelected and treeAfterSelect. Those handlers record selectedElementId and
 * enable OK and Edit Family. Search results return through FoundFamiliesCallBack, which filters
 * the browser and saves the request as XML; the next Initialize replays it. Static fields carry
 * the window bounds and splitter position from one closed instance to the next. Edit Family
 * commits the caller's transaction around opening a saved copy of the family.
 */
#region Namespaces
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO; 
using System.Windows.Forms;

using Ac.Mui;
using LanmeNo.Common;
using LanmeNo.ElementUtils;
using LanmeNo.Utilities;
using LanmeNo.Utilities.AppDomainUtils;
using LanmeNo.Utilities.Extensions;
using LanmeNo.Revit.Extentions.Common.Controls;
using LanmeNo.Revit.Extentions.Utilities;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
 
 
#endregion

namespace LanmeNo.Revit.Extentions.Forms
{
    /// <summary>
    /// Implements IF1Help; the constructor attaches OpenHelp to HelpRequested, so an F1 press
    /// anywhere on the form ends up in ConfigAppDomain.ShowHelp.
    /// </summary>
    public class CategoryBrowserForm : Form,
        LanmeNo.Revit.Extentions.Utilities.IF1Help
    {
        /// <summary>
        /// Signature the search control calls back with the matching family ids and the request
        /// that produced them; InitializeSearchComponent binds an instance of it to
        /// FoundFamiliesCallBack.
        /// </summary>
        delegate void FoundFamilies(HashSet<ElementId> filteredFamilies,
        SearchRequestManager searchRequest);

        #region Fields
        /// <summary>
        /// Set by every Initialize variant; FormatFamilyHashFromCategoryHash and the selection,
        /// edit and drag handlers all read the active document through it, so it must be assigned
        /// before any of them run.
        /// </summary>
        private UIApplication _uiApp;
        /// <summary>
        /// Stays null until a list item or a tree node holding a FamilySymbol is selected; it then
        /// keeps the last such id, because clearing a selection never resets it.
        /// </summary>
        private ElementId selectedElementId;
        /// <summary>
        /// Static, so the bounds of the last closed instance survive to the next instance in the
        /// same process; a locationX of 0 is what SetPosition reads as nothing saved yet.
        /// </summary>
        private static int locationX;
        private static int locationY;
        private static int formHeight;
        private static int formWidth;
        /// <summary>
        /// Saved from the browser's splitter on closing and handed back to it by SetPosition only
        /// when bounds were saved.
        /// </summary>
        private static int splitterDistance;

      

        /// <summary>
        /// Optional form that OK and Cancel close right after this one.
        /// </summary>
        private Form _BIDForm;
        private List<long> _selectedElementsIds; //Elementos a los cuales se les quiere cambiar el FamilyType

        /// <summary>
        /// Receives the result of the type-naming dialog; it is assigned by SetCBC or by the
        /// Initialize overload that takes a controller, and buttonTypeNameConfiguration_Click needs
        /// it set.
        /// </summary>
        private CategoryBrowserController _cbc;
        /// <summary>
        /// Transaction the caller may have open; only buttonEditFamily_Click touches it, committing
        /// it before editing the family and starting it again afterwards.
        /// </summary>
        private Transaction _currentTransaction;
        public List<Element> intialSelectedElementsForTypeChange;
        #endregion

        #region Properties
        /// <summary>
        /// Read-only for callers; after the dialog closes it holds the last type id stored by the
        /// selection handlers, which can still be null when oneSelected is false.
        /// </summary>
        public ElementId SelectedElementId
        {
            get { return selectedElementId; }
        }

        /// <summary>
        /// The Edit Family path acts on it only when its status is Started (commit) or Committed
        /// (restart); any other status is left untouched.
        /// </summary>
        public Transaction CurrentTransaction
        {
            get { return _currentTransaction; }
            set { _currentTransaction = value; }
        }

        /// <summary>
        /// Built with true by default; callers may swap in another controller before Type Name
        /// Configuration is pressed, since that button calls ShowForm on whatever is assigned here.
        /// </summary>
        public ITypeNamingController TypeNamingController = 
            new TypeNamingDefaultController(true); 

        /// <summary>
        /// Cleared on Load and set to "DragDrop" only by the drag handler, so after the form goes
        /// away a caller can tell a drag exit from OK or Cancel.
        /// </summary>
        public  string exitCode  = string.Empty;
     
        #endregion

        #region Construction and Initialization
        /// <summary>
        /// The transaction is stored before InitializeComponent; localization, search setup and the
        /// help hook run only when DesignMode is false.
        /// </summary>
        public CategoryBrowserForm(Transaction currentTransaction = null)
        {
            this._currentTransaction = currentTransaction; 
            InitializeComponent();

            if(!DesignMode)
            {
                Localization.SetControlsText(this);

                InitializeSearchComponent();
                HelpRequested += OpenHelp;
            }
        }

        


        /// <summary>
        /// Fills the search control's condition and type lists with their defaults, then hands it
        /// the FoundFamiliesCallBack delegate it calls with every result.
        /// </summary>
        public void  InitializeSearchComponent()
        {
        
            familySearchControl.InitializeDefaultSearchCondition();
            familySearchControl.InitializeDefaultSearchTypes();
            FoundFamilies callBack = new FoundFamilies(FoundFamiliesCallBack);
            familySearchControl.SetSearchCallback(callBack);
        }
        /// <summary>
        /// Permite poner el titulo de CategoryBrowserForm a petición.
        /// </summary>
        /// <param name="caption"></param>
        public void SetFormCaption(string caption)
        {
            this.Text = caption;
        }
        /// <summary>
        /// Inicializa con una lista de categorias de familias. 
        /// </summary>
        /// <param name="uiApp"></param>
        /// <param name="familyHash"></param>
        public void Initialize(UIApplication uiApp,
            HashSet<ElementId> familyHash)        
        {
            // SetPosition runs first, so saved bounds and the saved splitter distance are applied
            // before the browser is filled.
            this.SetPosition();
            // Must come before FormatFamilyHashFromCategoryHash, which queries _uiApp's active
            // document.
            _uiApp = uiApp;
            familySearchControl.SetuiApp(uiApp);
            // familyHash holds category ids: the search control gets the family ids derived from
            // them, while the browser is initialized with the category ids themselves.
            HashSet<ElementId> formatedFamilyHash = 
                    FormatFamilyHashFromCategoryHash(familyHash);
            familySearchControl.SetFamilyIdHash(formatedFamilyHash);
            catBrowser.Init(uiApp, familyHash);
            catBrowser.selectedItemChangedCallBack(new EventHandler(itemSelected));
            catBrowser.treeAfterSelectCallBack(new EventHandler(treeAfterSelect));
            catBrowser.selectedItemChangedCallBack(new EventHandler(itemSelected));
            
            //Este metodo debe ser el último
            DeserializeAndSetSearchRequest();
        }

        /// <summary>
        /// Se le pasan dos parametros adicionales, en esta version.
        /// </summary>
        /// <param name="uiApp"></param>
        /// <param name="familyHash"></param>
        /// <param name="placementTypes"></param>
        /// <param name="additionalFilter"></param>
        public void  Initialize(UIApplication uiApp, 
            HashSet<ElementId> familyHash, 
            List<FamilyPlacementType> placementTypes, 
            Predicate<FamilySymbol> additionalFilter = null)
        {
           // Follows the same order as the two-argument overload. The browser also gets the
           // placement types and the optional FamilySymbol predicate, but the search control still
           // receives every family found in the categories, unfiltered.
           this.SetPosition();
            this._uiApp = uiApp;
            this.familySearchControl.SetuiApp(uiApp);
            var formatedFamilyHash = FormatFamilyHashFromCategoryHash(familyHash);
            this.familySearchControl.SetFamilyIdHash(formatedFamilyHash);
            catBrowser.Init(uiApp, familyHash,
                placementTypes, 
                additionalFilter);
            catBrowser.selectedItemChangedCallBack(new EventHandler(itemSelected));
            catBrowser.treeAfterSelectCallBack(new EventHandler(treeAfterSelect));
            catBrowser.selectedItemChangedCallBack(new EventHandler(itemSelected));

            //Este metodo debe ser el último
            DeserializeAndSetSearchRequest();
        }
        /// <summary>
        /// Launched back from Search control upon navigation.
        /// </summary>
        /// <param name="filteredFamilies"></param>
        /// <param name="searchRequest"></param>
        public void  FoundFamiliesCallBack(HashSet<ElementId> filteredFamilies,
            SearchRequestManager searchRequest)
        {
            try
            {
                // A non-empty result replaces the browser's filter and overwrites the saved
                // request. For example, 3 matching ids show just those 3 families, and the search
                // is replayed on the next Initialize. A null or empty result keeps the current
                // filter and only shows a message. Exceptions from filtering or saving are caught
                // here and go no further.
                if (filteredFamilies != null && filteredFamilies.Count > 0)
                {
                    catBrowser.SetFilteredFamilies(filteredFamilies);
                    ApplicationData.SerializeXml(searchRequest, XMLFamilySearchContolFileName.XmlFileName);
                }
                else
                {
                    MessageBoxUtilities.ShowMessage("messageSearchYieldedNoResults",
                        MessageBoxIcon.Information);
                }
            }
            catch
            { 

            }
        }

        /// <summary>
        /// Replays the last saved search, or a default one when nothing could be deserialized.
        /// </summary>
        private void  DeserializeAndSetSearchRequest()
        {
            var searchRequest =
            (SearchRequestManager)ApplicationData.DeserializeXml(typeof(SearchRequestManager),
            XMLFamilySearchContolFileName.XmlFileName, true);

            if (searchRequest != null)
            {
                // A saved request with blank text is not replayed at all, so the browser keeps its
                // unfiltered content.
                if (!string.IsNullOrWhiteSpace(searchRequest.SearchText))
                {
                    familySearchControl.SearchBySearchRequest(searchRequest);
                }
            }
            else
            {
                // Default request: the localized contains condition, the family-name search type
                // and empty text, built from localization keys so it matches the combo box
                // entries.
                SearchRequestManager newSearchRequest = new SearchRequestManager();
                newSearchRequest.SearchCondition = Localization.GetString("comboBoxItemSearchContains");
                newSearchRequest.SearchText = "";
                newSearchRequest.SearchType = Localization.GetString("comboBoxItemSearchControlSearchFamilyName");
                familySearchControl.SearchBySearchRequest(newSearchRequest);
            }
        }

        /// <summary>
        /// Maps category ids to the ids of families that have at least one type in those categories
        /// in the active document. Element types that are not FamilySymbol, such as system types,
        /// are skipped. The HashSet drops repeats: a category holding types A1 and A2 of family A
        /// and B1 of family B gives {A, B}. An empty input gives an empty set.
        /// </summary>
        private HashSet<ElementId> FormatFamilyHashFromCategoryHash(HashSet<ElementId> familyHash)
        {
            HashSet<ElementId> formatedFamilyHash = new HashSet<ElementId>();
            foreach (var item in familyHash)//item = categoryId
            {
                var elementList = new FilteredElementCollector(_uiApp.ActiveUIDocument.Document).OfCategoryId(item).
                   WhereElementIsElementType().ToElements();
                foreach (var element in elementList)
                {
                    if (element is FamilySymbol)
                    {
                        FamilySymbol fs = (FamilySymbol)element;
                        formatedFamilyHash.Add(fs.Family.Id);
                    }
                }             
            }
            return formatedFamilyHash;
        }

            /// <summary>
        /// Inicializa con una sola categoria estableciendo los exelementos seleccionados.
        /// </summary>
        /// <param name="uiApp"></param>
        /// <param name="categoryId"></param>
        /// <param name="selectedElementsIds"></param>
        public void Initialize(UIApplication uiApp,
            ElementId categoryId,
            List<long> selectedElementsIds,
            Form parentForm,
            bool onlySkyligths)
        {
            // Single-category variant. The category is wrapped in a one-element set so the same
            // conversion feeds the search control. The element ids and parent form are kept in
            // fields, and the list and tree selections are hooked.
            this.SetPosition();
            _uiApp = uiApp;
            this.familySearchControl.SetuiApp(uiApp);
            HashSet<ElementId> categoryHash = new HashSet<ElementId>();
            categoryHash.Add(categoryId);
            var formatedFamilyHash = FormatFamilyHashFromCategoryHash(categoryHash);
            this.familySearchControl.SetFamilyIdHash(formatedFamilyHash);
            _selectedElementsIds = selectedElementsIds;
            _BIDForm = parentForm;
            catBrowser.Init(uiApp, categoryId, null);
            catBrowser.selectedItemChangedCallBack(new EventHandler(this.itemSelected));
            catBrowser.treeAfterSelectCallBack(new EventHandler(this.treeAfterSelect));
            //Este metodo debe ser el ULTIMO
            this.DeserializeAndSetSearchRequest();
        }


        public void Initialize(UIApplication uiApp,
            ElementId categoryId,
            List<long> selectedElementsIds,
            Form parentForm,
            CategoryBrowserController cbc)
        {
            SetPosition();
            _uiApp = uiApp;
            this.familySearchControl.SetuiApp(uiApp);
            HashSet<ElementId> categoryHash = new HashSet<ElementId>();
            categoryHash.Add(categoryId);
            var formatedFamilyHash = FormatFamilyHashFromCategoryHash(categoryHash);
            this.familySearchControl.SetFamilyIdHash(formatedFamilyHash);
            _selectedElementsIds = selectedElementsIds;
            _BIDForm = parentForm;
            // The browser is initialized with just this category and no pre-selected elements.
            catBrowser.Init(uiApp, categoryId, null);
            catBrowser.selectedItemChangedCallBack(new EventHandler(itemSelected));
            catBrowser.treeAfterSelectCallBack(new EventHandler(treeAfterSelect));
            // Registered after this form's own itemSelected, so one click first updates
            // selectedElementId and the buttons here and then notifies the controller with the
            // same ListView sender.
            catBrowser.selectedItemChangedCallBack(new EventHandler(cbc.itemSelected));
            _cbc = cbc;
            //Este metodo debe ser el ULTIMO
            DeserializeAndSetSearchRequest();
        }

        /// <summary>
        /// Adds a further tree handler next to the treeAfterSelect that the Initialize variants
        /// register; both run on each node selection.
        /// </summary>
        public void SetTreeAfterSelectCallback(EventHandler callback)
        {
            catBrowser.treeAfterSelectCallBack(callback);
        }



        /// <summary>
        /// Prepares the browser for changing the type of existing instances. Unlike the plain
        /// Initialize overloads, it does not replay the saved search.
        /// </summary>
        public void InitializeForTypeChange(UIApplication uiApp,
            ElementId categoryId, List<Element> initialElements = null)
        {
            this.SetPosition();
            _uiApp = uiApp;

            // With no initialElements given, they are taken from the current selection, keeping
            // only FamilyInstance items: two doors and a wall yield the two doors. A selection
            // with no instances yields an empty list rather than null. Any exception while reading
            // the selection leaves initialElements as the caller passed it.
            try
            {
                // Obtengo la selección inicial por si acaso no me la han puesto en initialElements
                var selSet = SelectionUtils.GetSelectionElements(uiApp.ActiveUIDocument);

                // Si empty o null == no puedo hacer operaciones, con lo cual
                if (initialElements == null && uiApp != null && uiApp is not null && uiApp.ActiveUIDocument != null && !selSet.IsNullOrEmptyIList() )
                {
                    initialElements = new List<Element>();
                    foreach (Element e in selSet)
                    {
                        if (e != null && e is FamilyInstance)
                        {
                            initialElements.Add(e);
                        }
                    }
                }
            }
            catch
            {

            }

            familySearchControl.SetuiApp(uiApp);
            HashSet<ElementId> categoryHash = new HashSet<ElementId>();
            categoryHash.Add(categoryId);
            var formatedFamilyHash = FormatFamilyHashFromCategoryHash(categoryHash);
            this.familySearchControl.SetFamilyIdHash(formatedFamilyHash);
            // Assembly images are turned off for the type-change view before Init builds the
            // lists.
            catBrowser.changeTypeImagesWithAssemblies(false);
            catBrowser.Init(uiApp, categoryId, initialElements);
            catBrowser.selectedItemChangedCallBack(new EventHandler(this.itemSelected));
            catBrowser.treeAfterSelectCallBack(new EventHandler(this.treeAfterSelect));
        }
        
        /// <summary>
        /// Initialize Browser with families specified in familiesIds list  
        /// </summary>
        /// <param name="uiApp"></param>
        /// <param name="familiesIds"></param>
        /// <param name="initialElements"></param>
        public void InitializeForSpecifiedFamilies(UIApplication uiApp,
            HashSet<ElementId> familiesIds, List<Element> initialElements = null)
        {
            // Takes family ids directly, so no category conversion is made and the same set goes
            // to the search control and to the browser.
            this.SetPosition();
            _uiApp = uiApp;

            try
            {
                // Obtengo la selección inicial por si acaso no me la han puesto en initialElements
                var selSet = SelectionUtils.GetSelectionElements(uiApp.ActiveUIDocument);

                // Si empty o null == no puedo hacer operaciones, con lo cual
                if (initialElements == null && uiApp != null && uiApp is not null && uiApp.ActiveUIDocument != null && !selSet.IsNullOrEmptyIList())
                {
                    initialElements = new List<Element>();
                    foreach (Element e in selSet)
                    {
                        if (e != null && e is FamilyInstance)
                        {
                            initialElements.Add(e);
                        }
                    }
                }
            }
            catch
            {

            }

            familySearchControl.SetuiApp(uiApp);
            // Passed as given; with this overload the search covers exactly the caller's families.
            familySearchControl.SetFamilyIdHash(familiesIds);
            catBrowser.changeTypeImagesWithAssemblies(false);
            catBrowser.Init(uiApp, familiesIds,true);
            catBrowser.selectedItemChangedCallBack(new EventHandler(this.itemSelected));
            catBrowser.treeAfterSelectCallBack(new EventHandler(this.treeAfterSelect));
        }

      

        public void buttonCloseVisible(bool visible)
        {
            this.buttonCancel.Visible = visible;
        }

        public void buttonTypeNameConfigurationVisible(bool visible)
        {
            this.buttonTypeNameConfiguration.Visible = visible;
        }

        public void buttonOkVisible(bool visible)
        {
            this.buttonOK.Visible = visible;
        }

        public void ShowKeepOldDimensionsCheckBox(bool visible)
        {
            this.checkBoxKeepOldDimensions.Visible = visible;
        }

        public void SetBIDForm(Form bid)
        {
            _BIDForm = bid;
        }

        /// <summary>
        /// Showing the button always leaves it disabled; it becomes enabled only once a selection
        /// handler stores a type.
        /// </summary>
        public void buttonEditFamilySetVisible(bool visible)
        {
            this.buttonEditFamily.Visible = visible;
            this.buttonEditFamily.Enabled = false;
        }

        /// <summary>
        /// Added after buttonEditFamily_Click, which InitializeComponent registered, so the form's
        /// own edit logic runs before the caller's handler.
        /// </summary>
        public void buttonEditFamilyCallBack(EventHandler handler)
        {
            this.buttonEditFamily.Click += handler;
        }

        /// <summary>
        /// Forwards the exclusion rule to the browser unchanged; this form keeps no copy.
        /// </summary>
        public void ExcludeCategoryFamilyHavingBuiltinParameter(ElementId catId,
            BuiltInParameter parameter, 
            StorageType st, object parameterValue)
        {
            catBrowser.ExcludeCategoryFamilyHavingBuiltinParameter(catId,parameter,st,parameterValue);
        }
        /// <summary>
        /// Se usa para incluir unicamente las familias con los parametros especificados
        /// </summary>
        /// <param name="catId"></param>
        /// <param name="parameter"></param>
        /// <param name="st"></param>
        /// <param name="parameterValue"></param>
        public void IncludeOnlyCategoryFamilyHavingBuiltinParameter(ElementId catId,
            BuiltInParameter parameter,
            StorageType st, object parameterValue)
        {
            // Forwarded to the browser unchanged, the inclusive counterpart of the exclusion
            // method above.
            catBrowser.IncludeOnlyCategoryFamilyHavingBuiltinParameter(catId, parameter, st, parameterValue);
        }

        /// <summary>
        /// The caller's handler runs after okButton_Click, and it runs even when okButton_Click
        /// returned early on the one-selection check.
        /// </summary>
        public void buttonOkCallBack(EventHandler handler)
        {
            this.buttonOK.Click += handler;
        }

        /// <summary>
        /// Runs after cbKeepOldDimensions_CheckedChanged, so the Type Name Configuration button
        /// state is already updated when the caller's handler sees the change.
        /// </summary>
        public void cbKeepOldDimensionsCallBack(EventHandler handler)
        {
            this.checkBoxKeepOldDimensions.CheckedChanged += handler;
        }
        #endregion

        #region Event Handling
        /// <summary>
        /// Only a single selected item counts, and its Tag must be an ElementId. Clearing the list
        /// or selecting several items leaves selectedElementId and the buttons as they were. Type
        /// Name Configuration follows the Keep old dimensions box: enabled when checked, disabled
        /// otherwise.
        /// </summary>
        private void itemSelected(object sender, EventArgs e)
        {
            var lv = (ListView)sender;
            if (lv.SelectedItems.Count == 1)
            {
                selectedElementId = (ElementId)lv.SelectedItems[0].Tag;
                this.buttonOK.Enabled = true;
                this.buttonEditFamily.Enabled = true;
                if (this.checkBoxKeepOldDimensions.Checked)
                {
                    this.buttonTypeNameConfiguration.Enabled = true;
                }
                else
                {
                    this.buttonTypeNameConfiguration.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Only a node whose TypeId resolves to a FamilySymbol selects a type. A null TypeId, or an
        /// id of another element kind, keeps the previous selection. Unlike itemSelected, this
        /// never changes Type Name Configuration.
        /// </summary>
        private void treeAfterSelect(object sender, EventArgs e)
        {
            var tree = (TreeView)sender;
            ElementId tag =
                ((TreeNodeTagInfo)(tree.SelectedNode.Tag)).TypeId;
            if (tag != null)
            {
                Element element = CollectorUtils.GetElement(this._uiApp.ActiveUIDocument.Document, tag);
                if (element is FamilySymbol)
                {
                    selectedElementId = tag;
                    this.buttonEditFamily.Enabled = true;
                    buttonOK.Enabled = true;
                }
            }
        }

        /// <summary>
        /// The null check applies only when a caller set oneSelected; otherwise OK closes with
        /// whatever selectedElementId holds. Setting DialogResult before Close makes ShowDialog
        /// return OK, and _BIDForm is closed after this form.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            if (this.oneSelected && this.SelectedElementId == null)
            {
                MessageBoxUtilities.ShowMessage
                    ("messageSelectOneElement", MessageBoxIcon.Information);
                return;
            }
            this.DialogResult = DialogResult.OK;
            this.Close();
            if (_BIDForm != null)
            {
                _BIDForm.Close();
            }
        }
        #endregion
       

        /// <summary>
        /// A locationX of 0 means no bounds were saved in this process, so the form goes to (100,
        /// 100) at its designed size. Otherwise the saved location, size and splitter distance are
        /// restored together.
        /// </summary>
        private void SetPosition()
        {
            if (locationX != 0)
            {
                this.Location = new System.Drawing.Point(locationX, locationY);
                this.Size = new System.Drawing.Size(formWidth, formHeight);
                catBrowser.setSplitterDistance(splitterDistance);
            }
            else
            {
                this.Location = new System.Drawing.Point(100, 100);
            }
        }

        /// <summary>
        /// Runs on every close, including the one inside buttonEditFamily_Click. Hiding after a
        /// drag raises no FormClosing, so that path saves no bounds.
        /// </summary>
        private void Form2_FormClosing(object sender, FormClosingEventArgs e)
        {
            locationX = this.Location.X;
            locationY = this.Location.Y;
            formHeight = this.Height;
            formWidth = this.Width;
            splitterDistance = catBrowser.getSplitterDistance();
        }

        /// <summary>
        /// Checking enables Type Name Configuration only if a type is already selected; unchecking
        /// always disables it.
        /// </summary>
        private void cbKeepOldDimensions_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox cb = (CheckBox)sender;
            if (cb.Checked)
            {
                if (selectedElementId != null)
                {
                    this.buttonTypeNameConfiguration.Enabled = true;
                }
            }
            else
            {
                this.buttonTypeNameConfiguration.Enabled = false;
            }
        }

        /// <summary>
        /// Returns through the ref parameter a new set of category ids to browse. It starts from a
        /// fixed default list, removes excludeCategories, and then narrows to predefinedCategories
        /// when any are given.
        /// </summary>
        public static void FillCategories(Document oDocument,
            ref HashSet<ElementId> familyHash,
            HashSet<BuiltInCategory> predefinedCategories = null
            , List<Int32> excludeCategories = null)
        {
            // filter document categories to have only ones which can load family
            Categories docCats = oDocument.Settings.Categories;
            Category currentCategory = null; 

            familyHash = new HashSet<ElementId>();
            HashSet<ElementId> defaultFamilyHash = new HashSet<ElementId>();

            // These lookups sit outside any try block, so a failure on any one of them propagates
            // to the caller before familyHash gets more than its empty new set.
            currentCategory = docCats[BuiltInCategory.OST_DuctTerminal];
            defaultFamilyHash.Add(currentCategory.Id);

            currentCategory = docCats[BuiltInCategory.OST_AnalyticalNodes];
            defaultFamilyHash.Add(currentCategory.Id);

            currentCategory = docCats[BuiltInCategory.OST_CableTrayFitting];
            defaultFamilyHash.Add(currentCategory.Id);

            currentCategory = docCats[BuiltInCategory.OST_Casework];
            defaultFamilyHash.Add(currentCategory.Id);

            currentCategory = docCats[BuiltInCategory.OST_Columns];
            defaultFamilyHash.Add(currentCategory.Id);

            currentCategory = docCats[BuiltInCategory.OST_CommunicationDevices];
            defaultFamilyHash.Add(currentCategory.Id);

            currentCategory = docCats[BuiltInCategory.OST_ConduitFitting];
            defaultFamilyHash.Add(currentCategory.Id);

            currentCategory = docCats[BuiltInCategory.OST_DataDevices];
            defaultFamilyHash.Add(currentCategory.Id);

            currentCategory = docCats[BuiltInCategory.OST_Doors];
            defaultFamilyHash.Add(currentCategory.Id);

            currentCategory = docCats[BuiltInCategory.OST_DuctAccessory];
            defaultFamilyHash.Add(currentCategory.Id);

            currentCategory = docCats[BuiltInCategory.OST_DuctFitting];
            defaultFamilyHash.Add(currentCategory.Id);

            currentCategory = docCats[BuiltInCategory.OST_ElectricalEquipment];
            defaultFamilyHash.Add(currentCategory.Id);

            currentCategory = docCats[BuiltInCategory.OST_ElectricalFixtures];
            defaultFamilyHash.Add(currentCategory.Id);

            currentCategory = docCats[BuiltInCategory.OST_Entourage];
            defaultFamilyHash.Add(currentCategory.Id);

            currentCategory = docCats[BuiltInCategory.OST_FireAlarmDevices];
            defaultFamilyHash.Add(currentCategory.Id);

            currentCategory = docCats[BuiltInCategory.OST_Furniture];
            defaultFamilyHash.Add(currentCategory.Id);

            currentCategory = docCats[BuiltInCategory.OST_FurnitureSystems];
            defaultFamilyHash.Add(currentCategory.Id);

            currentCategory = docCats[BuiltInCategory.OST_GenericModel];
            defaultFamilyHash.Add(currentCategory.Id);

            currentCategory = docCats[BuiltInCategory.OST_LightingDevices];
            defaultFamilyHash.Add(currentCategory.Id);

            currentCategory = docCats[BuiltInCategory.OST_LightingFixtures];
            defaultFamilyHash.Add(currentCategory.Id);

            currentCategory = docCats[BuiltInCategory.OST_Mass];
            defaultFamilyHash.Add(currentCategory.Id);

            currentCategory = docCats[BuiltInCategory.OST_MechanicalEquipment];
            defaultFamilyHash.Add(currentCategory.Id);

            currentCategory = docCats[BuiltInCategory.OST_NurseCallDevices];
            defaultFamilyHash.Add(currentCategory.Id);

            currentCategory = docCats[BuiltInCategory.OST_Parking];
            defaultFamilyHash.Add(currentCategory.Id);

            currentCategory = docCats[BuiltInCategory.OST_PipeAccessory];
            defaultFamilyHash.Add(currentCategory.Id);

            currentCategory = docCats[BuiltInCategory.OST_PipeFitting];
            defaultFamilyHash.Add(currentCategory.Id);

            currentCategory = docCats[BuiltInCategory.OST_Planting];
            defaultFamilyHash.Add(currentCategory.Id);

            currentCategory = docCats[BuiltInCategory.OST_PlumbingFixtures];
            defaultFamilyHash.Add(currentCategory.Id);

            currentCategory = docCats[BuiltInCategory.OST_SecurityDevices];
            defaultFamilyHash.Add(currentCategory.Id);

            currentCategory = docCats[BuiltInCategory.OST_Site];
            defaultFamilyHash.Add(currentCategory.Id);

            currentCategory = docCats[BuiltInCategory.OST_SpecialityEquipment];
            defaultFamilyHash.Add(currentCategory.Id);

            currentCategory = docCats[BuiltInCategory.OST_Sprinklers];
            defaultFamilyHash.Add(currentCategory.Id);

            currentCategory = docCats[BuiltInCategory.OST_StructuralColumns];
            defaultFamilyHash.Add(currentCategory.Id);

            currentCategory = docCats[BuiltInCategory.OST_StructConnections];
            defaultFamilyHash.Add(currentCategory.Id);

            currentCategory = docCats[BuiltInCategory.OST_StructuralFoundation];
            defaultFamilyHash.Add(currentCategory.Id);

            currentCategory = docCats[BuiltInCategory.OST_StructuralFraming];
            defaultFamilyHash.Add(currentCategory.Id);

            currentCategory = docCats[BuiltInCategory.OST_StructuralStiffener];
            defaultFamilyHash.Add(currentCategory.Id);

            currentCategory = docCats[BuiltInCategory.OST_TelephoneDevices];
            defaultFamilyHash.Add(currentCategory.Id);

            currentCategory = docCats[BuiltInCategory.OST_Windows];
            defaultFamilyHash.Add(currentCategory.Id);

            // Structural truss and the raw id -2009600 share one try. A failing truss lookup keeps
            // all other defaults but also skips the raw id that follows it.
            try
            {
                currentCategory = docCats[BuiltInCategory.OST_StructuralTruss];
                defaultFamilyHash.Add(currentCategory.Id);
                defaultFamilyHash.Add(ElementIdWrapper.Create(-2009600L)); 
            }
            catch
            {

            }

            // excludeCategories holds raw integer ids; each is wrapped as an ElementId and
            // removed, and ids not in the default set are simply ignored.
            if (excludeCategories != null)
            {
                foreach (Int32 item in excludeCategories)
                {
                    try
                    {
                        defaultFamilyHash.Remove(ElementIdWrapper.Create(item));
                    }
                    catch
                    {

                    }
                }
            }

            // Sin predefinidas solo se muestran aquellas que están consideradas como defaultFamiliH
            if (predefinedCategories == null || (predefinedCategories != null 
                && predefinedCategories.Count == 0))
            {
                // The default set itself is returned, not a copy.
                familyHash = defaultFamilyHash;
                return;
            }

            // Con predefinidas se muestran aquellas que están consideradas como defaultFamilyH
            //mas las familias a incluir en predefinedCategories
            foreach (BuiltInCategory item in predefinedCategories)
            {
                try
                {
                    // A predefined category is added only when it is also a default, so
                    // predefinedCategories can narrow the list but not widen it. The exception is
                    // the raw id -2009600, which is added even when excluded, as long as its
                    // lookup does not throw.
                    currentCategory = docCats[item];
                    //Si están entre las defaultFamilyHash y  no están aun añadidas a 
                    //familyHash se añaden.
                    if (currentCategory != null && currentCategory.Id != null  
                        && 
                        defaultFamilyHash.Contains(currentCategory.Id) 
                        && !familyHash.Contains(currentCategory.Id))                       
                    {
                        familyHash.Add(currentCategory.Id);                       
                    }
                    else if((long)item == -2009600L)//Adaptive component caso especial
                    {
                        familyHash.Add(ElementIdWrapper.Create(-2009600L));
                    }

                }
                catch
                {
                    // We have a predefinedCategory that's unavaliable
                    // In some errors that we haven't been able to reproduce
                    // this exception is generated
                }
            }

            // When nothing has been added after all entries, familyHash becomes the default set
            // object itself. With {Doors, X} or {X, Doors}, where X is not a default, the result
            // is {Doors}.
            if (familyHash == null || (familyHash != null 
                && familyHash.Count == 0))                        
            {
                familyHash = defaultFamilyHash;
            }
        }

        /// <summary>
        /// Removes earlier .rfa copies first. Then it commits the caller's transaction, because
        /// Revit's EditFamily cannot run while a transaction is open on the document. It saves the
        /// family to a file named after it, closes the in-memory family document, closes this
        /// dialog and opens the saved file. The finally block restarts the transaction only when it
        /// ended Committed, whether or not editing succeeded.
        /// </summary>
        private void buttonEditFamily_Click(object sender, EventArgs e)
        {
            TryToDeleteAllRfaFilesInAppDataFolder();
            if (selectedElementId != null)
            {
                Family family = ((FamilySymbol)CollectorUtils.GetElement
                    (_uiApp.ActiveUIDocument.Document, selectedElementId)).Family;
                try
                {
                    #region TransactionManagement
                    if (CurrentTransaction != null && CurrentTransaction.GetStatus() == TransactionStatus.Started)
                    {
                        CurrentTransaction.Commit();
                    }
                    #endregion
                    try
                    {
                        Document editFamDoc = this._uiApp.ActiveUIDocument.Document.EditFamily(family);
                        string editFamDocName = ApplicationData.
                            GetFileName(family.Name + ".rfa", true);
                        try
                        {
                            editFamDoc.SaveAs(editFamDocName);
                        }
                        finally
                        {
                            // Close(false) drops the in-memory editing document without saving again;
                            // the file just written by SaveAs is what gets opened next.
                            editFamDoc.Close(false);
                        }
                        // This dialog is closed before the saved family is opened and activated.
                        this.Close();
                        this._uiApp.OpenAndActivateDocument(editFamDocName);
                    }
                    finally
                    {
                        if (CurrentTransaction != null && CurrentTransaction.GetStatus() == TransactionStatus.Committed)
                        {
                            CurrentTransaction.Start();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The warning depends on the family: not editable, then in-place, then a
                    // generic failure, checked in that order.
                    var caption = Localization.GetString("messageBoxCaptionMessage");
                    if (!family.IsEditable)
                    {
                        MessageBox.Show(Localization.GetString("messageFamilyIsNotEditable"),
                    caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else if (family.IsInPlace)
                    {
                        MessageBox.Show(Localization.GetString("messageFamilyEditIsInPlace"),
                    caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else
                    {
                        MessageBox.Show(Localization.GetString("messageCantEditFamily"),
                    caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            }
        }

        

        /// <summary>
        /// Builds the AppData path from product and subproduct names read from configuration,
        /// falling back to resource defaults. It then deletes every .rfa file there, clearing
        /// read-only first. Each failure is ignored per file, so one locked file does not stop the
        /// rest. A missing folder means there is nothing to do.
        /// </summary>
        private void TryToDeleteAllRfaFilesInAppDataFolder()
        {
            string appDataFolder = System.Environment.GetFolderPath
                (System.Environment.SpecialFolder.ApplicationData);
            string defaultProductName = Properties.Resources.ApplicationData_ProductG15;
            string defaultSubproductName = Properties.Resources.ApplicationData_SubProductG15;
            string productName = ConfigAppDomain.GetValue
                ("ApplicationData_ProductG15", defaultProductName);
            string subproductName = ConfigAppDomain.GetValue
                ("ApplicationData_SubProductG15", defaultSubproductName);
            string dataFolderName = Path.Combine(productName, subproductName);
            string fullPath = Path.Combine(appDataFolder, dataFolderName);
            if (Directory.Exists(fullPath))
            {
                try
                {
                    var rfaFiles = Directory.GetFiles(fullPath, "*.rfa");
                    foreach (string item in rfaFiles)
                    {
                        if (!string.IsNullOrEmpty(item) && File.Exists(item))
                        {
                            FileInfo fi = new FileInfo(item);
                            if (fi.IsReadOnly)
                            {
                                try
                                {
                                    fi.IsReadOnly = false;
                                }
                                catch
                                {

                                }
                            }
                            
                        }
                        try
                        {
                            File.Delete(item);
                        }
                        catch
                        {

                        }
                    }
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Takes the path as an object, matching the WaitCallback signature, and casts it to string
        /// before running the file.
        /// </summary>
        private static void OpenFamily(object stateInfo)
        {
            InputOutputUtilities.RunFile((string)stateInfo);
        }

        /// <summary>
        /// Closes without setting DialogResult, so a modal ShowDialog returns Cancel; the parent
        /// form is closed right after.
        /// </summary>
        private void buttonClose_Click(object sender, EventArgs e)
        {
            this.Close();          
            if (_BIDForm != null)
            {
                _BIDForm.Close();
            }
        }

        /// <summary>
        /// An instance resolves to its type and a FamilySymbol is used as is; any other element
        /// leaves fs null. The naming result is stored on the controller's ntn, so _cbc must
        /// already be set.
        /// </summary>
        private void buttonTypeNameConfiguration_Click(object sender, EventArgs e)
        {
            Element selectedElement = CollectorUtils.GetElement(this._uiApp.ActiveUIDocument.Document, selectedElementId);
            FamilySymbol fs = null;
            if(selectedElement is FamilyInstance)
            { 
                fs = ((FamilyInstance)selectedElement).Symbol;
            }
            else if (selectedElement is FamilySymbol)
            {
                fs = (FamilySymbol)selectedElement;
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
        /// Ignores which control asked for help and always opens the same help through
        /// ConfigAppDomain.
        /// </summary>
        public void OpenHelp(object sender, HelpEventArgs hlpevent)
        {
            ConfigAppDomain.ShowHelp(); 
        

        }

        /// <summary>
        /// Load runs when the form is first shown. It clears exitCode and the drag result, and it
        /// attaches the drag handler only if EnableDragDropWithSymbolPlace was set before then.
        /// </summary>
        private void CategoryBrowserForm_Load(object sender, EventArgs e)
        {
            exitCode  = string.Empty; 
            if (EnableDragDropWithSymbolPlace)
            {
                catBrowser.DragDropEvent += catBrowser_DragDropEvent;
            }
            selectedFamilySymbolForDrag = null; 
        }

         

        /// <summary>
        /// When true, OK refuses to close until a type has been selected.
        /// </summary>
        public bool oneSelected = false;
        /// <summary>
        /// Read only by the Load handler, so it must be set before the form is first shown.
        /// </summary>
        public bool EnableDragDropWithSymbolPlace = false;
        /// <summary>
        /// Holds the dragged type after a completed drop; null otherwise.
        /// </summary>
        public FamilySymbol selectedFamilySymbolForDrag = null;

        /// <summary>
        /// A drop completes only when selectedElementId resolves to a FamilySymbol. The form then
        /// stores that type, sets exitCode and hides itself instead of closing, so its state stays
        /// readable. A failed lookup or cast is caught and leaves selectedFamilySymbolForDrag null.
        /// </summary>
        private void catBrowser_DragDropEvent(object sender, EventArgs e)
        {
            selectedFamilySymbolForDrag = null; 
            if (selectedElementId != null)
            {
                try
                {
                    FamilySymbol fs = (FamilySymbol)CollectorUtils.GetElement
                        (_uiApp.ActiveUIDocument.Document, selectedElementId);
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

        /// <summary>
        /// Forwards the flag to the browser unchanged.
        /// </summary>
        public void SetReselectLeavesForWindowsCase(bool p)
        {
            catBrowser.SetReselectLeavesForWindowsCase(p); 
        }

        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Button button1;
        internal System.Windows.Forms.Panel topPanel;
        private LanmeNo.Revit.Extentions.Common.Controls.CategoryBrowserControl1 catBrowser;
        private System.Windows.Forms.CheckBox checkBoxKeepOldDimensions;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonEditFamily;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonTypeNameConfiguration;
        private LanmeNo.Revit.Extentions.Common.Controls.FamilySearchControl1 familySearchControl;
        public System.Windows.Forms.TableLayoutPanel tableLayoutPanel5;
        /// <summary>
        /// Both connection radio buttons start hidden, with Male checked; they are public fields
        /// that a caller can show and read.
        /// </summary>
        public System.Windows.Forms.RadioButton radioButtonFemaleConnection;
        public System.Windows.Forms.RadioButton radioButtonMaleConnection;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelMain;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelSuper;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;

        /// <summary>
        /// Disposes the component container only when called with disposing true; base.Dispose
        /// releases the form and its child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Places Keep old dimensions on top and the browser across both columns in the stretching
        /// middle row. The search panel sits bottom left and the button row bottom right. OK, Edit
        /// Family and Type Name Configuration start disabled; Edit Family, Type Name Configuration
        /// and both radios start hidden. It also wires the button clicks, checkbox change,
        /// FormClosing and Load to this form's handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonEditFamily = new System.Windows.Forms.Button();
            this.buttonTypeNameConfiguration = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.checkBoxKeepOldDimensions = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanel5 = new System.Windows.Forms.TableLayoutPanel();
            this.radioButtonFemaleConnection = new System.Windows.Forms.RadioButton();
            this.radioButtonMaleConnection = new System.Windows.Forms.RadioButton();
            this.tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.familySearchControl = new LanmeNo.Revit.Extentions.Common.Controls.FamilySearchControl1();
            this.catBrowser = new LanmeNo.Revit.Extentions.Common.Controls.CategoryBrowserControl1();
            this.tableLayoutPanelSuper = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel5.SuspendLayout();
            this.tableLayoutPanelMain.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.tableLayoutPanelSuper.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonEditFamily
            // 
            this.buttonEditFamily.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.buttonEditFamily.AutoSize = true;
            this.buttonEditFamily.Enabled = false;
            this.buttonEditFamily.Location = new System.Drawing.Point(379, 3);
            this.buttonEditFamily.MinimumSize = new System.Drawing.Size(80, 23);
            this.buttonEditFamily.Name = "buttonEditFamily";
            this.buttonEditFamily.Size = new System.Drawing.Size(80, 23);
            this.buttonEditFamily.TabIndex = 1;
            this.buttonEditFamily.Text = "Edit Family";
            this.buttonEditFamily.UseVisualStyleBackColor = true;
            this.buttonEditFamily.Visible = false;
            this.buttonEditFamily.Click += new System.EventHandler(this.buttonEditFamily_Click);
            // 
            // buttonTypeNameConfiguration
            // 
            this.buttonTypeNameConfiguration.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.buttonTypeNameConfiguration.AutoSize = true;
            this.buttonTypeNameConfiguration.Enabled = false;
            this.buttonTypeNameConfiguration.Location = new System.Drawing.Point(236, 3);
            this.buttonTypeNameConfiguration.MinimumSize = new System.Drawing.Size(80, 23);
            this.buttonTypeNameConfiguration.Name = "buttonTypeNameConfiguration";
            this.buttonTypeNameConfiguration.Size = new System.Drawing.Size(137, 23);
            this.buttonTypeNameConfiguration.TabIndex = 3;
            this.buttonTypeNameConfiguration.Text = "Type Name Configuration";
            this.buttonTypeNameConfiguration.UseVisualStyleBackColor = true;
            this.buttonTypeNameConfiguration.Visible = false;
            this.buttonTypeNameConfiguration.Click += new System.EventHandler(this.buttonTypeNameConfiguration_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.buttonOK.AutoSize = true;
            this.buttonOK.Enabled = false;
            this.buttonOK.Location = new System.Drawing.Point(465, 3);
            this.buttonOK.MinimumSize = new System.Drawing.Size(80, 23);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(80, 23);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "Ok";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.okButton_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.buttonCancel.AutoSize = true;
            this.buttonCancel.Location = new System.Drawing.Point(551, 3);
            this.buttonCancel.MinimumSize = new System.Drawing.Size(80, 23);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(80, 23);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // checkBoxKeepOldDimensions
            // 
            this.checkBoxKeepOldDimensions.AutoSize = true;
            this.checkBoxKeepOldDimensions.Checked = true;
            this.checkBoxKeepOldDimensions.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxKeepOldDimensions.Location = new System.Drawing.Point(6, 3);
            this.checkBoxKeepOldDimensions.Margin = new System.Windows.Forms.Padding(6, 3, 3, 3);
            this.checkBoxKeepOldDimensions.Name = "checkBoxKeepOldDimensions";
            this.checkBoxKeepOldDimensions.Size = new System.Drawing.Size(123, 17);
            this.checkBoxKeepOldDimensions.TabIndex = 0;
            this.checkBoxKeepOldDimensions.Text = "Keep old dimensions";
            this.checkBoxKeepOldDimensions.UseVisualStyleBackColor = true;
            this.checkBoxKeepOldDimensions.CheckedChanged += new System.EventHandler(this.cbKeepOldDimensions_CheckedChanged);
            // 
            // tableLayoutPanel5
            // 
            this.tableLayoutPanel5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel5.AutoSize = true;
            this.tableLayoutPanel5.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel5.ColumnCount = 6;
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel5.Controls.Add(this.buttonTypeNameConfiguration, 2, 0);
            this.tableLayoutPanel5.Controls.Add(this.buttonEditFamily, 3, 0);
            this.tableLayoutPanel5.Controls.Add(this.radioButtonFemaleConnection, 1, 0);
            this.tableLayoutPanel5.Controls.Add(this.radioButtonMaleConnection, 0, 0);
            this.tableLayoutPanel5.Controls.Add(this.buttonCancel, 5, 0);
            this.tableLayoutPanel5.Controls.Add(this.buttonOK, 4, 0);
            this.tableLayoutPanel5.Location = new System.Drawing.Point(227, 615);
            this.tableLayoutPanel5.Name = "tableLayoutPanel5";
            this.tableLayoutPanel5.RowCount = 1;
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel5.Size = new System.Drawing.Size(494, 29);
            this.tableLayoutPanel5.TabIndex = 43;
            // 
            // radioButtonFemaleConnection
            // 
            this.radioButtonFemaleConnection.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.radioButtonFemaleConnection.AutoSize = true;
            this.radioButtonFemaleConnection.Location = new System.Drawing.Point(114, 6);
            this.radioButtonFemaleConnection.Name = "radioButtonFemaleConnection";
            this.radioButtonFemaleConnection.Size = new System.Drawing.Size(116, 17);
            this.radioButtonFemaleConnection.TabIndex = 4;
            this.radioButtonFemaleConnection.Text = "Female Connection";
            this.radioButtonFemaleConnection.UseVisualStyleBackColor = true;
            this.radioButtonFemaleConnection.Visible = false;
            // 
            // radioButtonMaleConnection
            // 
            this.radioButtonMaleConnection.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.radioButtonMaleConnection.AutoSize = true;
            this.radioButtonMaleConnection.Checked = true;
            this.radioButtonMaleConnection.Location = new System.Drawing.Point(3, 6);
            this.radioButtonMaleConnection.Name = "radioButtonMaleConnection";
            this.radioButtonMaleConnection.Size = new System.Drawing.Size(105, 17);
            this.radioButtonMaleConnection.TabIndex = 5;
            this.radioButtonMaleConnection.TabStop = true;
            this.radioButtonMaleConnection.Text = "Male Connection";
            this.radioButtonMaleConnection.UseVisualStyleBackColor = true;
            this.radioButtonMaleConnection.Visible = false;
            // 
            // tableLayoutPanelMain
            // 
            this.tableLayoutPanelMain.ColumnCount = 2;
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelMain.Controls.Add(this.tableLayoutPanel3, 0, 2);
            this.tableLayoutPanelMain.Controls.Add(this.catBrowser, 0, 1);
            this.tableLayoutPanelMain.Controls.Add(this.tableLayoutPanel5, 1, 2);
            this.tableLayoutPanelMain.Controls.Add(this.checkBoxKeepOldDimensions, 0, 0);
            this.tableLayoutPanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelMain.Location = new System.Drawing.Point(11, 11);
            this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            this.tableLayoutPanelMain.RowCount = 3;
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.Size = new System.Drawing.Size(724, 647);
            this.tableLayoutPanelMain.TabIndex = 44;
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.AutoSize = true;
            this.tableLayoutPanel3.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel3.ColumnCount = 1;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.Controls.Add(this.familySearchControl, 0, 0);
            this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel3.Location = new System.Drawing.Point(3, 510);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 1;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel3.Size = new System.Drawing.Size(218, 134);
            this.tableLayoutPanel3.TabIndex = 46;
            // 
            // familySearchControl
            // 
            this.familySearchControl.AutoSize = true;
            this.familySearchControl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.familySearchControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.familySearchControl.FilterAssemblys = false;
            this.familySearchControl.Location = new System.Drawing.Point(3, 3);
            this.familySearchControl.Name = "familySearchControl";
            this.familySearchControl.SearchCondition = null;
            this.familySearchControl.SearchTypes = null;
            this.familySearchControl.Size = new System.Drawing.Size(212, 128);
            this.familySearchControl.TabIndex = 42;
            // 
            // catBrowser
            // 
            this.tableLayoutPanelMain.SetColumnSpan(this.catBrowser, 2);
            this.catBrowser.DataTable = null;
            this.catBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.catBrowser.Location = new System.Drawing.Point(3, 26);
            this.catBrowser.Name = "catBrowser";
            this.catBrowser.ShowAllFamilySymbols = false;
            this.catBrowser.Size = new System.Drawing.Size(718, 478);
            this.catBrowser.TabIndex = 0;
            this.catBrowser.Load += new System.EventHandler(this.catBrowser_Load);
            // 
            // tableLayoutPanelSuper
            // 
            this.tableLayoutPanelSuper.ColumnCount = 1;
            this.tableLayoutPanelSuper.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanelSuper.Controls.Add(this.tableLayoutPanelMain, 0, 0);
            this.tableLayoutPanelSuper.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelSuper.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelSuper.Name = "tableLayoutPanelSuper";
            this.tableLayoutPanelSuper.Padding = new System.Windows.Forms.Padding(8, 8, 8, 4);
            this.tableLayoutPanelSuper.RowCount = 1;
            this.tableLayoutPanelSuper.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanelSuper.Size = new System.Drawing.Size(746, 665);
            this.tableLayoutPanelSuper.TabIndex = 45;
            // 
            // CategoryBrowserForm
            // 
            this.ClientSize = new System.Drawing.Size(746, 665);
            this.Controls.Add(this.tableLayoutPanelSuper);
            this.Name = "CategoryBrowserForm";
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Text = "Category Browser";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form2_FormClosing);
            this.Load += new System.EventHandler(this.CategoryBrowserForm_Load);
            this.tableLayoutPanel5.ResumeLayout(false);
            this.tableLayoutPanel5.PerformLayout();
            this.tableLayoutPanelMain.ResumeLayout(false);
            this.tableLayoutPanelMain.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.tableLayoutPanelSuper.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
