/*
 * Drives a type browser dialog: a category tree and list control (catBrowser) and a search control
 * (familySearchControl) both look at one working document held in _document, and the form wires
 * their callbacks back to itself. One of the Initialize overloads must run before the form is
 * shown; each one positions the window, stores the UI application, turns its input ids into family
 * ids for the search control and usually calls catBrowser.Init. When the document combo box
 * exists, it lists every open document keyed by title plus hash code, and picking another entry
 * swaps _document and rebuilds both controls. The selection handlers keep either selectedElementId
 * or selectedElementIds and enable the buttons. OK, Load Type and drag-drop then copy the chosen
 * family from _document into the active document through an EditFamily session and LoadFamily,
 * before placing the type or returning its id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Ac.Mui;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementExtentions.FamilyLoaderOptions;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.MepUtils;
using LanmeNo.ProgressBar;
using LanmeNo.Revit.Extentions.Common.Controls;
using LanmeNo.Revit.Extentions.Properties;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using Document = Autodesk.Revit.DB.Document;
using Val = LanmeNo.Revit.Extentions.Properties.Resources;
using LanmeNo.ElementUtils.Extensions;
using WindowsForms = System.Windows.Forms;
using FamilyLoaderOptions = LanmeNo.ElementExtentions.FamilyLoaderOptions;

using MAppDomain = LanmeNo.Utilities.AppDomainUtils.ConfigAppDomain;
using Autodesk.Revit.UI.Selection;

namespace LanmeNo.Revit.Extentions.Forms.Moddles.UniversalBrowser2
{
    public partial class MUniversalTypeBrowserForm :
        WindowsForms.Form
        , IF1Help
    {
        /// <summary>
        /// Invoked last in okButton_Click, after this form and any parent form have been closed and
        /// after a type from another document has been copied in, with the possibly remapped
        /// SelectedElementId; its bool result is not read.
        /// </summary>
        public Func<ElementId, bool> OK_CALLBACK;

        #region Constructor

        /// <summary>
        /// Localization and search setup are skipped in design mode so the designer never runs
        /// runtime helpers; F1 requests are routed to OpenHelp.
        /// </summary>
        public MUniversalTypeBrowserForm()
        {
            InitializeComponent();
            if (!this.DesignMode)
            {
                Localization.SetControlsText(this);
                InitializeSearchComponent();
                this.HelpRequested += new WindowsForms.HelpEventHandler(OpenHelp);
            }
        }
        #endregion

        /// <summary>
        /// Called from the constructor; every search result comes back through
        /// FoundFamiliesCallBack, which pushes the found family ids into catBrowser.
        /// </summary>
        public void InitializeSearchComponent()
        {
            familySearchControl.InitializeDefaultSearchCondition();
            familySearchControl.InitializeDefaultSearchTypes();
            familySearchControl.SetSearchCallback(new FoundFamilies(FoundFamiliesCallBack));
        }

        public void SetFormCaption(string caption)
        {
            Text = caption;
        }

        #region Public methods
        #region Initialization
        /// <summary>
        /// Category-based entry point: familyHash holds category ids here, so the search control
        /// gets them converted to family ids by FormatFamilyHashFromCategoryHash, while
        /// catBrowser.Init receives the raw category set.
        /// </summary>
        public void Initialize(
            UIApplication uiApp
            , HashSet<ElementId> familyHash)
        {
            // Restores size and position saved by the last closed instance, or applies the
            // defaults.
            this.SetPosition();

            _uiApp = uiApp;
            _document = _uiApp.ActiveUIDocument.Document;
            _document.GetHashCode();
            // The combo box is created only by ReplaceKeepOdlDimensionsWithDocumentCombobox, so
            // that call has to come before Initialize for the document list to be filled.
            if (comboBoxDocuments != null)
            {

                // Rebuilds the table, so calling Initialize again starts the list from scratch.
                InitializeDTApplicationDocumentsTable();

                // Active document
                var lRow = DTApplicationDocuments.NewRow();
                // The active document is added first so it sits at index 0, which SelectedIndex =
                // 0 below relies on.
                lRow[MCategoryBrowserConstants.ColumnName_Title] = _document.Title;
                lRow[MCategoryBrowserConstants.ColumnName_HashCode] = _document.GetHashCode();
                DTApplicationDocuments.Rows.Add(lRow);

                // Rows are keyed by title and hash code together; CheckIfDataTableContainsEntry
                // skips the active document that is already listed, so each open document appears
                // once. A failure while enumerating keeps the rows added up to that point.
                try
                {
                    foreach (Document document in _uiApp.Application.Documents)
                    {
                        if (document != null && !this.CheckIfDataTableContainsEntry(document.Title, document.GetHashCode()))
                        {
                            var lRowII = DTApplicationDocuments.NewRow();
                            lRowII[MCategoryBrowserConstants.ColumnName_Title] = document.Title;
                            lRowII[MCategoryBrowserConstants.ColumnName_HashCode] = document.GetHashCode();

                            DTApplicationDocuments.Rows.Add(lRowII);
                        }
                    }
                }
                catch
                {

                }

                // Binding the DefaultView makes every combo item a DataRowView, which
                // comboBoxDocuments_SelectedIndexChanged reads back by column name.
                comboBoxDocuments.DataSource = DTApplicationDocuments.DefaultView;
                comboBoxDocuments.DisplayMember = MCategoryBrowserConstants.ColumnName_Title;
                comboBoxDocuments.ValueMember = MCategoryBrowserConstants.ColumnName_HashCode;
                comboBoxDocuments.SelectedIndex = 0;

                // With only the active document listed there is nothing to switch to, so the box
                // is disabled.
                if (comboBoxDocuments.Items.Count == 1)
                {
                    this.comboBoxDocuments.Enabled = false;
                }
                else
                {
                    this.comboBoxDocuments.Enabled = true;
                }

                // The handler is attached only after SelectedIndex is set, so the initial
                // selection does not trigger a document reload.
                comboBoxDocuments.SelectedIndexChanged += new EventHandler(comboBoxDocuments_SelectedIndexChanged);
            }

            familySearchControl.SetuiApp(uiApp);
            familySearchControl.SetDocument(_document);
            var newFamilyIdHash = FormatFamilyHashFromCategoryHash(familyHash);
            familySearchControl.SetFamilyIdHash(newFamilyIdHash);
            // catBrowser receives the category ids unchanged.
            catBrowser.Init(uiApp, familyHash);
            catBrowser.treeAfterSelectCallBack(TreeAfterSelectEventHandler);
            catBrowser.selectedItemChangedCallBack(this.ItemSelectedEventHandler);
            // Runs an initial empty search so the browser starts populated through
            // FoundFamiliesCallBack.
            DeserializeAndSetSearchRequest();
        }

        /// <summary>
        /// Two columns, title as string and hash code as int; the int column type matters because
        /// the combo handler and the lookup helpers unbox the cell with an (int) cast.
        /// </summary>
        private void InitializeDTApplicationDocumentsTable()
        {
            DTApplicationDocuments = new System.Data.DataTable();
            DTApplicationDocuments.Columns.Add(MCategoryBrowserConstants.ColumnName_Title, typeof(string));
            DTApplicationDocuments.Columns.Add(MCategoryBrowserConstants.ColumnName_HashCode, typeof(int));
        }

        /// <summary>
        /// Called after _document has been switched. Here familyHash holds family type ids, not
        /// category ids, so FormatFamilyHashFromFamilySymbolHash resolves each one against the new
        /// _document to get family ids for the search control. The grouping delegates already
        /// stored on catBrowser are passed back in, so custom grouping survives the switch.
        /// </summary>
        public void RefreshBrowserWithNewDocument(HashSet<ElementId> familyHash)
        {
            // Clears the listed items first so types from the previous document are not shown
            // while the browser reloads.
            this.catBrowser.ListViewImages.Items.Clear();
            familySearchControl.SetFamilyIdHash(this.FormatFamilyHashFromFamilySymbolHash(this._document, familyHash));
            familySearchControl.SetDocument(_document);
            catBrowser.Init(this._uiApp, familyHash, true, catBrowser._getCustomGroupingFieldFromTypeName, this._document, catBrowser._getCustomGroupingField2FromTypeName);

            DeserializeAndSetSearchRequest();
        }
        #endregion

        /// <summary>
        /// Receives search results from familySearchControl. A non-empty result replaces
        /// catBrowser's filter and the request is saved as XML in the application data folder; a
        /// null or empty result leaves the current filter in place and only shows a message when
        /// showMessage is true. Every exception, including one from serialization, is swallowed.
        /// </summary>
        public void FoundFamiliesCallBack(HashSet<ElementId> filteredFamilies, MSearchRequestManager searchRequest, bool showMessage)
        {
            try
            {
                if (filteredFamilies != null && filteredFamilies.Count > 0)
                {
                    catBrowser.SetFilteredFamilies(filteredFamilies);
                    // Saving only on a non-empty result means the stored request is always one
                    // that found something.
                    AppDomainUtils.ApplicationData.SerializeXml(searchRequest, XMLFamilySearchContolFileName.XmlFileName);
                }
                else if (showMessage)
                {
                    MessageBoxUtilities.ShowMessage("messageSearchYieldedNoResults", WindowsForms.MessageBoxIcon.Information);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds a fresh request each time: condition "contains", empty text, search by family
        /// name, with messages off so an empty document does not raise a notice while the form is
        /// being set up.
        /// </summary>
        private void DeserializeAndSetSearchRequest()
        {
            MSearchRequestManager searchRequest = new MSearchRequestManager();
            searchRequest.SearchCondition = Localization.GetString("comboBoxItemSearchContains");
            searchRequest.SearchText = "";
            searchRequest.SearchType = Localization.GetString("comboBoxItemSearchControlSearchFamilyName");
            familySearchControl.SearchBySearchRequest(searchRequest, false);
        }

        /// <summary>
        /// Maps category ids to the ids of families that have at least one type in that category in
        /// _document; the HashSet keeps each family once however many types it has. Example: a
        /// category holding types A1 and A2 of family A and B1 of family B yields {A, B}. Element
        /// types that are not FamilySymbol are skipped.
        /// </summary>
        private HashSet<ElementId> FormatFamilyHashFromCategoryHash(HashSet<ElementId> familyHash)
        {
            HashSet<ElementId> retVal = new HashSet<ElementId>();
            foreach (var catId in familyHash)
            {
                // WhereElementIsElementType restricts the collector to types, so placed instances
                // are not visited.
                var symbols = new FilteredElementCollector(_document).OfCategoryId(catId).WhereElementIsElementType().ToElements();
                foreach (var el in symbols)
                    if (el is FamilySymbol)
                    {
                        FamilySymbol fs = (FamilySymbol)el;
                        retVal.Add(fs.Family.Id);
                    }
            }
            return retVal;
        }

        /// <summary>
        /// Same mapping for type ids: each id is looked up in doc and, if it is a FamilySymbol,
        /// replaced by its family's id. Ids that resolve to nothing or to another kind of element
        /// are dropped, and two types of one family collapse to one entry.
        /// </summary>
        private HashSet<ElementId> FormatFamilyHashFromFamilySymbolHash(Document doc, HashSet<ElementId> familyHash)
        {
            HashSet<ElementId> retVal = new HashSet<ElementId>();
            foreach (var fsId in familyHash)
            {
                Element el = CollectorUtils.GetElement(doc, fsId);

                if (el is FamilySymbol)
                {
                    FamilySymbol fs = (FamilySymbol)el;
                    retVal.Add(fs.Family.Id);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Single-category variant that sets up only the search side and the list selection
        /// callback; it leaves catBrowser's contents to whatever initialized it.
        /// </summary>
        public void Initialize(
            UIApplication uiApp
            , ElementId categoryId
            , List<int> selectedElementsIds, WindowsForms.Form parentForm, bool onlySkyligths)
        {
            this.SetPosition();

            _uiApp = uiApp;
            _document = _uiApp.ActiveUIDocument.Document;
            familySearchControl.SetuiApp(uiApp);
            HashSet<ElementId> categoryHash = new HashSet<ElementId>();
            categoryHash.Add(categoryId);
            HashSet<ElementId> familyIdHash = FormatFamilyHashFromCategoryHash(categoryHash);
            familySearchControl.SetFamilyIdHash(familyIdHash);

            _selectedElementsIds = selectedElementsIds;
            // Whatever form is stored here is closed together with this one by okButton_Click and
            // buttonClose_Click.
            _BIDForm = parentForm;

            catBrowser.selectedItemChangedCallBack(this.ItemSelectedEventHandler);
            DeserializeAndSetSearchRequest();
        }

        /// <summary>
        /// Variant driven by a CategoryBrowserController: catBrowser is initialized for one
        /// category with no preselected elements, and list selection changes are reported to this
        /// form and to cbc. The controller is also where buttonTypeNameConfiguration_Click stores
        /// its naming result.
        /// </summary>
        public void Initialize(UIApplication uiApp
        , ElementId categoryId
        , List<int> selectedElementsIds, WindowsForms.Form parentForm, CategoryBrowserController cbc)
        {
            this.SetPosition();

            _uiApp = uiApp;
            _document = _uiApp.ActiveUIDocument.Document;
            familySearchControl.SetuiApp(uiApp);
            HashSet<ElementId> categoryHash = new HashSet<ElementId>();
            categoryHash.Add(categoryId);
            HashSet<ElementId> familyIdHash = FormatFamilyHashFromCategoryHash(categoryHash);
            familySearchControl.SetFamilyIdHash(familyIdHash);

            _selectedElementsIds = selectedElementsIds;
            _BIDForm = parentForm;

            catBrowser.Init(uiApp, categoryId, null);
            catBrowser.selectedItemChangedCallBack(this.ItemSelectedEventHandler);
            catBrowser.treeAfterSelectCallBack(this.TreeAfterSelectEventHandler);
            // Registered after this form's own handler, so cbc reacts to the same list selection
            // events.
            catBrowser.selectedItemChangedCallBack(cbc.itemSelected);
            this._cbc = cbc;
            DeserializeAndSetSearchRequest();
        }

        public void SetTreeAfterSelectCallback(EventHandler callback)
        {
            catBrowser.treeAfterSelectCallBack(callback);
        }

        /// <summary>
        /// Type-change variant. When the caller passes no initial elements, the family instances
        /// currently selected in the active document are used instead, so catBrowser can start from
        /// the types the user has already picked; selected elements of other kinds are ignored. A
        /// failure while reading the selection is swallowed and catBrowser then starts without
        /// initial elements.
        /// </summary>
        public void InitializeForTypeChange(
            UIApplication uiApp
            , ElementId categoryId
            , List<Element> initialElements = null)
        {
            this.SetPosition();

            _uiApp = uiApp;
            _document = _uiApp.ActiveUIDocument.Document;
            try
            {
                var selectionElements = SelectionUtils.GetSelectionElements(uiApp.ActiveUIDocument);

                if (initialElements == null && uiApp != null && uiApp?.ActiveUIDocument != null && CollectionUtils.IsNullOrEmptyIList(selectionElements) == false)
                {
                    initialElements = new List<Element>();
                    foreach (var it in selectionElements)
                    {
                        if (it != null && it is FamilyInstance)
                            initialElements.Add(it);
                    }
                }
            }
            catch { }


            familySearchControl.SetuiApp(uiApp);
            HashSet<ElementId> categoryHash = new HashSet<ElementId>();
            categoryHash.Add(categoryId);
            HashSet<ElementId> familyIdHash = FormatFamilyHashFromCategoryHash(categoryHash);
            familySearchControl.SetFamilyIdHash(familyIdHash);

            // Set before Init so the setting is in force when Init builds the list.
            catBrowser.changeTypeImagesWithAssemblies(false);
            catBrowser.Init(uiApp, categoryId, initialElements);
            catBrowser.selectedItemChangedCallBack(this.ItemSelectedEventHandler);
            catBrowser.treeAfterSelectCallBack(this.TreeAfterSelectEventHandler);
        }

        /// <summary>
        /// Variant for an explicit set of family type ids, with optional delegates that derive
        /// grouping fields from type names. It repeats the document combo box setup of the category
        /// Initialize but converts familiesIds with FormatFamilyHashFromFamilySymbolHash, because
        /// they are type ids rather than category ids.
        /// </summary>
        public void InitializeForSpecifiedFamilies(UIApplication uiApp, HashSet<ElementId> familiesIds,
            Func<string, string> getCustomGroupingFieldFromTypeName,
            List<Element> initialElements = null, System.Func<FamilySymbol, string> getCustomGroupingField2FromTypeName = null)
        {
            this.SetPosition();
            _uiApp = uiApp;
            _document = uiApp.ActiveUIDocument.Document;

            _uiApp = uiApp;
            _document = _uiApp.ActiveUIDocument.Document;
            _document.GetHashCode();
            if (comboBoxDocuments != null)
            {

                InitializeDTApplicationDocumentsTable();

                // Active document
                var lRow = DTApplicationDocuments.NewRow();
                lRow[MCategoryBrowserConstants.ColumnName_Title] = _document.Title;
                lRow[MCategoryBrowserConstants.ColumnName_HashCode] = _document.GetHashCode();
                DTApplicationDocuments.Rows.Add(lRow);

                try
                {
                    foreach (Document document in _uiApp.Application.Documents)
                    {
                        if (document != null && !this.CheckIfDataTableContainsEntry(document.Title, document.GetHashCode()))
                        {
                            var lRowII = DTApplicationDocuments.NewRow();
                            lRowII[MCategoryBrowserConstants.ColumnName_Title] = document.Title;
                            lRowII[MCategoryBrowserConstants.ColumnName_HashCode] = document.GetHashCode();

                            DTApplicationDocuments.Rows.Add(lRowII);
                        }
                    }
                }
                catch
                {

                }

                comboBoxDocuments.DataSource = DTApplicationDocuments.DefaultView;
                comboBoxDocuments.DisplayMember = MCategoryBrowserConstants.ColumnName_Title;
                comboBoxDocuments.ValueMember = MCategoryBrowserConstants.ColumnName_HashCode;
                comboBoxDocuments.SelectedIndex = 0;

                if (comboBoxDocuments.Items.Count == 1)
                {
                    this.comboBoxDocuments.Enabled = false;
                }
                else
                {
                    this.comboBoxDocuments.Enabled = true;
                }

                comboBoxDocuments.SelectedIndexChanged += new EventHandler(comboBoxDocuments_SelectedIndexChanged);
            }

            familySearchControl.SetuiApp(uiApp);
            familySearchControl.SetDocument(_document);
            familySearchControl.SetFamilyIdHash(FormatFamilyHashFromFamilySymbolHash(this._document, familiesIds));

            catBrowser.changeTypeImagesWithAssemblies(false);
            // The delegates given here are what RefreshBrowserWithNewDocument later reads back
            // from catBrowser when the document changes.
            catBrowser.Init(uiApp, familiesIds, true, getCustomGroupingFieldFromTypeName, null, getCustomGroupingField2FromTypeName);
            catBrowser.selectedItemChangedCallBack(this.ItemSelectedEventHandler);
            catBrowser.treeAfterSelectCallBack(this.TreeAfterSelectEventHandler);
            DeserializeAndSetSearchRequest();
        }
        #endregion

        #region UI properties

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

        /// <summary>
        /// Puts a document drop-down into cell (0,0) of the main layout in place of the
        /// keep-dimensions check box. The check box is only taken out of the layout, so its Checked
        /// state still gates buttonTypeNameConfiguration in the selection handler. The 6-pixel left
        /// margin matches the one the check box had.
        /// </summary>
        public void ReplaceKeepOdlDimensionsWithDocumentCombobox()
        {
            try
            {
                tableLayoutPanelMain.Controls.Remove(checkBoxKeepOldDimensions);
                comboBoxDocuments = new System.Windows.Forms.ComboBox();
                this.comboBoxDocuments.Name = "comboBoxDocuments";
                tableLayoutPanelMain.Controls.Add(this.comboBoxDocuments, 0, 0);
                comboBoxDocuments.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
                comboBoxDocuments.FormattingEnabled = true;
                comboBoxDocuments.IntegralHeight = false;
                comboBoxDocuments.Location = new System.Drawing.Point(0, 0);
                comboBoxDocuments.Size = new System.Drawing.Size(210, 21);
                comboBoxDocuments.Margin = new System.Windows.Forms.Padding(6, 3, 3, 3);
            }
            catch
            { }
        }

        /// <summary>
        /// Switches the working document to the one picked in the combo box. Title and hash code
        /// are read from the selected DataRowView; the open document matching both becomes
        /// _document, its eligible categories are gathered with CategoryBrowserForm.FillCategories,
        /// the ids are filtered by family hosting behaviour and the browser is rebuilt. When no
        /// title can be read, the active document is used instead.
        /// </summary>
        private void comboBoxDocuments_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboBoxDocuments != null && comboBoxDocuments.Items.Count > 0 && _uiApp != null)
            {
                try
                {
                    object selectedItem = this.comboBoxDocuments.SelectedItem;
                    string iTitle = string.Empty;
                    // Stays 0 only when no row could be read, and in that case the title is empty,
                    // so the match loop is not run.
                    int iHashcode = 0;
                    if (selectedItem != null)
                    {
                        DataRowView dataRowView = selectedItem as DataRowView;

                        if (dataRowView != null)
                        {
                            iTitle = (string)dataRowView[MCategoryBrowserConstants.ColumnName_Title];
                            iHashcode = (int)dataRowView[MCategoryBrowserConstants.ColumnName_HashCode];
                        }
                    }


                    if (!string.IsNullOrEmpty(iTitle))
                    {
                        foreach (Document document in _uiApp.Application.Documents)
                        {
                            // Both values must match, so two open documents with the same title
                            // are told apart by hash code.
                            if (document.GetHashCode() == iHashcode && document.Title.Equals(iTitle))
                            {
                                _document = document;
                                familySearchControl.SetDocument(_document);

                                List<Int32> selectedElementsIds = new List<Int32>();
                                HashSet<ElementId> familyIdHash = new HashSet<ElementId>();
                                HashSet<BuiltInCategory> predefinedCategories = new HashSet<BuiltInCategory> { (BuiltInCategory)(-2009600) };


                                CategoryBrowserForm.FillCategories(_document,
                                    ref familyIdHash,
                                    predefinedCategories,
                                    selectedElementsIds);

                                // The hosting-behaviour list and the document are handed to
                                // ElementFilterUtils before the ids reach
                                // RefreshBrowserWithNewDocument.
                                var newFamilyIdHash = ElementFilterUtils.FilterOutByFamilyHostingBehaviour(familyIdHash, _document, new List<FamilyHostingBehavior>()
                                {
                                   FamilyHostingBehavior.Wall,
                                   FamilyHostingBehavior.Face,
                                   FamilyHostingBehavior.None,
                                   FamilyHostingBehavior.Roof,
                                   FamilyHostingBehavior.Ceiling
                                });
                                this.RefreshBrowserWithNewDocument(newFamilyIdHash);

                                // Stops at the first matching document.
                                break;
                            }
                        }
                    }
                    else
                    {
                        // Fallback for a selection without a readable title: the browser is
                        // rebuilt for the active document.
                        if (_uiApp != null && _uiApp.ActiveUIDocument != null && _uiApp.ActiveUIDocument.Document != null)
                        {
                            _document = _uiApp.ActiveUIDocument.Document;
                            familySearchControl.SetDocument(_document);

                            List<Int32> selectedElementsIds = new List<Int32>();
                            HashSet<ElementId> familyIdHash = new HashSet<ElementId>();
                            HashSet<BuiltInCategory> predefinedCategories = new HashSet<BuiltInCategory> { (BuiltInCategory)(-2009600) };


                            CategoryBrowserForm.FillCategories(_document,
                                ref familyIdHash,
                                predefinedCategories,
                                selectedElementsIds);

                            var newFamilyIdHash = ElementFilterUtils.FilterOutByFamilyHostingBehaviour(familyIdHash, _document, new List<FamilyHostingBehavior>()
                                {
                                   FamilyHostingBehavior.Wall,
                                   FamilyHostingBehavior.Face,
                                   FamilyHostingBehavior.None,
                                   FamilyHostingBehavior.Roof,
                                   FamilyHostingBehavior.Ceiling
                                });
                            this.RefreshBrowserWithNewDocument(newFamilyIdHash);
                        }
                    }
                }
                catch
                {
                    // Any failure while switching closes the dialog instead of leaving it on a
                    // partly rebuilt document.
                    this.Close();
                }
            }
        }
        public void SetBIDForm(WindowsForms.Form bid)
        {
            this._BIDForm = bid;
        }

        /// <summary>
        /// Showing the button also disables it; the selection handlers enable it once a type is
        /// selected.
        /// </summary>
        public void buttonEditFamilySetVisible(bool visible)
        {
            buttonEditFamily.Visible = visible;
            buttonEditFamily.Enabled = false;
        }

        /// <summary>
        /// Adds the handler next to buttonEditFamily_Click, which InitializeComponent attached
        /// first, so both run in that order.
        /// </summary>
        public void buttonEditFamilyCallBack(EventHandler handler)
        {
            buttonEditFamily.Click += handler;
        }

        public void ExcludeCategoryFamilyHavingBuiltinParameter(ElementId catId, BuiltInParameter parameter, StorageType st, object parameterValue)
        {
            catBrowser.ExcludeCategoryFamilyHavingBuiltinParameter(catId, parameter, st, parameterValue);
        }

        public void IncludeOnlyCategoryFamilyHavingBuiltinParameter(ElementId catId, BuiltInParameter parameter, StorageType st, object parameterValue)
        {
            catBrowser.IncludeOnlyCategoryFamilyHavingBuiltinParameter(catId, parameter, st, parameterValue);
        }
        /// <summary>
        /// Handlers added here run after okButton_Click, which InitializeComponent attached first;
        /// they also run when okButton_Click returns early because no single type is selected.
        /// </summary>
        public void buttonOkCallBack(EventHandler handler)
        {
            buttonOK.Click += handler;
        }

        /// <summary>
        /// Runs after cbKeepOldDimensions_CheckedChanged, which was attached in
        /// InitializeComponent.
        /// </summary>
        public void cbKeepOldDimensionsCallBack(EventHandler handler)
        {
            checkBoxKeepOldDimensions.CheckedChanged += handler;
        }
        #endregion

        #region Tree and Search Event handlers


        /// <summary>
        /// Rebuilds the selection state from the list view on every change: both fields are cleared
        /// first, then one selected item sets selectedElementId and several fill
        /// selectedElementIds, so at most one of them is non-null. Load Type is enabled only when
        /// something is selected and the browsed document is not the active one, compared by title.
        /// </summary>
        private void ItemSelectedEventHandler(object sender, EventArgs e)
        {
            System.Windows.Forms.ListView lv = (System.Windows.Forms.ListView)sender;

            selectedElementId = null;
            selectedElementIds = null;

            if (lv.SelectedItems.Count > 0
                && !this._document.Title.Equals(this._uiApp.ActiveUIDocument.Document.Title))
            {
                this.buttonLoadType.Enabled = true;
            }
            else
            {
                this.buttonLoadType.Enabled = false;
            }


            // With exactly one item, Type Name Configuration also depends on the keep-dimensions
            // check box.
            if (lv.SelectedItems.Count == 1)
            {
                selectedElementId = (ElementId)lv.SelectedItems[0].Tag;
                this.buttonOK.Enabled = true;
                buttonEditFamily.Enabled = true;

                if (checkBoxKeepOldDimensions.Checked)
                {
                    buttonTypeNameConfiguration.Enabled = true;
                }
                else
                {
                    buttonTypeNameConfiguration.Enabled = false;
                }
            }
            else if (lv.SelectedItems.Count > 1)
            {
                this.buttonOK.Enabled = true;
                this.buttonEditFamily.Enabled = true;
                // Each item's Tag is expected to be an ElementId; a Tag of another type throws on
                // the cast and is skipped, so the list can hold fewer ids than there are selected
                // items.
                selectedElementIds = new List<ElementId>();
                foreach (WindowsForms.ListViewItem li in lv.SelectedItems)
                {
                    try
                    {
                        selectedElementIds.Add((ElementId)li.Tag);
                    }
                    catch
                    {
                    }
                }

            }
            else
            {
                this.buttonOK.Enabled = false;
                buttonEditFamily.Enabled = false;
            }
        }

        /// <summary>
        /// Tree selections only ever set a single type: when the node's TreeNodeTagInfo carries a
        /// TypeId that resolves to a FamilySymbol in _document, it becomes selectedElementId and OK
        /// and Edit Family are enabled. Nodes without such a type leave the previous selection and
        /// button states as they were, and cast failures are swallowed.
        /// </summary>
        private void TreeAfterSelectEventHandler(object sender, EventArgs e)
        {
            if (!this._document.Title.Equals(this._uiApp.ActiveUIDocument.Document.Title))
            {
                this.buttonLoadType.Enabled = true;
            }
            else
            {
                this.buttonLoadType.Enabled = false;
            }
            try
            {
                TreeNodeTagInfo t = (TreeNodeTagInfo)(((WindowsForms.TreeView)sender).SelectedNode.Tag);
                ElementId typeId = t.TypeId;
                if (typeId != null && CollectorUtils.GetElement(_document, typeId) is FamilySymbol)
                {
                    this.selectedElementId = typeId;
                    buttonEditFamily.Enabled = true;
                    if (!this._document.Title.Equals(this._uiApp.ActiveUIDocument.Document.Title))
                    {
                        this.buttonLoadType.Enabled = true;
                    }
                    this.buttonOK.Enabled = true;
                }
            }
            catch { }
        }

        #endregion

        #region Event handlers


        /// <summary>
        /// When oneSelected is set, OK requires a single selected type and keeps the dialog open
        /// otherwise. The form and its parent are closed first, then a type from another document
        /// is copied into the active document and selectedElementId is moved to the copy, and only
        /// then does OK_CALLBACK receive SelectedElementId.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            if (oneSelected && SelectedElementId == null)
            {
                MessageBoxUtilities.ShowMessage("messageSelectOneElement", WindowsForms.MessageBoxIcon.Information);
                return;
            }

            this.DialogResult = WindowsForms.DialogResult.OK;
            this.Close();

            if (this._BIDForm != null)
                this._BIDForm.Close();

            // Must run before OK_CALLBACK so the callback gets an id that exists in the active
            // document whenever the copy succeeds.
            this.AutomaticallyLoadAnfFixSelectedId();

            if (OK_CALLBACK != null)
                OK_CALLBACK(this.SelectedElementId);
        }

        /// <summary>
        /// Restores the window from the static fields written by Form2_FormClosing, so each new
        /// instance in the session reopens where the last one closed. locationX == 0 is taken as
        /// nothing saved yet, which includes a window closed exactly at x = 0, and then the
        /// defaults 100,100, 1000 x 670 and a 330-pixel splitter are used.
        /// </summary>
        private void SetPosition()
        {
            if (locationX != 0)
            {
                this.Location = new System.Drawing.Point(locationX, locationY);
                this.Size = new System.Drawing.Size(formWidth, formHeight);

                this.catBrowser.setSplitterDistance(splitterDistance);
            }
            else
            {
                this.Location = new System.Drawing.Point(100, 100);
                this.catBrowser.setSplitterDistance(330);
                this.Size = new System.Drawing.Size(1000, 670);
            }
        }

        /// <summary>
        /// Saves geometry into static fields on every close, including Cancel and closes from the
        /// document handlers.
        /// </summary>
        private void Form2_FormClosing(object sender, WindowsForms.FormClosingEventArgs e)
        {
            locationX = this.Location.X;
            locationY = this.Location.Y;
            formHeight = this.Height;
            formWidth = this.Width;
            splitterDistance = catBrowser.getSplitterDistance();
        }

        /// <summary>
        /// Type Name Configuration needs the box checked and a selected type; unchecking always
        /// disables it.
        /// </summary>
        private void cbKeepOldDimensions_CheckedChanged(object sender, EventArgs e)
        {
            if (((WindowsForms.CheckBox)sender).Checked)
            {
                if (this.selectedElementId != null)
                {
                    buttonTypeNameConfiguration.Enabled = true;
                }
            }
            else
            {
                buttonTypeNameConfiguration.Enabled = false;
            }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Builds the set of category ids offered for the type libraries of oDocument from a fixed
        /// list of model categories, skipping those the document lacks, sorted by name.
        /// excludeCategories removes ids by their integer value. With null or empty
        /// predefinedCategories the whole set is returned; otherwise only the predefined categories
        /// that are eligible are kept, with a fallback to the whole set. The ref argument is always
        /// replaced, never added to.
        /// </summary>
        public static void FillCategories(Document oDocument, ref HashSet<ElementId> familyHash,
            HashSet<BuiltInCategory> predefinedCategories = null,
            List<Int32> excludeCategories = null)
        {
            Categories cats = oDocument.Settings.Categories;
            Category tmpCat = null;
            // Reset so the result never carries ids from the set the caller passed in.
            familyHash = new HashSet<ElementId>();
            var cateogiresToFillTheTypeLibraries = new List<Category>();

            tmpCat = cats[BuiltInCategory.OST_DuctTerminal];
            if (tmpCat != null)
                cateogiresToFillTheTypeLibraries.Add(tmpCat);

            // Looked up by raw numeric value rather than by enum name; as with the others, a null
            // result leaves it out.
            tmpCat = cats[(BuiltInCategory)(-2005301)];
            if (tmpCat != null)
                cateogiresToFillTheTypeLibraries.Add(tmpCat);

            tmpCat = cats[BuiltInCategory.OST_CableTrayFitting];
            if (tmpCat != null)
                cateogiresToFillTheTypeLibraries.Add(tmpCat);

            tmpCat = cats[BuiltInCategory.OST_Casework];
            if (tmpCat != null)
                cateogiresToFillTheTypeLibraries.Add(tmpCat);

            tmpCat = cats[BuiltInCategory.OST_Columns];
            if (tmpCat != null)
                cateogiresToFillTheTypeLibraries.Add(tmpCat);

            tmpCat = cats[BuiltInCategory.OST_CommunicationDevices];
            if (tmpCat != null)
                cateogiresToFillTheTypeLibraries.Add(tmpCat);

            tmpCat = cats[BuiltInCategory.OST_ConduitFitting];
            if (tmpCat != null)
                cateogiresToFillTheTypeLibraries.Add(tmpCat);

            tmpCat = cats[BuiltInCategory.OST_DataDevices];
            if (tmpCat != null)
                cateogiresToFillTheTypeLibraries.Add(tmpCat);

            tmpCat = cats[BuiltInCategory.OST_Doors];
            if (tmpCat != null)
                cateogiresToFillTheTypeLibraries.Add(tmpCat);

            tmpCat = cats[BuiltInCategory.OST_DuctAccessory];
            cateogiresToFillTheTypeLibraries.Add(tmpCat);

            tmpCat = cats[BuiltInCategory.OST_DuctFitting];
            if (tmpCat != null)
                cateogiresToFillTheTypeLibraries.Add(tmpCat);

            tmpCat = cats[BuiltInCategory.OST_ElectricalEquipment];
            if (tmpCat != null)
                cateogiresToFillTheTypeLibraries.Add(tmpCat);

            tmpCat = cats[BuiltInCategory.OST_ElectricalFixtures];
            if (tmpCat != null)
                cateogiresToFillTheTypeLibraries.Add(tmpCat);

            tmpCat = cats[BuiltInCategory.OST_Entourage];
            if (tmpCat != null)
                cateogiresToFillTheTypeLibraries.Add(tmpCat);

            tmpCat = cats[BuiltInCategory.OST_FireAlarmDevices];
            if (tmpCat != null)
                cateogiresToFillTheTypeLibraries.Add(tmpCat);

            tmpCat = cats[BuiltInCategory.OST_Furniture];
            if (tmpCat != null)
                cateogiresToFillTheTypeLibraries.Add(tmpCat);

            tmpCat = cats[BuiltInCategory.OST_FurnitureSystems];
            if (tmpCat != null)
                cateogiresToFillTheTypeLibraries.Add(tmpCat);

            tmpCat = cats[BuiltInCategory.OST_GenericModel];
            if (tmpCat != null)
                cateogiresToFillTheTypeLibraries.Add(tmpCat);

            tmpCat = cats[BuiltInCategory.OST_LightingDevices];
            if (tmpCat != null)
                cateogiresToFillTheTypeLibraries.Add(tmpCat);

            tmpCat = cats[BuiltInCategory.OST_LightingFixtures];
            if (tmpCat != null)
                cateogiresToFillTheTypeLibraries.Add(tmpCat);

            tmpCat = cats[BuiltInCategory.OST_Mass];
            if (tmpCat != null)
                cateogiresToFillTheTypeLibraries.Add(tmpCat);

            tmpCat = cats[BuiltInCategory.OST_MechanicalEquipment];
            if (tmpCat != null)
                cateogiresToFillTheTypeLibraries.Add(tmpCat);

            tmpCat = cats[BuiltInCategory.OST_NurseCallDevices];
            if (tmpCat != null)
                cateogiresToFillTheTypeLibraries.Add(tmpCat);

            tmpCat = cats[BuiltInCategory.OST_Parking];
            if (tmpCat != null)
                cateogiresToFillTheTypeLibraries.Add(tmpCat);

            tmpCat = cats[BuiltInCategory.OST_PipeAccessory];
            if (tmpCat != null)
                cateogiresToFillTheTypeLibraries.Add(tmpCat);

            tmpCat = cats[BuiltInCategory.OST_PipeFitting];
            if (tmpCat != null)
                cateogiresToFillTheTypeLibraries.Add(tmpCat);

            tmpCat = cats[BuiltInCategory.OST_Planting];
            if (tmpCat != null)
                cateogiresToFillTheTypeLibraries.Add(tmpCat);

            tmpCat = cats[BuiltInCategory.OST_PlumbingFixtures];
            if (tmpCat != null)
                cateogiresToFillTheTypeLibraries.Add(tmpCat);

            tmpCat = cats[BuiltInCategory.OST_SecurityDevices];
            if (tmpCat != null)
                cateogiresToFillTheTypeLibraries.Add(tmpCat);

            tmpCat = cats[BuiltInCategory.OST_Site];
            if (tmpCat != null)
                cateogiresToFillTheTypeLibraries.Add(tmpCat);

            tmpCat = cats[BuiltInCategory.OST_SpecialityEquipment];
            if (tmpCat != null)
                cateogiresToFillTheTypeLibraries.Add(tmpCat);

            tmpCat = cats[BuiltInCategory.OST_Sprinklers];
            if (tmpCat != null)
                cateogiresToFillTheTypeLibraries.Add(tmpCat);

            tmpCat = cats[BuiltInCategory.OST_StructuralColumns];
            if (tmpCat != null)
                cateogiresToFillTheTypeLibraries.Add(tmpCat);

            tmpCat = cats[BuiltInCategory.OST_StructConnections];
            if (tmpCat != null)
                cateogiresToFillTheTypeLibraries.Add(tmpCat);

            tmpCat = cats[BuiltInCategory.OST_StructuralFoundation];
            if (tmpCat != null)
                cateogiresToFillTheTypeLibraries.Add(tmpCat);

            tmpCat = cats[BuiltInCategory.OST_StructuralFraming];
            if (tmpCat != null)
                cateogiresToFillTheTypeLibraries.Add(tmpCat);

            tmpCat = cats[BuiltInCategory.OST_StructuralStiffener];
            if (tmpCat != null)
                cateogiresToFillTheTypeLibraries.Add(tmpCat);

            tmpCat = cats[BuiltInCategory.OST_TelephoneDevices];
            if (tmpCat != null)
                cateogiresToFillTheTypeLibraries.Add(tmpCat);

            tmpCat = cats[BuiltInCategory.OST_Windows];
            if (tmpCat != null)
                cateogiresToFillTheTypeLibraries.Add(tmpCat);



            // Sorted by category display name; the HashSet built next does not promise to keep
            // that order when enumerated.
            cateogiresToFillTheTypeLibraries=cateogiresToFillTheTypeLibraries.OrderBy(x => x.Name).ToList();

            HashSet<ElementId> familyHashSortedByName =  cateogiresToFillTheTypeLibraries.Select(x => x.Id).ToHashSet();

            if (excludeCategories != null)
            {
                foreach (int id in excludeCategories)
                {
                    try
                    {
                        // ElementIdWrapper.Create turns the integer into an id; an id not in the
                        // set is simply not removed.
                        familyHashSortedByName.Remove(ElementIdWrapper.Create(id));
                    }
                    catch
                    { }
                }
            }

            // No predefined filter: the result is every eligible category.
            if (predefinedCategories == null || (predefinedCategories != null && predefinedCategories.Count == 0))
                familyHash = familyHashSortedByName;
            else
            {
                foreach (BuiltInCategory v in predefinedCategories)
                {
                    try
                    {
                        tmpCat = cats[v];
                        if (tmpCat != null && tmpCat.Id != null)
                        {
                            // A predefined category is kept only if it is also eligible and not
                            // excluded.
                            if (familyHashSortedByName.Contains(tmpCat.Id) && !familyHash.Contains(tmpCat.Id))
                                familyHash.Add(tmpCat.Id);
                        }
                    }
                    catch
                    {
                    }
                }
                // The fallback is checked after all predefined categories: the result holds just
                // the eligible predefined ones, or the whole sorted set when none is eligible.
                if (familyHash == null || (familyHash != null && familyHash.Count == 0))
                {
                    familyHash = familyHashSortedByName;
                }
            }
        }

        #endregion



        #region Event handlers

        /// <summary>
        /// Opens the selected type's family for editing as its own document: EditFamily extracts
        /// it, it is saved as the family name plus .rfa in the application data folder, closed,
        /// then reopened and activated from that file. Earlier .rfa copies are deleted first so the
        /// name SaveAs writes to is free of a file left by a previous edit.
        /// </summary>
        private void buttonEditFamily_Click(object sender, EventArgs e)
        {
            TryToDeleteAllRfaFilesInAppDataFolder();

            if (selectedElementId != null)
            {
                // The family comes from the browsed document, which may be a document other than
                // the active one.
                Family curFamily = ((FamilySymbol)CollectorUtils.GetElement(_document, selectedElementId)).Family;
                Document doc = null;
                try
                {
                    doc = _document.EditFamily(curFamily);
                    string fileName = AppDomainUtils.ApplicationData.GetFileName(curFamily.Name + ".rfa", true);

                    doc.SaveAs(fileName);

                    // Closed without saving after SaveAs, so only the file copy is opened and
                    // activated.
                    doc.Close(false);
                    doc = null;
                    _uiApp.OpenAndActivateDocument(fileName);
                }
                catch (Exception)
                {
                    if (doc != null)
                        doc.Close(false);
                    // The failure message tells apart families that are not editable, in-place
                    // families and any other failure.
                    string captionAlert = Localization.GetString("messageBoxCaptionMessage");

                    if (!curFamily.IsEditable)
                    {
                        WindowsForms.MessageBox.Show(Localization.GetString("messageFamilyIsNotEditable"), captionAlert, WindowsForms.MessageBoxButtons.OK, WindowsForms.MessageBoxIcon.Warning, WindowsForms.MessageBoxDefaultButton.Button1);
                        return;
                    }
                    else if (curFamily.IsInPlace)
                    {
                        WindowsForms.MessageBox.Show(Localization.GetString("messageFamilyEditIsInPlace"), captionAlert, WindowsForms.MessageBoxButtons.OK, WindowsForms.MessageBoxIcon.Warning, WindowsForms.MessageBoxDefaultButton.Button1);
                        return;
                    }
                    else
                        WindowsForms.MessageBox.Show(Localization.GetString("messageCantEditFamily"), captionAlert, WindowsForms.MessageBoxButtons.OK, WindowsForms.MessageBoxIcon.Warning, WindowsForms.MessageBoxDefaultButton.Button1);

                    return;
                }
            }
        }

        /// <summary>
        /// Deletes every .rfa file directly inside the ApplicationData folder combined with a
        /// product and a sub-product folder name, both read from the add-in configuration with
        /// resource defaults. Read-only files are made writable first so Delete can remove them.
        /// Every failure is ignored per file, so one locked file does not stop the rest.
        /// </summary>
        private void TryToDeleteAllRfaFilesInAppDataFolder()
        {
            string localApplicationData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

            string defaultSettingsStr = LanmeNo.Revit.Extentions.Properties.Resources.ApplicationData_ProductG15,
                defaultSettingsStr1 = LanmeNo.Revit.Extentions.Properties.Resources.ApplicationData_SubProductG15;
            string ApplicationData_ProductG15 = AppDomainUtils.ConfigAppDomain.GetValue("ApplicationData_ProductG15", defaultSettingsStr),
            ApplicationData_SubProductG15 = AppDomainUtils.ConfigAppDomain.GetValue("ApplicationData_SubProductG15", defaultSettingsStr1);

            string folderPath = Path.Combine(ApplicationData_ProductG15, ApplicationData_SubProductG15);

            string appDataPath = Path.Combine(localApplicationData, folderPath);
            if (Directory.Exists(appDataPath))
            {
                try
                {
                    string[] lFileNames = Directory.GetFiles(appDataPath, "*.rfa");
                    foreach (var fileName in lFileNames)
                    {
                        if (!string.IsNullOrEmpty(fileName) && System.IO.File.Exists(fileName))
                        {
                            var fi = new FileInfo(fileName);
                            if (fi.IsReadOnly)
                            {
                                try
                                {
                                    fi.IsReadOnly = false;
                                }
                                catch { }
                            }
                        }
                        try { System.IO.File.Delete(fileName); }
                        catch { }
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Takes the path as an object so the method has the single-object-parameter shape of a
        /// thread-pool callback, and starts it with the shell's default handler.
        /// </summary>
        private static void OpenFamily(object stateInfo)
        {
            Process.Start((string)stateInfo);
        }

        /// <summary>
        /// Closes without setting DialogResult, then closes the parent form given to Initialize or
        /// SetBIDForm.
        /// </summary>
        private void buttonClose_Click(object sender, EventArgs e)
        {
            this.Close();
            if (this._BIDForm != null)
                this._BIDForm.Close();
        }

        /// <summary>
        /// Accepts either an instance or a type id in selectedElementId and resolves it to its
        /// type; the naming result is stored on _cbc, which comes from the controller Initialize
        /// overload or SetCBC.
        /// </summary>
        private void buttonTypeNameConfiguration_Click(object sender, EventArgs e)
        {
            var element_type = CollectorUtils.GetElement(_document, selectedElementId);
            FamilySymbol fs = null;
            if (element_type is FamilyInstance)
            {
                fs = ((FamilyInstance)element_type).Symbol;
            }
            else if (element_type is FamilySymbol)
            {
                fs = (FamilySymbol)element_type;
            }
            this._cbc.ntn = TypeNamingController.ShowForm(fs);
        }
        #endregion

        public void SetCBC(CategoryBrowserController cbc)
        {
            _cbc = cbc;
        }

        private void catBrowser_Load(object sender, EventArgs e)
        {

        }

        #region Help
        /// <summary>
        /// Shows the add-in help whichever control raised the request.
        /// </summary>
        public void OpenHelp(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            MAppDomain.ShowHelp();
        }


        #endregion

        /// <summary>
        /// After a list selection at most one of these is non-null; SelectedElementId can be moved
        /// by okButton_Click to the id of the copy loaded into the active document.
        /// </summary>
        public System.Collections.Generic.List<Autodesk.Revit.DB.ElementId> SelectedElementIds { get { return this.selectedElementIds; } }
        public Autodesk.Revit.DB.ElementId SelectedElementId { get { return this.selectedElementId; } }




        #region Fields

        /// <summary>
        /// Set by every Initialize overload; the handlers use it to reach the active document and
        /// the list of open documents.
        /// </summary>
        private UIApplication _uiApp;
        /// <summary>
        /// The document currently browsed. It starts as the active document and changes when
        /// another entry is picked in the combo box; OK, Load Type and drag-drop compare its title
        /// with the active document's title to decide whether the family has to be copied.
        /// </summary>
        private Document _document;

        /// <summary>
        /// Single chosen type, set by a one-item list selection or a tree selection.
        /// </summary>
        private ElementId selectedElementId;
        /// <summary>
        /// Several chosen types, filled only by a list selection of more than one item.
        /// </summary>
        private List<ElementId> selectedElementIds;
        private WindowsForms.Form _BIDForm;

        private List<Int32> _selectedElementsIds;
        private CategoryBrowserController _cbc;

        /// <summary>
        /// Static, so window geometry is shared by all instances for the life of the process:
        /// written on closing and read by SetPosition.
        /// </summary>
        private static int locationX;
        private static int locationY;
        private static int formHeight;
        private static int formWidth;
        private static int splitterDistance;
        public List<Autodesk.Revit.DB.Element> intialSelectedElementsForTypeChange;
        /// <summary>
        /// Read only in the Load handler, so it must be set before the form is shown.
        /// </summary>
        public bool EnableDragDropWithSymbolPlace;
        /// <summary>
        /// Shown by buttonTypeNameConfiguration_Click; callers can replace it before that button is
        /// used.
        /// </summary>
        public ITypeNamingController TypeNamingController = new TypeNamingDefaultController(true);
        /// <summary>
        /// Cleared on every Load.
        /// </summary>
        public string exitCode = string.Empty;
        public System.Windows.Forms.ComboBox comboBoxDocuments;
        /// <summary>
        /// When true, okButton_Click refuses to close unless a single type is selected.
        /// </summary>
        public bool oneSelected = false;
        /// <summary>
        /// Backs the document combo box; each row is one open document identified by title and hash
        /// code.
        /// </summary>
        public System.Data.DataTable DTApplicationDocuments;
        #endregion
        /// <summary>
        /// Load Type starts disabled; the selection handlers turn it on when the browsed document
        /// is not the active one.
        /// </summary>
        private void CategoryBrowserForm_Load(object sender, EventArgs e)
        {
            exitCode = string.Empty;

            // The drag-drop path places the dragged type, unlike the Load Type button, which only
            // loads it.
            if (EnableDragDropWithSymbolPlace)
                catBrowser.DragDropEvent += this.catBrowser_DragDropEvent;

            this.buttonLoadType.Enabled = false;
        }

        private void catBrowser_DragDropEvent(object sender, EventArgs e)
        {
            LoadOrPromptToPlaceFamilySymbol();
        }

        /// <summary>
        /// Copies without asking for placement.
        /// </summary>
        private void buttonLoadType_Click(object sender, EventArgs e)
        {
            LoadOrPromptToPlaceFamilySymbol(false);
        }

        /// <summary>
        /// Two paths. With a single selected type, its family is copied from _document into the
        /// active document when the two differ, the copy's type of the same name is looked up and,
        /// if promtToPlace, Revit is asked to start placing it. With several selected types, each
        /// family is copied in turn under a progress bar and failures are collected into one
        /// message; no placement is requested.
        /// </summary>
        private void LoadOrPromptToPlaceFamilySymbol(bool promtToPlace = true)
        {
            if (selectedElementId != null)
            {
                try
                {
                    if (_uiApp != null && _uiApp != null && _uiApp.ActiveUIDocument != null && _uiApp.ActiveUIDocument.Document != null && !_uiApp.ActiveUIDocument.Document.IsFamilyDocument)
                    {
                        Element element_type = CollectorUtils.GetElement(_document, selectedElementId);
                        if (element_type != null)
                        {
                            Document doc = null;
                            FamilySymbol fs = element_type as FamilySymbol;
                            if (fs != null)
                            {
                                string nameSymbolText = fs.Name;
                                // A differing title is the test for "another document"; when the
                                // browsed document is the active one, the type is used as it is.
                                if (!this._document.Title.Equals(this._uiApp.ActiveUIDocument.Document.Title))
                                {
                                    try
                                    {

                                        //throws exception when family is not editable
                                        doc = this._document.EditFamily(fs.Family);

                                        // LoadFamily consults these options when the active
                                        // document already holds a family of that name.
                                        FamilyLoaderOptions.SampleFamilyLoadOptions currentFamilyLoadOptions = new FamilyLoaderOptions.SampleFamilyLoadOptions();
                                        Family loadedFamily = doc.LoadFamily(this._uiApp.ActiveUIDocument.Document, currentFamilyLoadOptions);
                                        fs = null;
                                        // LoadFamily returns the family as it exists in the active
                                        // document; its type named like the source type replaces
                                        // fs, so placement uses an element of the active document.
                                        // If no name matches, fs stays null and nothing is placed.
                                        foreach (FamilySymbol item in ElementInfoUtils.Symbols(loadedFamily))
                                        {
                                            if (item != null && item.Name.Equals(nameSymbolText))
                                                fs = item;
                                        }

                                        doc.Close(false);
                                    }
                                    catch (Exception error)
                                    {
                                        string captionAlert = MAppDomain.GetComponentName();

                                        // The checks pick a specific message for non-editable and
                                        // in-place families, then the raw error is shown as well,
                                        // and fs is cleared so no placement follows.
                                        if (!fs.Family.IsEditable)
                                        {
                                            WindowsForms.MessageBox.Show(Localization.GetString("messageFamilyIsNotEditable"), captionAlert, WindowsForms.MessageBoxButtons.OK, WindowsForms.MessageBoxIcon.Warning, WindowsForms.MessageBoxDefaultButton.Button1);
                                        }
                                        if (fs.Family.IsInPlace)
                                        {
                                            WindowsForms.MessageBox.Show(Localization.GetString("messageFamilyEditIsInPlace"), captionAlert, WindowsForms.MessageBoxButtons.OK, WindowsForms.MessageBoxIcon.Warning, WindowsForms.MessageBoxDefaultButton.Button1);
                                        }
                                        // EditFamily throws for non-editable and in-place families, so doc is set only
                                        // when the failure came later.
                                        if (doc != null)
                                            doc.Close(false);

                                        WindowsForms.MessageBox.Show(error.Message, captionAlert, WindowsForms.MessageBoxButtons.OK, WindowsForms.MessageBoxIcon.Warning, WindowsForms.MessageBoxDefaultButton.Button1);

                                        fs = null;
                                    }
                                }

                                // Both operands are plain bools, so the non-short-circuit & gives
                                // the same result as &&.
                                if (fs != null & promtToPlace)
                                {
                                    try
                                    {
                                        // The request is queued and placement starts after control
                                        // returns to Revit, not inside this call.
                                        this._uiApp.ActiveUIDocument.PostRequestForElementTypePlacement(fs);
                                    }
                                    catch (Exception ex)
                                    {
                                        WindowsForms.MessageBox.Show(ex.Message, MAppDomain.GetComponentName(), WindowsForms.MessageBoxButtons.OK, WindowsForms.MessageBoxIcon.Error);
                                    }
                                }
                            }

                        }
                    }
                    else if (_uiApp != null && _uiApp != null
                        && _uiApp.ActiveUIDocument != null && _uiApp.ActiveUIDocument.Document != null
                        && _uiApp.ActiveUIDocument.Document.IsFamilyDocument)
                    {
                        WindowsForms.MessageBox.Show(Localization.GetString("messageDragDropIsDisabledInFamilyDocument"),
                            MAppDomain.GetComponentName(), WindowsForms.MessageBoxButtons.OK, WindowsForms.MessageBoxIcon.Information);
                    }
                    else
                    {
                        // Without an active document nothing can receive the family, so the dialog
                        // closes.
                        WindowsForms.MessageBox.Show(Localization.GetString("messageNoActiveDocument"),
                         MAppDomain.GetComponentName(), WindowsForms.MessageBoxButtons.OK, WindowsForms.MessageBoxIcon.Information);

                        this.Close();
                    }
                    
                }
                catch { }
            }
            else if (selectedElementIds != null && selectedElementIds.Count > 0)
            {
                try
                {
                    if (_uiApp != null && _uiApp != null && _uiApp.ActiveUIDocument != null && _uiApp.ActiveUIDocument.Document != null)
                    {
                        if (!this._document.Title.Equals(this._uiApp.ActiveUIDocument.Document.Title))
                        {



                            // A marquee bar shows activity plus a text comment instead of a
                            // percentage.
                            Progress.Show(true, false);
                            Progress.ProgressMargue();

                            // Counting starts at 1 so three types read 1/3, 2/3, 3/3; ids that no
                            // longer resolve still advance the counter.
                            int totalC = selectedElementIds.Count;
                            int currentC = 1;
                            List<string> errors = new List<string>();
                            foreach (var selectedElementId in selectedElementIds)
                            {
                                if (selectedElementId != null)
                                {
                                    Element element_type = CollectorUtils.GetElement(_document, selectedElementId);
                                    if (element_type != null)
                                    {
                                        Document doc = null;
                                        FamilySymbol fs = element_type as FamilySymbol;


                                        Progress.SetComment("Loading " + currentC + "/" + totalC + ", " + fs.Name);
                                        currentC++;

                                        try
                                        {
                                            doc = this._document.EditFamily(fs.Family);
                                            // Loaded without options; the family document is
                                            // closed on both the success and the failure path so
                                            // no editing session stays open.
                                            doc.LoadFamily(this._uiApp.ActiveUIDocument.Document);

                                            doc.Close(false);
                                        }
                                        catch (Exception ex)
                                        {
                                            // Each failure becomes "family name : type name -
                                            // error text".
                                            errors.Add(fs.Family.Name + " : " + fs.Name + " - " + ex.Message);
                                            if (doc != null)
                                                doc.Close(false);
                                        }
                                    }
                                    else
                                    {
                                        Progress.SetComment("Loading " + currentC + "/" + totalC + ", " + "");
                                        currentC++;
                                    }

                                }

                            }

                            // Hidden before the error message box so the two never overlap.
                            if (Progress.IsShown)
                                Progress.Hide();
                            if (errors != null && errors.Count > 0)
                            {
                                string msg = Localization.GetString("messageNotLoadedTypes");

                                // Each error is appended after the localized heading with a
                                // trailing newline, giving one line per failed type.
                                foreach (var error in errors)
                                    msg = msg + error + "\n";
                                WindowsForms.MessageBox.Show(msg, MAppDomain.GetComponentName(), WindowsForms.MessageBoxButtons.OK, WindowsForms.MessageBoxIcon.Information);
                            }
                        }
                    }
                    
                }
                catch
                {
                    // Makes sure the progress bar does not stay on screen after an unexpected
                    // failure.
                    if (Progress.IsShown)
                        Progress.Hide();
                }


            }
        }


        /// <summary>
        /// Same single-type copy as LoadOrPromptToPlaceFamilySymbol, with default load options and
        /// no placement: after the family is copied into the active document, selectedElementId is
        /// moved to the matching type there. When the browsed document is the active one, or the
        /// copy fails, the original id is kept.
        /// </summary>
        private void AutomaticallyLoadAnfFixSelectedId()
        {
            try
            {
                if (selectedElementId != null)
                {
                    try
                    {
                        if (_uiApp != null && _uiApp != null && _uiApp.ActiveUIDocument != null && _uiApp.ActiveUIDocument.Document != null && !_uiApp.ActiveUIDocument.Document.IsFamilyDocument)
                        {
                            Element element_type = CollectorUtils.GetElement(_document, selectedElementId);
                            if (element_type != null)
                            {
                                Document doc = null;
                                FamilySymbol fs = element_type as FamilySymbol;
                                if (fs != null)
                                {
                                    string nameSymbolText = fs.Name;
                                    if (!this._document.Title.Equals(this._uiApp.ActiveUIDocument.Document.Title))
                                    {
                                        try
                                        {
                                            //throws exception when family is not editable
                                            doc = this._document.EditFamily(fs.Family);

                                            Family loadedFamily = doc.LoadFamily(this._uiApp.ActiveUIDocument.Document);
                                            fs = null;
                                            foreach (FamilySymbol item in ElementInfoUtils.Symbols(loadedFamily))
                                            {
                                                if (item != null && item.Name.Equals(nameSymbolText))
                                                    fs = item;
                                            }

                                            doc.Close(false);

                                        }
                                        catch (Exception error)
                                        {
                                            string captionAlert = MAppDomain.GetComponentName();

                                            if (!fs.Family.IsEditable)
                                            {
                                                WindowsForms.MessageBox.Show(Localization.GetString("messageFamilyIsNotEditable"), captionAlert, WindowsForms.MessageBoxButtons.OK, WindowsForms.MessageBoxIcon.Warning, WindowsForms.MessageBoxDefaultButton.Button1);
                                            }
                                            if (fs.Family.IsInPlace)
                                            {
                                                WindowsForms.MessageBox.Show(Localization.GetString("messageFamilyEditIsInPlace"), captionAlert, WindowsForms.MessageBoxButtons.OK, WindowsForms.MessageBoxIcon.Warning, WindowsForms.MessageBoxDefaultButton.Button1);
                                            }
                                            // EditFamily throws for non-editable and in-place families, so doc is set only
                                            // when the failure came later.
                                            if (doc != null)
                                                doc.Close(false);

                                            WindowsForms.MessageBox.Show(error.Message, captionAlert, WindowsForms.MessageBoxButtons.OK, WindowsForms.MessageBoxIcon.Warning, WindowsForms.MessageBoxDefaultButton.Button1);

                                            fs = null;

                                        }

                                        // fs is non-null here only when a same-named type was
                                        // found in the copied family.
                                        if (fs != null)
                                            this.selectedElementId = fs.Id;
                                    }
                                    
                                }

                            }
                        }
                        else if (_uiApp != null && _uiApp != null
                       && _uiApp.ActiveUIDocument != null && _uiApp.ActiveUIDocument.Document != null
                       && _uiApp.ActiveUIDocument.Document.IsFamilyDocument)
                        {
                            WindowsForms.MessageBox.Show(Localization.GetString("messageDragDropIsDisabledInFamilyDocument"),
                                MAppDomain.GetComponentName(), WindowsForms.MessageBoxButtons.OK, WindowsForms.MessageBoxIcon.Information);
                        }
                        else
                        {
                            WindowsForms.MessageBox.Show(Localization.GetString("messageNoActiveDocument"),
                             MAppDomain.GetComponentName(), WindowsForms.MessageBoxButtons.OK, WindowsForms.MessageBoxIcon.Information);

                            this.Close();
                        }
                        
                    }
                    catch { }
                }
            }
            catch { }



        }

        public void SetReselectLeavesForWindowsCase(bool p)
        { 
           catBrowser.SetReselectLeavesForWindowsCase( p );
        }

        /// <summary>
        /// Adds a row for a newly opened document unless the same title and hash code are already
        /// listed. The row is appended at the end, so restoring the saved index keeps the same
        /// document selected after the rebind. The box is enabled once it holds two or more
        /// entries.
        /// </summary>
        public void AddNewDocumentToComboxDocuments(string title, int curHashCode)
        {
            if (!CheckIfDataTableContainsEntry(title, curHashCode))
            {
                int index = 0;
                if (comboBoxDocuments != null && comboBoxDocuments.Items != null && comboBoxDocuments.Items.Count > 0 && comboBoxDocuments.SelectedIndex > -1)
                {
                    index = comboBoxDocuments.SelectedIndex;
                }

                var lRow = DTApplicationDocuments.NewRow();
                lRow[MCategoryBrowserConstants.ColumnName_Title] = title;
                lRow[MCategoryBrowserConstants.ColumnName_HashCode] = curHashCode;
                DTApplicationDocuments.Rows.Add(lRow);

                comboBoxDocuments.DataSource = DTApplicationDocuments.DefaultView;
                comboBoxDocuments.DisplayMember = MCategoryBrowserConstants.ColumnName_Title;
                comboBoxDocuments.ValueMember = MCategoryBrowserConstants.ColumnName_HashCode;
                comboBoxDocuments.SelectedIndex = index;

                if (comboBoxDocuments.Items.Count > 1)
                {
                    this.comboBoxDocuments.Enabled = true;
                }

            }
        }

        /// <summary>
        /// Linear scan matching title and hash code together; rows whose cells fail the comparison
        /// or cast are skipped. If the table does not exist yet it is created as a side effect and
        /// false is returned, so AddNewDocumentToComboxDocuments can add a row even before any
        /// Initialize has built the table.
        /// </summary>
        private bool CheckIfDataTableContainsEntry(string title, int curHashCode)
        {
            bool retVal = false;
            if (DTApplicationDocuments != null && DTApplicationDocuments.Rows != null && DTApplicationDocuments.Rows.Count > 0)
            {
                foreach (DataRow item in DTApplicationDocuments.Rows)
                {
                    try
                    {
                        if (item[MCategoryBrowserConstants.ColumnName_Title].Equals(title) && (int)item[MCategoryBrowserConstants.ColumnName_HashCode] == curHashCode)
                        {
                            retVal = true;
                            break;
                        }
                    }
                    catch
                    {

                    }

                }
            }

            if (DTApplicationDocuments == null)
            {
                this.InitializeDTApplicationDocumentsTable();
            }
            return retVal;
        }

        /// <summary>
        /// Handles a closed document: removes its row and picks a new selection. If the removed row
        /// was the selected one, the active document's row is selected; otherwise the selection
        /// stays on the same document, moving up one index when an earlier row is removed. Removing
        /// the last row closes the dialog.
        /// </summary>
        public void RemoveDocumentFromComboBoxDocuments(string title, int docHashCode)
        {
            if (DTApplicationDocuments != null && DTApplicationDocuments.Rows != null && DTApplicationDocuments.Rows.Count > 0)
            {
                DataRow itemToRemove = null;
                bool remIsActiveDoc = false;

                // Counts the rows visited, so after a match it holds the removed row's index.
                int removedItemIndex = -1;

                foreach (DataRow item in DTApplicationDocuments.Rows)
                {
                    removedItemIndex++;
                    try
                    {
                        if (item[MCategoryBrowserConstants.ColumnName_Title].Equals(title) && (int)item[MCategoryBrowserConstants.ColumnName_HashCode] == docHashCode)
                        {
                            itemToRemove = item;
                            break;
                        }
                    }
                    catch
                    {

                    }

                }
                if (removedItemIndex < 0)
                {
                    removedItemIndex = 0;
                }

                // Read before Rows.Remove, which shifts the indexes of later rows.
                var selectedIndex = this.comboBoxDocuments.SelectedIndex;

                var selectedItem = this.comboBoxDocuments.SelectedItem;
                if (selectedItem != null)
                {
                    DataRowView dataRowView = selectedItem as DataRowView;

                    if (dataRowView != null)
                    {
                        if (dataRowView[MCategoryBrowserConstants.ColumnName_Title].Equals(title) && (int)dataRowView[MCategoryBrowserConstants.ColumnName_HashCode] == docHashCode)
                        {
                            remIsActiveDoc = true;
                        }

                    }
                }


                if (itemToRemove != null)
                {
                    DTApplicationDocuments.Rows.Remove(itemToRemove);

                    if (DTApplicationDocuments.Rows.Count > 0)
                    {
                        comboBoxDocuments.DataSource = DTApplicationDocuments.DefaultView;
                        comboBoxDocuments.DisplayMember = MCategoryBrowserConstants.ColumnName_Title;
                        comboBoxDocuments.ValueMember = MCategoryBrowserConstants.ColumnName_HashCode;

                        if (remIsActiveDoc)
                        {
                            try
                            {
                                // If no row matches the active document the loop runs to the end
                                // and the last entry is selected.
                                int documentShownindex = -1;
                                foreach (DataRow item in DTApplicationDocuments.Rows)
                                {
                                    documentShownindex++;
                                    try
                                    {
                                        if (item[MCategoryBrowserConstants.ColumnName_Title].Equals(this._uiApp.ActiveUIDocument.Document.Title) && (int)item[MCategoryBrowserConstants.ColumnName_HashCode] == this._uiApp.ActiveUIDocument.Document.GetHashCode())
                                        {
                                            break;
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }

                                comboBoxDocuments.SelectedIndex = documentShownindex;

                            }
                            catch
                            {
                                comboBoxDocuments.SelectedIndex = 0;
                            }
                        }
                        else if (removedItemIndex > selectedIndex)
                        {
                            comboBoxDocuments.SelectedIndex = selectedIndex;
                        }
                        else if (selectedIndex - 1 >= 0)
                        {
                            comboBoxDocuments.SelectedIndex = selectedIndex - 1;
                        }
                        else
                        {
                            comboBoxDocuments.SelectedIndex = 0;
                        }

                        if (comboBoxDocuments.Items.Count > 1)
                        {
                            this.comboBoxDocuments.Enabled = true;
                        }
                        else
                        {
                            this.comboBoxDocuments.Enabled = false;
                        }
                    }
                    else
                    {
                        // No documents are left to browse.
                        this.Close();
                    }

                }
            }
        }
        /// <summary>
        /// Finds the row by hash code alone, because the title is what changed, and updates its
        /// title. The combo box is rebound only when a title really changed, keeping the selected
        /// index. Errors are shown to the user instead of being swallowed.
        /// </summary>
        public void RenameDocumentInDTApplicationDocumentsTable(string newTitle, int hashcode)
        {
            try
            {
                bool removedFromTable = false;
                foreach (DataRow item in DTApplicationDocuments.Rows)
                {
                    try
                    {

                        if ((int)item[MCategoryBrowserConstants.ColumnName_HashCode] == hashcode)
                        {
                            if (!item[MCategoryBrowserConstants.ColumnName_Title].Equals(newTitle))
                            {
                                removedFromTable = true;
                                item[MCategoryBrowserConstants.ColumnName_Title] = newTitle;
                            }
                            break;
                        }
                    }
                    catch
                    {
                    }
                }
                if (removedFromTable)
                {
                    if (comboBoxDocuments != null && comboBoxDocuments.Items != null && comboBoxDocuments.Items.Count > 0)
                    {
                        var selectedIndex = this.comboBoxDocuments.SelectedIndex;
                        comboBoxDocuments.DataSource = DTApplicationDocuments.DefaultView;
                        comboBoxDocuments.DisplayMember = MCategoryBrowserConstants.ColumnName_Title;
                        comboBoxDocuments.ValueMember = MCategoryBrowserConstants.ColumnName_HashCode;

                        try
                        {
                            comboBoxDocuments.SelectedIndex = selectedIndex;
                        }
                        catch
                        {
                        }

                    }
                }
            }
            catch (Exception e)
            {

                WindowsForms.MessageBox.Show(string.Format(Localization.GetString("messageRenamingError"), e.Message),
            MAppDomain.GetComponentDisplayName(), WindowsForms.MessageBoxButtons.OK, WindowsForms.MessageBoxIcon.Error);
            }
        }

         /// <summary>
         /// List multi-selection stays off unless this is called; it is what lets
         /// ItemSelectedEventHandler fill selectedElementIds.
         /// </summary>
         internal void EnableMultiSelction()
        {
            catBrowser.ListViewImages.MultiSelect = true;
        }

        /// <summary>
        /// Signature expected by familySearchControl.SetSearchCallback and matched by
        /// FoundFamiliesCallBack.
        /// </summary>
        private delegate void FoundFamilies(HashSet<ElementId> filteredFamilies, MSearchRequestManager searchRequest, bool showMessage);
    }
}
