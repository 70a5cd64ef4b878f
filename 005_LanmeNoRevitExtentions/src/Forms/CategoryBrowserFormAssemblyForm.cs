/*
 * Lets the user pick a family type to replace selected assemblies with, by pairing a category
 * browser with a family search panel. The caller picks one Initialize overload, which places the
 * window from the geometry saved at the last close and wires the browser's list, tree and
 * assembly-selection events to this form. The controller overload also wires them to the
 * controller's handlers and replays the last saved search. Search results flow from the search
 * control through FoundFamiliesCallBack into the browser's assembly list, and each request is
 * written to an XML file for the next opening. Selections kept in selectedElementId and
 * selectedAssemblyId are read later by the edit-family and type-name handlers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Ac.Mui;
using LanmeNo.Revit.Extentions.Common.Controls;
using LanmeNo.Utilities;
using LanmeNo.ElementUtils;
using LanmeNo.Utilities.Extensions;
using Form = System.Windows.Forms.Form;
using Point = System.Drawing.Point;
namespace LanmeNo.Revit.Extentions.Forms
{
    public partial class CategoryBrowserFormAssemblyForm : Form
    {
        /// <summary>
        /// Static, so the geometry outlives one instance: Form2_FormClosing writes these fields on
        /// every close and SetPosition reads them at the next opening in the same process. A
        /// locationX of zero is read as nothing saved yet.
        /// </summary>
        private static int locationX;
        private static int locationY;
        private static int formHeight;
        private static int formWidth;
        /// <summary>
        /// Splitter position of the browser control, saved and restored together with the window
        /// geometry.
        /// </summary>
        private static int splitterDistance;

        private UIApplication _uiApp;
        /// <summary>
        /// Type id set by a single-item list selection or by a tree node whose TypeId resolves to a
        /// FamilySymbol; the edit-family and type-name handlers read it.
        /// </summary>
        private ElementId selectedElementId;
        /// <summary>
        /// Set only when the selected assembly-list item resolves to a FamilySymbol; it keeps its
        /// earlier value when the selection is cleared or holds several items.
        /// </summary>
        private ElementId selectedAssemblyId;
        /// <summary>
        /// Owning window, closed right after this one by both the Ok and the Cancel handlers.
        /// </summary>
        private Form _BIDForm;
        private List<long> _selectedElementsIds;
        private CategoryBrowserController _cbc;
        private int okButtonEnableMode;

        public CategoryBrowserFormAssemblyForm()
        {
            //Essential for Designer support
            InitializeComponent();

            // Skipped in the designer, so only the layout built by InitializeComponent is created
            // there.
            if (!DesignMode)
            {
                //Localization
                Localization.SetControlsText(this);

                // The search callback is registered in the constructor, before any Initialize
                // overload runs, so the search replayed by DeserializeAndSetSearchRequest already
                // has a receiver.
                InitializeSearchComponent();
            }
        }

        /// <summary>
        /// Shape of the callback the search control calls: the set of matching family ids plus the
        /// request that produced them, which FoundFamiliesCallBack persists.
        /// </summary>
        private delegate void FoundFamilies(HashSet<ElementId> filteredFamilies, SearchRequestManager searchRequest);

        #region init

        /// <summary>
        /// Инициализация контролов формы
        /// </summary>
        /// <param name="uiApp"></param>
        /// <param name="familyHash"></param>
        public void Initialize(UIApplication uiApp, HashSet<ElementId> familyHash)
        {
            // Saved geometry is applied before the controls are filled; Load applies it again when
            // the form is shown.
            SetPosition();
            _uiApp = uiApp;
            // This overload fills the browser from a set of category ids, such as the one
            // FillCategories builds, and wires only this form's own list and tree handlers.
            catBrowser.Init(uiApp, familyHash);
            catBrowser.selectedItemChangedCallBack(itemSelected);
            catBrowser.treeAfterSelectCallBack(treeAfterSelect);
            catBrowser.selectedItemChangedCallBack(itemSelected);
        }

        /// <summary>
        /// Lighter overload: it stores the application, selection and owner and wires the list
        /// handler, but neither fills the browser nor sets up the search control.
        /// </summary>
        public void Initialize(UIApplication uiApp, ElementId categoryId, List<long> selectedElementsIds, Form parentForm, bool onlySkyligths)
        {
            SetPosition();
            _uiApp = uiApp;
            _selectedElementsIds = selectedElementsIds;
            _BIDForm = parentForm;
            catBrowser.selectedItemChangedCallBack(itemSelected);
        }

        /// <summary>
        /// Full setup for replacing assemblies of one category: fills the browser, limits the
        /// search control to assemblies of categoryId, and routes selection and checkbox events
        /// both to this form and to the controller.
        /// </summary>
        public void Initialize(UIApplication uiApp, ElementId categoryId, List<long> selectedElementsIds, Form parentForm, CategoryBrowserController cbc)
        {
            SetPosition();

            _uiApp = uiApp;

            _selectedElementsIds = selectedElementsIds;

            _BIDForm = parentForm;

            catBrowser.Init(uiApp, categoryId, selectedElementsIds, true);


            familySearchControl.SetuiApp(uiApp);
            // The filter and category are set before DeserializeAndSetSearchRequest runs at the
            // end of this method, so the replayed search runs with them in place.
            familySearchControl.FilterAssemblys = true;
            familySearchControl.SetAssemblyCategoryId(categoryId);

            // The checkbox starts checked from the designer, so the browser begins with
            // ShowAllFamilySymbols false and the type-name button disabled.
            checkBoxKeepOldDimensions.Enabled = true;
            checkBoxKeepOldDimensions.Visible = true;

            _cbc = cbc;
            //Контроллер
            catBrowser.selectedItemChangedCallBack(itemSelected);
            catBrowser.treeAfterSelectCallBack(treeAfterSelect);
            catBrowser.selectedItemChangedCallBack(cbc.itemSelected);
            catBrowser.AssemblySelectionChangedCallback(cbc.SelectedAssemblyChanged);

            // This form's own handler enables Ok and records selectedAssemblyId; the controller's
            // handler added above receives the same selection change.
            catBrowser.AssemblySelectionChangedCallback(SelectedAssemblyChanged);
            // Adds the controller's handler next to the designer-wired
            // cbKeepOldDimensions_CheckedChanged, so one toggle updates both the browser and the
            // controller.
            cbKeepOldDimensionsCallBack(cbc.cbKeepOldDimensionsCheckedChanged);

            Refresh();
            // Replays the last saved search, or a default one, so the assembly list is filled as
            // soon as the form opens.
            DeserializeAndSetSearchRequest();
        }

        public void InitializeSearchComponent()
        {
            familySearchControl.InitializeDefaultSearchCondition();
            familySearchControl.InitializeDefaultSearchTypes();

            FoundFamilies foundFamiliesCallback = FoundFamiliesCallBack;
            // Attached after the defaults are set, so the search control holds its default
            // condition and types before it can report results here.
            familySearchControl.SetSearchCallback(foundFamiliesCallback);
        }

        /// <summary>
        /// Each search result first refills the browser's replace list with only the matched
        /// families, then the request is serialized so the next opening can repeat it. Because
        /// filling comes first, a failure while writing still leaves the list updated.
        /// </summary>
        public void FoundFamiliesCallBack(HashSet<ElementId> filteredFamilies, SearchRequestManager searchRequest)
        {
            catBrowser.FillDataTableAssembliesForReplaceFiltered(filteredFamilies);

            LanmeNo.Utilities.AppDomainUtils.ApplicationData.SerializeXml(searchRequest, XMLFamilyAssemblySearchContolFileName.XmlFileName);
        }
        #endregion

        /// <summary>
        /// Expands category ids into the ids of families that have types in those categories in the
        /// active document. Each FamilySymbol adds its Family id and the HashSet drops repeats, so
        /// a family with three types adds one id. Other element types are skipped, and an empty
        /// input gives an empty set.
        /// </summary>
        private HashSet<ElementId> FormatFamilyHashFromCategoryHash(HashSet<ElementId> familyHash)
        {
            HashSet<ElementId> f = [];
            foreach (ElementId eid in familyHash)
            {
                foreach (Autodesk.Revit.DB.Element e in new FilteredElementCollector(_uiApp.ActiveUIDocument.Document).OfCategoryId(eid).WhereElementIsElementType().ToElements())
                {
                    if (e is Autodesk.Revit.DB.FamilySymbol)
                    {
                        Autodesk.Revit.DB.FamilySymbol fs = (Autodesk.Revit.DB.FamilySymbol)e;
                        f.Add(fs.Family.Id);
                    }
                }
            }
            return f;
        }

        /// <summary>
        /// Reads the request that FoundFamiliesCallBack saved. A null result, as when nothing has
        /// been saved yet, falls back to a request with empty search text and localized default
        /// condition and type.
        /// </summary>
        private void DeserializeAndSetSearchRequest()
        {
            // A direct cast, so an object of another type throws here instead of reaching the null
            // check.
            SearchRequestManager searchRequest = (SearchRequestManager)LanmeNo.Utilities.AppDomainUtils.ApplicationData.DeserializeXml(typeof(SearchRequestManager), XMLFamilyAssemblySearchContolFileName.XmlFileName);
            if (searchRequest != null)
            {
                familySearchControl.SearchBySearchRequest(searchRequest);
            }
            else
            {
                SearchRequestManager sr = new SearchRequestManager();
                sr.SearchCondition = Localization.GetString("comboBoxItemSearchContains");
                sr.SearchText = "";
                sr.SearchType = Localization.GetString("comboBoxItemSearchControlSearchFamilyName");
                familySearchControl.SearchBySearchRequest(sr);
            }
        }

        public void SetModifyDoorsCaption()
        {
            // The caption comes from the localization table and replaces the designer's default
            // text.
            this.Text = Localization.GetString("globalCaptionDoorModify");
        }

        public void SetFormCaption(string caption)
        {
            this.Text = caption;
        }

        /// <summary>
        /// Set visible on button "Cancel"
        /// </summary>
        public void buttonCloseVisible(bool visible)
        {
            buttonCancel.Visible = visible;
        }

        /// <summary>
        /// Set visible on button "Ok"
        /// </summary>
        public void buttonOkVisible(bool visible)
        {
            buttonOK.Visible = visible;
        }

        public void AssemblyWindowVisible()
        {
            catBrowser.AssemblyWindowVisible();
        }

        public void ShowKeepOldDimensionsCheckBox(bool visible)
        {
            checkBoxKeepOldDimensions.Visible = visible;
        }

        public void SetBIDForm(Form bid)
        {
            _BIDForm = bid;
        }

        #region buttonEditClick

        /// <summary>
        /// Set visible on button "EditClick"
        /// </summary>
        public void buttonEditFamilySetVisible(bool visible)
        {
            // Enabled is reset every time, so a newly shown button stays disabled until
            // treeAfterSelect resolves a FamilySymbol.
            buttonEditFamily.Visible = visible;
            buttonEditFamily.Enabled = false;
        }

        /// <summary>
        /// Click event for button "EditClick"
        /// </summary>
        public void buttonEditFamilyCallBack(EventHandler handler)
        {
            // Adds to, and does not replace, the designer-wired buttonEditFamily_Click; both run
            // on a click.
            buttonEditFamily.Click += handler;
        }
        #endregion

        public void ExcludeCategoryFamilyHavingBuiltinParameter(ElementId catId, BuiltInParameter parameter, StorageType st, object parameterValue)
        {
            // Both filter methods pass the rule straight to the browser, which applies it to the
            // families of catId.
            catBrowser.ExcludeCategoryFamilyHavingBuiltinParameter(catId, parameter, st, parameterValue);
        }

        public void IncludeOnlyCategoryFamilyHavingBuiltinParameter(ElementId catId, BuiltInParameter parameter, StorageType st, object parameterValue)
        {
            catBrowser.IncludeOnlyCategoryFamilyHavingBuiltinParameter(catId, parameter, st, parameterValue);
        }
        #region buttonOkClick

        /// <summary>
        /// Click event for button "Ok"
        /// </summary>
        public void buttonOkCallBack(EventHandler handler)
        {
            // okButton_Click was added in InitializeComponent, so it runs first and closes both
            // windows before a handler added here is called.
            buttonOK.Click += handler;
        }
        #endregion

        #region KeepOldDimensions

        public void cbKeepOldDimensionsCallBack(EventHandler handler)
        {
            checkBoxKeepOldDimensions.CheckedChanged += handler;
        }
        #endregion

        #region EventsHandler

        private void itemSelected(object sender, EventArgs e)
        {
            // sender must be a ListView whose item Tags hold ElementIds, or the casts throw. Only
            // a single selection updates selectedElementId; with zero or several items the
            // previous id is kept.
            ListView lv = (ListView)sender;
            if (lv.SelectedItems.Count == 1)
            {
                selectedElementId = (ElementId)lv.SelectedItems[0].Tag;
            }
        }

        public void itemSelectedAssemblyCallback(EventHandler handler)
        {
            catBrowser.selectedItemAssemblyChangedCallBack(handler);
        }

        private void SelectedAssemblyChanged(object sender, EventArgs e)
        {
            // Ok is enabled on any change, even when the new selection is empty or has several
            // items.
            buttonOK.Enabled = true;
            ListView lv = (ListView)sender;
            if (lv.SelectedItems.Count == 1)
            {
                ElementId eid = (ElementId)lv.SelectedItems[0].Tag;
                if (eid != null)
                {
                    Autodesk.Revit.DB.Element elementIdElement = CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, eid);
                    if (elementIdElement is FamilySymbol)
                    {
                        selectedAssemblyId = eid;
                    }
                }
            }
        }

        public void FamilyInstanceTag()
        {
        }

        private void treeAfterSelect(object sender, EventArgs e)
        {
            // Disabling first means a node whose TypeId is null or is not a family type leaves
            // Edit Family off. The node Tag must be a TreeNodeTagInfo and a node must be selected,
            // or the cast throws.
            buttonEditFamily.Enabled = false;

            TreeNodeTagInfo tni = (TreeNodeTagInfo)((TreeView)sender).SelectedNode.Tag;
            ElementId eid = tni.TypeId;
            if (eid != null)
            {
                Autodesk.Revit.DB.Element elementIdElement = CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, eid);
                if (elementIdElement is FamilySymbol)
                {
                    selectedElementId = eid;
                    buttonEditFamily.Enabled = true;
                }
            }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // Closes this window first, then the owner when one was given.
            Close();
            if (_BIDForm != null)
                _BIDForm.Close();
        }
        #endregion

        #region Form

        private void SetPosition()
        {
            // A saved X of zero counts as no saved geometry, so only the location is set and the
            // designer size stays; a window closed exactly at X 0 is placed at 100,100 next time.
            // Example: after closing at 250,80 with size 700x600, the next opening restores
            // 250,80, 700x600 and the splitter.
            if (locationX != 0)
            {
                Location = new Point(locationX, locationY);
                Size = new Size(formWidth, formHeight);
                catBrowser.setSplitterDistance(splitterDistance);
            }
            else
            {
                Location = new Point(100, 100);
            }
        }

        private void Form2_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs on every close, including through Ok and Cancel. Height and Width are the outer
            // size, which SetPosition applies again through Size.
            locationX = Location.X;
            locationY = Location.Y;
            formHeight = Height;
            formWidth = Width;
            splitterDistance = catBrowser.getSplitterDistance();
        }
        #endregion

        private void cbKeepOldDimensions_CheckedChanged(object sender, EventArgs e)
        {
            // Checked keeps old dimensions: the browser hides the full symbol list and type-name
            // configuration is disabled; unchecked shows all family symbols and enables that
            // button.
            catBrowser.ShowAllFamilySymbols = !((CheckBox)sender).Checked;
            if (((CheckBox)sender).Checked)
            {
                buttonTypeNameConfiguration.Enabled = false;
            }
            else
            {
                buttonTypeNameConfiguration.Enabled = true;
            }
        }

        /// <summary>
        /// Replaces whatever set the caller passed with a new set of fixed built-in category ids
        /// looked up in the document's categories. Because familyHash is ref, the caller's variable
        /// refers to the new set afterwards.
        /// </summary>
        public static void FillCategories(Document oDocument, ref HashSet<ElementId> familyHash)
        {
            Categories categories = oDocument.Settings.Categories;
            Category category = null;
            familyHash = [];
            category = categories[BuiltInCategory.OST_DuctTerminal];
            familyHash.Add(category.Id);
            category = categories[BuiltInCategory.OST_AudioVisualDevices];
            familyHash.Add(category.Id);
            category = categories[BuiltInCategory.OST_CableTrayFitting];
            familyHash.Add(category.Id);
            category = categories[BuiltInCategory.OST_Casework];
            familyHash.Add(category.Id);
            category = categories[BuiltInCategory.OST_Columns];
            familyHash.Add(category.Id);
            category = categories[BuiltInCategory.OST_CommunicationDevices];
            familyHash.Add(category.Id);
            category = categories[BuiltInCategory.OST_ConduitFitting];
            familyHash.Add(category.Id);
            category = categories[BuiltInCategory.OST_DataDevices];
            familyHash.Add(category.Id);
            category = categories[BuiltInCategory.OST_Doors];
            familyHash.Add(category.Id);
            category = categories[BuiltInCategory.OST_DuctAccessory];
            familyHash.Add(category.Id);
            category = categories[BuiltInCategory.OST_DuctFitting];
            familyHash.Add(category.Id);
            category = categories[BuiltInCategory.OST_ElectricalEquipment];
            familyHash.Add(category.Id);
            category = categories[BuiltInCategory.OST_ElectricalFixtures];
            familyHash.Add(category.Id);
            category = categories[BuiltInCategory.OST_Entourage];
            familyHash.Add(category.Id);
            category = categories[BuiltInCategory.OST_FireAlarmDevices];
            familyHash.Add(category.Id);
            category = categories[BuiltInCategory.OST_Furniture];
            familyHash.Add(category.Id);
            category = categories[BuiltInCategory.OST_FurnitureSystems];
            familyHash.Add(category.Id);
            category = categories[BuiltInCategory.OST_GenericModel];
            familyHash.Add(category.Id);
            category = categories[BuiltInCategory.OST_LightingDevices];
            familyHash.Add(category.Id);
            category = categories[BuiltInCategory.OST_LightingFixtures];
            familyHash.Add(category.Id);
            category = categories[BuiltInCategory.OST_Mass];
            familyHash.Add(category.Id);
            category = categories[BuiltInCategory.OST_MechanicalEquipment];
            familyHash.Add(category.Id);
            category = categories[BuiltInCategory.OST_NurseCallDevices];
            familyHash.Add(category.Id);
            category = categories[BuiltInCategory.OST_Parking];
            familyHash.Add(category.Id);
            category = categories[BuiltInCategory.OST_PipeAccessory];
            familyHash.Add(category.Id);
            category = categories[BuiltInCategory.OST_PipeFitting];
            familyHash.Add(category.Id);
            category = categories[BuiltInCategory.OST_Planting];
            familyHash.Add(category.Id);
            category = categories[BuiltInCategory.OST_PlumbingFixtures];
            familyHash.Add(category.Id);
            category = categories[BuiltInCategory.OST_SecurityDevices];
            familyHash.Add(category.Id);
            category = categories[BuiltInCategory.OST_Site];
            familyHash.Add(category.Id);
            category = categories[BuiltInCategory.OST_SpecialityEquipment];
            familyHash.Add(category.Id);
            category = categories[BuiltInCategory.OST_Sprinklers];
            familyHash.Add(category.Id);
            category = categories[BuiltInCategory.OST_StructuralColumns];
            familyHash.Add(category.Id);
            category = categories[BuiltInCategory.OST_StructConnections];
            familyHash.Add(category.Id);
            category = categories[BuiltInCategory.OST_StructuralFoundation];
            familyHash.Add(category.Id);
            category = categories[BuiltInCategory.OST_StructuralFraming];
            familyHash.Add(category.Id);
            category = categories[BuiltInCategory.OST_StructuralStiffener];
            familyHash.Add(category.Id);
            category = categories[BuiltInCategory.OST_TelephoneDevices];
            familyHash.Add(category.Id);
            category = categories[BuiltInCategory.OST_Windows];
            familyHash.Add(category.Id);
        }

        private void buttonEditFamily_Click(object sender, EventArgs e)
        {
            // selectedElementId must resolve to a FamilySymbol, whose family is the one opened for
            // editing.
            Autodesk.Revit.DB.Element elementIdElement = CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, selectedElementId);
            Autodesk.Revit.DB.Family family = ((FamilySymbol)elementIdElement).Family;

            try
            {
                Autodesk.Revit.DB.Document doc = _uiApp.ActiveUIDocument.Document.EditFamily(family);
                // The family is saved under the application data location as its name plus .rfa,
                // then that file is opened as the active document.
                string filename = LanmeNo.Utilities.AppDomainUtils.ApplicationData.GetFileName((family.Name + ".rfa"), true);
                try
                {
                    doc.SaveAs(filename);
                }
                finally
                {
                    // Closed without saving because SaveAs has already written the file; this form
                    // closes before the saved file is opened.
                    doc.Close(false);
                }
                Close();
                _uiApp.OpenAndActivateDocument(filename);
            }
            catch (Exception)
            {
                // Any failure in the sequence is reported with a message chosen from the family's
                // state: not editable is checked first, then in-place, otherwise a general
                // message.
                string caption = Localization.GetString("messageBoxCaptionMessage");
                if (!family.IsEditable)
                {
                    MessageBox.Show(Localization.GetString("messageFamilyIsNotEditable"), caption, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                }
                else if (family.IsInPlace)
                {
                    MessageBox.Show(Localization.GetString("messageFamilyEditIsInPlace"), caption, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                }
                else
                {
                    MessageBox.Show(Localization.GetString("messageCantEditFamily"), caption, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                }
            }
        }

        private static void OpenFamily(Object stateInfo)
        {
            // Starts a process for the path passed in as the state object.
            System.Diagnostics.Process.Start((string)stateInfo);
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            // Same closing behaviour as Ok: this form closes first, then the owner.
            Close();
            if (_BIDForm != null)
                _BIDForm.Close();
        }

        private void CategoryBrowserFormAssembly_Load(object sender, EventArgs e)
        {
            // Applies the saved geometry again on load, after Initialize has already done so.
            SetPosition();
        }

        private void buttonTypeNameConfiguration_Click(object sender, EventArgs e)
        {
            // Accepts either an instance, through its Symbol, or a type as the selection; the
            // button is enabled only while Keep old dimensions is unchecked.
            Autodesk.Revit.DB.Element elem = CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, selectedElementId);
            Autodesk.Revit.DB.FamilySymbol fs = null;
            if (elem is FamilyInstance)
            {
                fs = ((FamilyInstance)elem).Symbol;
            }
            else if (elem is FamilySymbol)
            {
                fs = (FamilySymbol)elem;
            }
            if (fs == null)
            {
                return;
            }

            NamingConfigurationForm ntnfrm = new NamingConfigurationForm();
            string catnamelocalized = "";
            string ntntoform = "";
            string ntn = "";
            // Fills the three strings from the type name; ntntoform seeds the naming dialog.
            CategoryBrowserController.FindUnitNameAddin(fs.Name, ref catnamelocalized, ref ntntoform, ref ntn);
            ntnfrm.Initialize(ntntoform, fs, fs.Category.Id.IntOrLong());
            ntnfrm.ShowDialog();

            // Written after the modal dialog closes, however it closed. _cbc is set only by the
            // controller overload of Initialize, so the form must have been set up through that
            // overload.
            _cbc.ntn = ntnfrm.ntnReturn;
        }
    }
}
