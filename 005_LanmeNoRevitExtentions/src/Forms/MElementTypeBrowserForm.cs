/*
 * Drives a dialog that browses the element types of one open document and lets the user pick one
 * or several, edit a type's family, or load types from a non-active document into the active one.
 * The host calls one of the Initialize methods. These restore the saved window geometry, wire the
 * search control and the browser control to this form's handlers, and run an empty default search.
 * Selection handlers record the picked ids and set button states, and the OK, load and drag-drop
 * paths read those ids. An optional document combo box, backed by a title and hash-code DataTable,
 * switches the browsed document, and host calls keep it in step as documents open, close or are
 * renamed.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Ac.Mui;
using LanmeNo.Revit.Extentions.Utilities;
using System.Collections.Generic;
using LanmeNo.ElementUtils;
using System.Diagnostics;
using LanmeNo.Utilities.Extensions;
using LanmeNo.Revit.Extentions.Common.Controls;
using LanmeNo.Revit.Extentions.Properties;
using LanmeNo.Utilities;
using System.Drawing;
using LanmeNo.ProgressBar;
using LanmeNo.CollectionExtensions;
using Point = System.Drawing.Point;




namespace LanmeNo.Revit.Extentions.Forms
{
    /// <exclude/>
    public partial class MElementTypeBrowserForm
    {
        /// <summary>
        /// Window geometry shared by every instance because the fields are static:
        /// Form2_FormClosing writes them and SetPosition reads them on the next Initialize call, so
        /// a reopened dialog appears where the previous one was closed.
        /// </summary>
        private static int locationX;
        private static int locationY;
        private static int formHeight;
        private static int formWidth;
        /// <summary>
        /// Splitter position of the browser control, saved and restored together with the geometry
        /// above.
        /// </summary>
        private static int splitterDistance;
        /// <summary>
        /// Static, so one combo box is shared by all instances. It stays null until
        /// ReplaceKeepOdlDimensionsWithDocumentCombobox creates it, and while it is null every
        /// document-table step in Initialize and InitializeForSpecifiedFamilies is skipped.
        /// </summary>
        public static ComboBox comboBoxDocuments;
        private UIApplication _uiApp;
        /// <summary>
        /// Document whose types are being browsed. It starts as the active document, but the combo
        /// box can switch it to any other open document. Comparing its Title with the active
        /// document's Title decides whether types must be loaded across documents.
        /// </summary>
        private Document _document;
        /// <summary>
        /// Set when exactly one list item is picked or a tree node holding a FamilySymbol is
        /// selected. The list handler clears both this and selectedElementIds first, so after a
        /// list selection at most one of the two is non-null.
        /// </summary>
        private ElementId selectedElementId;
        /// <summary>
        /// Filled only when more than one list item is selected; LoadOrPromptToPlaceFamilySymbol
        /// uses it for batch loading when selectedElementId is null.
        /// </summary>
        private List<ElementId> selectedElementIds;
        /// <summary>
        /// Parent form that the OK and Cancel handlers close together with this one.
        /// </summary>
        private Form _BIDForm;
        private List<int> _selectedElementsIds;
        /// <summary>
        /// Signature the search control calls back with its result set, the request that produced
        /// it and whether an empty result should be reported.
        /// </summary>
        private delegate void FoundFamilies(HashSet<ElementId> filteredFamilies, MSearchRequestManager searchRequest, bool showMessage);
        /// <summary>
        /// Receives the naming result in buttonTypeNameConfiguration_Click, so it must be set
        /// through SetCBC or the Initialize overload taking a controller before that button is
        /// used.
        /// </summary>
        private CategoryBrowserController _cbc;
        public List<Element> intialSelectedElementsForTypeChange;
        /// <summary>
        /// Read only in CategoryBrowserForm_Load, so it has to be set before the form is shown for
        /// drag-drop placement to be wired.
        /// </summary>
        public bool EnableDragDropWithSymbolPlace;
        /// <summary>
        /// When true, okButton_Click refuses to close unless selectedElementId is set. A
        /// multi-selection leaves that id null, so it is rejected too.
        /// </summary>
        public bool oneSelected;

        /// <summary>
        /// Null unless the last list selection had two or more items.
        /// </summary>
        public List<ElementId> SelectedElementIds
        {
            get { return selectedElementIds; }
        }

        public ElementId SelectedElementId
        {
            get { return selectedElementId; }
        }

        /// <summary>
        /// Two columns, title and hash code. The combo box binds to its DefaultView, so row order
        /// matches the combo box index, which the add and remove methods rely on when restoring the
        /// selection.
        /// </summary>
        public System.Data.DataTable DTApplicationDocuments;

        public ITypeNamingController TypeNamingController = new TypeNamingDefaultController(true);

        /// <summary>
        /// Cleared on every Load of the form.
        /// </summary>
        public string exitCode = string.Empty;

        /// <summary>
        /// Localization, search wiring and the F1 help hook run only outside design mode; the
        /// designer gets just the layout built by InitializeComponent.
        /// </summary>
        public MElementTypeBrowserForm()
        {
            InitializeComponent();
            if (!this.DesignMode)
            {
                Localization.SetControlsText(this);
                InitializeSearchComponent();
                this.HelpRequested += new HelpEventHandler(this.OpenHelp);
            }
        }

        /// <summary>
        /// Sets the default conditions and search types on the search control, then registers
        /// FoundFamiliesCallBack so that every search result is passed on to the browser control.
        /// </summary>
        public void InitializeSearchComponent()
        {
            familySearchControl.InitializeDefaultSearchCondition();
            familySearchControl.InitializeDefaultSearchTypes();
            FoundFamilies d = new FoundFamilies(FoundFamiliesCallBack);
            familySearchControl.SetSearchCallback(d);
        }

        public void SetFormCaption(string caption)
        {
            this.Text = caption;
        }

        /// <summary>
        /// Entries of familyHash are treated as category ids: the browser control gets them as
        /// categories, while the search control gets the ids of the families that have types in
        /// those categories.
        /// </summary>
        public void Initialize(UIApplication uiApp, HashSet<ElementId> familyHash)
        {
            this.SetPosition();
            _uiApp = uiApp;
            _document = _uiApp.ActiveUIDocument.Document;
            var hash = _document.GetHashCode();

            // The active document is added first, so index 0 always selects it. Other open
            // documents follow, skipping any already present with the same title and hash code.
            if (comboBoxDocuments != null)
            {
                InitializeDTApplicationDocumentsTable();

                System.Data.DataRow row = DTApplicationDocuments.NewRow();
                row[MCategoryBrowserConstants.ColumnName_Title] = _document.Title;
                row[MCategoryBrowserConstants.ColumnName_HashCode] = _document.GetHashCode();
                DTApplicationDocuments.Rows.Add(row);

                // Failures while enumerating open documents are ignored, which leaves at least the
                // active document's row.
                try
                {
                    foreach (Document doc in _uiApp.Application.Documents)
                    {
                        if (doc != null)
                        {
                            if (!CheckIfDataTableContainsEntry(doc.Title, doc.GetHashCode()))
                            {
                                row = DTApplicationDocuments.NewRow();
                                row[MCategoryBrowserConstants.ColumnName_Title] = doc.Title;
                                row[MCategoryBrowserConstants.ColumnName_HashCode] = doc.GetHashCode();
                                DTApplicationDocuments.Rows.Add(row);
                            }
                        }
                    }
                }
                catch
                {

                }

                comboBoxDocuments.DataSource = DTApplicationDocuments.DefaultView;
                comboBoxDocuments.DisplayMember = MCategoryBrowserConstants.ColumnName_Title;
                comboBoxDocuments.ValueMember = MCategoryBrowserConstants.ColumnName_HashCode;
                // The index is set before the SelectedIndexChanged handler is attached below, so
                // this initial choice does not trigger a browser refresh.
                comboBoxDocuments.SelectedIndex = 0;
                // With only the active document open there is nothing to switch to, so the box is
                // disabled.
                if (comboBoxDocuments.Items.Count == 1)
                {
                    comboBoxDocuments.Enabled = false;
                }
                else
                {
                    comboBoxDocuments.Enabled = true;
                }

                comboBoxDocuments.SelectedIndexChanged += new System.EventHandler(comboBoxDocuments_SelectedIndexChanged);
            }

            familySearchControl.SetuiApp(uiApp);
            familySearchControl.SetDocument(_document);
            // Family ids come from _document, which was set to the active document just above;
            // FormatFamilyHashFromCategoryHash reads that field, so this order matters.
            HashSet<ElementId> familyIdHash = FormatFamilyHashFromCategoryHash(familyHash);
            familySearchControl.SetFamilyIdHash(familyIdHash);
            catBrowser.Init(uiApp, familyHash);
            catBrowser.treeAfterSelectCallBack(new EventHandler(this.TreeAfterSelectEventHandler));
            // Both list and tree selections feed this form's handlers, which keep the selected ids
            // and button states current.
            catBrowser.selectedItemChangedCallBack(new EventHandler(this.ItemSelectedEventHandler));

            // Runs the default search with empty text. Its result reaches FoundFamiliesCallBack,
            // and no message is shown if it is empty.
            DeserializeAndSetSearchRequest();
        }

        

        /// <summary>
        /// Replaces any existing table with an empty one holding the title (string) and hash code
        /// (int) columns that the combo box binds to.
        /// </summary>
        private void InitializeDTApplicationDocumentsTable()
        {
            DTApplicationDocuments = new System.Data.DataTable();
            DTApplicationDocuments.Columns.Add(MCategoryBrowserConstants.ColumnName_Title, typeof(string));
            DTApplicationDocuments.Columns.Add(MCategoryBrowserConstants.ColumnName_HashCode, typeof(int));
        }

        /// <summary>
        /// Reloads both controls for a document picked in the combo box. Non-family element types
        /// and their categories are collected, the browser list is cleared and reinitialized with
        /// them, and the search control gets the same type ids before the default search runs.
        /// </summary>
        public void RefreshBrowserWithNewDocument(Document doc)
        {
            HashSet<ElementId> categories;
            HashSet<ElementId> elTypesHash;

            RefreshElementTypes(doc, out categories, out elTypesHash);

            // Clears the image list so that no items of the previously browsed document remain
            // beside the new ones.
            catBrowser.ListViewImages.Items.Clear();
            catBrowser.Init(_uiApp, doc, categories, elTypesHash, true);
            DeserializeAndSetSearchRequest();

            familySearchControl.SetFamilyIdHash(elTypesHash);
            familySearchControl.SetDocument(_document);
            DeserializeAndSetSearchRequest();
        }


        /// <summary>
        /// Only a non-empty result changes the browser filter and is saved as XML in the
        /// application data folder. An empty or null result leaves the current filter in place and
        /// shows a message only when showMessage is true. Any exception, including one from saving,
        /// is ignored.
        /// </summary>
        public void FoundFamiliesCallBack(HashSet<ElementId> filteredFamilies, MSearchRequestManager searchRequest, bool showMessage)
        {
            try
            {
                if (filteredFamilies != null && filteredFamilies.Count > 0)
                {
                    catBrowser.SetFilteredElementTypes(filteredFamilies);
                    AppDomainUtils.ApplicationData.SerializeXml(searchRequest, XMLFamilySearchContolFileName.XmlFileName);
                }
                else
                {
                    if (showMessage)
                    {
                        MessageBoxUtilities.ShowMessage("messageSearchYieldedNoResults", System.Windows.Forms.MessageBoxIcon.Information);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds a fresh default request: a contains condition on family name with empty text,
        /// using the localized combo box strings. Nothing is read back from the saved XML here.
        /// </summary>
        private void DeserializeAndSetSearchRequest()
        {
            MSearchRequestManager searchControlRequest;
            searchControlRequest = new MSearchRequestManager();
            searchControlRequest.SearchCondition = Localization.GetString("comboBoxItemSearchContains");
            searchControlRequest.SearchText = "";
            searchControlRequest.SearchType = Localization.GetString("comboBoxItemSearchControlSearchFamilyName");

            familySearchControl.SearchBySearchRequest(searchControlRequest, false);
        }

        /// <summary>
        /// Maps category ids to family ids. For each category, every element type in _document is
        /// collected and each FamilySymbol adds its Family's id. The set drops duplicates, so a
        /// category with three types from two families yields two ids. Types that are not
        /// FamilySymbols add nothing, and _document must be set before the call.
        /// </summary>
        private HashSet<ElementId> FormatFamilyHashFromCategoryHash(HashSet<ElementId> familyHash)
        {
            HashSet<ElementId> familyIdHash = new HashSet<ElementId>();
            foreach (ElementId elId in familyHash)
            {
                foreach (Element el in new FilteredElementCollector(_document).OfCategoryId(elId).WhereElementIsElementType().ToElements())
                {
                    if (el is Autodesk.Revit.DB.FamilySymbol)
                    {
                        Autodesk.Revit.DB.FamilySymbol fs = (Autodesk.Revit.DB.FamilySymbol)el;
                        familyIdHash.Add(fs.Family.Id);
                    }
                }
            }

            return familyIdHash;
        }


        ///<exclude/>
        public void Initialize(UIApplication uiApp, ElementId categoryId, List<int> selectedElementsIds, System.Windows.Forms.Form parentForm, bool onlySkyligths)
        {
            // Unlike the first Initialize, this overload sets _document to the active document but
            // leaves the document combo box and the browser control's content as they are; only
            // the search control and the list selection handler are wired.
            this.SetPosition();
            _uiApp = uiApp;
            _document = _uiApp.ActiveUIDocument.Document;
            familySearchControl.SetuiApp(uiApp);
            HashSet<ElementId> categories = new HashSet<ElementId>();
            categories.Add(categoryId);

            HashSet<ElementId> familyHash = FormatFamilyHashFromCategoryHash(categories);
            
            familySearchControl.SetFamilyIdHash(familyHash);
            
            _selectedElementsIds = selectedElementsIds;
            _BIDForm = parentForm;
            catBrowser.selectedItemChangedCallBack(new EventHandler(this.ItemSelectedEventHandler));

            DeserializeAndSetSearchRequest();
        }

        /// <summary>
        /// Works like the previous overload, but also initializes the browser control for the
        /// single category and stores the controller. Two handlers are subscribed to list
        /// selection. This form's handler records ids and button states, and cbc.itemSelected is
        /// also called on every selection change.
        /// </summary>
        public void Initialize(UIApplication uiApp, ElementId categoryId, List<int> selectedElementsIds, System.Windows.Forms.Form parentForm, CategoryBrowserController cbc)
        {
            this.SetPosition();
            _uiApp = uiApp;
            _document = _uiApp.ActiveUIDocument.Document;
            familySearchControl.SetuiApp(uiApp);
            HashSet<ElementId> categories = new HashSet<ElementId>();
            categories.Add(categoryId);

            HashSet<ElementId> familyHash = FormatFamilyHashFromCategoryHash(categories);

            familySearchControl.SetFamilyIdHash(familyHash);

            _selectedElementsIds = selectedElementsIds;
            _BIDForm = parentForm;
            // The cast to List<Element> picks the Init overload that takes initial elements; null
            // means no elements are passed.
            catBrowser.Init(uiApp, categoryId, (List<Element>)null);
            catBrowser.selectedItemChangedCallBack(new EventHandler(this.ItemSelectedEventHandler));
            catBrowser.treeAfterSelectCallBack(new EventHandler(this.TreeAfterSelectEventHandler));
            catBrowser.selectedItemChangedCallBack(new EventHandler(cbc.itemSelected));
            _cbc = cbc;

            DeserializeAndSetSearchRequest();
        }

        public void SetTreeAfterSelectCallback(EventHandler callback)
        {
            catBrowser.treeAfterSelectCallBack(callback);
        }

        /// <summary>
        /// When initialElements is not given, the family instances in the current selection become
        /// the initial elements; other selected elements and null entries are left out. An error
        /// while reading the selection is ignored and leaves initialElements as passed.
        /// </summary>
        public void InitializeForTypeChange(UIApplication uiApp, ElementId categoryId, List<Element> initialElements = null)
        {
            this.SetPosition();
            _uiApp = uiApp;
            _document = _uiApp.ActiveUIDocument.Document;
            try
            {
                List<Element> selEls = SelectionUtils.GetSelectionElements(uiApp.ActiveUIDocument);
                if(initialElements == null)
                {
                    if (uiApp != null && uiApp != null && uiApp.ActiveUIDocument != null && !selEls.IsNullOrEmptyIList())
                    {
                        initialElements = new List<Element>();
                        foreach (Element el in selEls)
                        {
                            if(el != null)
                            {
                                if (el is FamilyInstance)
                                {
                                    initialElements.Add(el);
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            
            familySearchControl.SetuiApp(uiApp);
            HashSet<ElementId> categories = new HashSet<ElementId>();
            categories.Add(categoryId);

            
            HashSet<ElementId> familyHash = FormatFamilyHashFromCategoryHash(categories);

            familySearchControl.SetFamilyIdHash(familyHash);
            catBrowser.changeTypeImagesWithAssemblies(false);
            catBrowser.Init(uiApp, categoryId, initialElements);
            catBrowser.selectedItemChangedCallBack(new EventHandler(this.ItemSelectedEventHandler));
            catBrowser.treeAfterSelectCallBack(new EventHandler(this.TreeAfterSelectEventHandler));
        }

        /// <summary>
        /// Collects every element type in doc except FamilySymbols and types without a category.
        /// categories gets the distinct category ids and elTypesHash the type ids, so three wall
        /// types and two floor types give two categories and five type ids. An error ends the scan
        /// silently and keeps whatever was gathered so far.
        /// </summary>
        private void RefreshElementTypes(Document doc, out HashSet<ElementId> categories, out HashSet<ElementId> elTypesHash)
        {
            categories = new HashSet<ElementId>();
            elTypesHash = new HashSet<ElementId>();

            try
            {
                foreach (ElementType el in new FilteredElementCollector(doc).OfClass(typeof(ElementType)).ToElements())
                {
                    if (el != null)
                    {
                        if (el.Category != null && !(el is FamilySymbol))
                        {
                            if (!categories.Contains(el.Category.Id))
                            {
                                categories.Add(el.Category.Id);
                            }
                            elTypesHash.Add(el.Id);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sets up the same document table as the first Initialize, then gives the passed type ids
        /// to both controls. Unlike that overload, the search control receives these ids directly
        /// instead of family ids derived from categories.
        /// </summary>
        public void InitializeForSpecifiedFamilies(UIApplication uiApp, HashSet<ElementId> categoryIds, HashSet<ElementId> filteredElementTypes, List<Element> initialElements = null)
        {
            this.SetPosition();
            this._uiApp = uiApp;            
            this._document = this._uiApp.ActiveUIDocument.Document;

            if (comboBoxDocuments != null)
            {
                InitializeDTApplicationDocumentsTable();

                System.Data.DataRow row = DTApplicationDocuments.NewRow();
                row[MCategoryBrowserConstants.ColumnName_Title] = _document.Title;
                row[MCategoryBrowserConstants.ColumnName_HashCode] = _document.GetHashCode();
                DTApplicationDocuments.Rows.Add(row);

                try
                {
                    foreach (Document doc in _uiApp.Application.Documents)
                    {
                        if (doc != null)
                        {
                            if (!CheckIfDataTableContainsEntry(doc.Title, doc.GetHashCode()))
                            {
                                row = DTApplicationDocuments.NewRow();
                                row[MCategoryBrowserConstants.ColumnName_Title] = doc.Title;
                                row[MCategoryBrowserConstants.ColumnName_HashCode] = doc.GetHashCode();
                                DTApplicationDocuments.Rows.Add(row);
                            }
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
                    comboBoxDocuments.Enabled = false;
                }
                else
                {
                    comboBoxDocuments.Enabled = true;
                }

                comboBoxDocuments.SelectedIndexChanged += new System.EventHandler(comboBoxDocuments_SelectedIndexChanged);
            }

            var doch = 
                this._document.GetHashCode();

            familySearchControl.SetuiApp(uiApp);
            familySearchControl.SetFamilyIdHash(filteredElementTypes);

            familySearchControl.SetDocument(uiApp.ActiveUIDocument.Document);

            catBrowser.changeTypeImagesWithAssemblies(false);
            catBrowser.Init(uiApp, this._document, categoryIds, filteredElementTypes, true);
            catBrowser.selectedItemChangedCallBack(new EventHandler(this.ItemSelectedEventHandler));
            catBrowser.treeAfterSelectCallBack(new EventHandler(this.TreeAfterSelectEventHandler));
        }

        ///<exclude/>
        public void buttonCloseVisible(bool visible)
        {
            buttonCancel.Visible = visible; 
        }

        public void buttonTypeNameConfigurationVisible(bool visible)
        {
            buttonTypeNameConfiguration.Visible = visible;
        }

        ///<exclude/>
        public void buttonOkVisible(bool visible)
        {
            buttonOK.Visible = visible; 
        }

        ///<exclude/>
        public void ShowKeepOldDimensionsCheckBox(bool visible) 
        { 
            checkBoxKeepOldDimensions.Visible = visible; 
        }

        /// <summary>
        /// Removes the keep-old-dimensions check box from cell (0,0) of the main layout and puts a
        /// new static document combo box there. It must run before Initialize or
        /// InitializeForSpecifiedFamilies, because those build the document table only when the
        /// combo box exists. Errors are ignored.
        /// </summary>
        public void ReplaceKeepOdlDimensionsWithDocumentCombobox()
        {
            try
            {
                this.tableLayoutPanelMain.Controls.Remove(this.checkBoxKeepOldDimensions);

                comboBoxDocuments = new ComboBox();
                comboBoxDocuments.Name = "comboBoxDocuments";
                this.tableLayoutPanelMain.Controls.Add(comboBoxDocuments, 0, 0);

                comboBoxDocuments.DropDownStyle = ComboBoxStyle.DropDownList;
                comboBoxDocuments.FormattingEnabled = true;
                comboBoxDocuments.IntegralHeight = false;
                comboBoxDocuments.Location = new Point(0, 0);
                comboBoxDocuments.Size = new Size(210, 21);
                comboBoxDocuments.Margin = new System.Windows.Forms.Padding(6, 3, 3, 3);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Switches the browsed document. The selected row's title and hash code are matched
        /// against the open documents, the first document matching both becomes _document, and both
        /// controls are reloaded. A row without a title falls back to the active document, and any
        /// exception closes the dialog.
        /// </summary>
        private void comboBoxDocuments_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboBoxDocuments != null)
            {
                if (comboBoxDocuments.Items.Count > 0 && this._uiApp != null)
                {
                    try
                    {
                        object o = comboBoxDocuments.SelectedItem;
                        string title = string.Empty;
                        int hashCode = 0;
                        if (o != null)
                        {
                            System.Data.DataRowView r = o as System.Data.DataRowView;
                            if (r != null)
                            {
                                title = (string)r[MCategoryBrowserConstants.ColumnName_Title];
                                hashCode = (int)r[MCategoryBrowserConstants.ColumnName_HashCode];
                            }
                        }

                        if (!string.IsNullOrEmpty(title))
                        {
                            foreach (Document doc in this._uiApp.Application.Documents)
                            {
                                if (doc.GetHashCode() == hashCode && doc.Title.Equals(title))
                                {
                                    this._document = doc;
                                    familySearchControl.SetDocument(this._document);
                                    this.RefreshBrowserWithNewDocument(doc);
                                    break;
                                }
                            }
                        }
                        else
                        {
                            if (this._uiApp != null && this._uiApp.ActiveUIDocument != null && this._uiApp.ActiveUIDocument.Document != null)
                            {
                                this._document = this._uiApp.ActiveUIDocument.Document;
                                familySearchControl.SetDocument(this._document);
                                RefreshBrowserWithNewDocument(this._document);
                            }
                        }
                    }
                    catch
                    {
                        this.Close();
                    }
                }
            }
        }


        public void SetBIDForm(Form bid)
        {
            _BIDForm = bid;
        }

        ///<exclude/>
        public void buttonEditFamilySetVisible(bool visible) 
        {
            buttonEditFamily.Visible = visible;
            // Edit Family stays disabled after being made visible until a selection handler
            // enables it.
            buttonEditFamily.Enabled = false;
        }

        ///<exclude/>
        public void buttonEditFamilyCallBack(EventHandler handler) 
        { 
            // Adds to the designer's buttonEditFamily_Click rather than replacing it, so both run,
            // the built-in handler first.
            buttonEditFamily.Click += handler; 
        }
        
        ///<exclude/>
        public void ExcludeCategoryFamilyHavingBuiltinParameter(ElementId catId, BuiltInParameter parameter, StorageType st, object parameterValue)
        {
            catBrowser.ExcludeCategoryFamilyHavingBuiltinParameter(catId, parameter, st, parameterValue);
        }

        ///<exclude/>
        public void IncludeOnlyCategoryFamilyHavingBuiltinParameter(ElementId catId, BuiltInParameter parameter, StorageType st, object parameterValue)
        {
            catBrowser.IncludeOnlyCategoryFamilyHavingBuiltinParameter(catId, parameter, st, parameterValue);
        }

        ///<exclude/>
        public void buttonOkCallBack(EventHandler handler) 
        { 
            // Handlers run in subscription order, so a handler added here runs after
            // okButton_Click. By then the form has either closed with DialogResult.OK or refused
            // to close because oneSelected is set and no single type is selected.
            buttonOK.Click += handler;
        }

        ///<exclude/>
        public void cbKeepOldDimensionsCallBack(EventHandler handler) 
        {
            // Runs after cbKeepOldDimensions_CheckedChanged, which has already updated the naming
            // button.
            this.checkBoxKeepOldDimensions.CheckedChanged += handler;
        }
        


        ///<exclude/>
        private void ItemSelectedEventHandler(object sender, System.EventArgs e)
        {
            // Recomputes the selection from the list view: both id fields are cleared first and
            // then refilled by item count. Load Type is enabled whenever something is selected and
            // the browsed document's title differs from the active document's.
            ListView listView = (ListView)sender;
            selectedElementId = null;
            selectedElementIds = null;

            if(listView.SelectedItems.Count > 0 && !this._document.Title.Equals(this._uiApp.ActiveUIDocument.Document.Title))
            {
                this.buttonLoadType.Enabled = true;
            }
            else
            {
                this.buttonLoadType.Enabled = false;
            }

            // A single item's Tag holds its ElementId. The naming button follows the check box, so
            // it stays disabled while keep old dimensions is unchecked.
            if (listView.SelectedItems.Count == 1)
            {
                selectedElementId = (ElementId)(listView.SelectedItems[0]).Tag;
                buttonOK.Enabled = true;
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
            else if(listView.SelectedItems.Count > 1)
            {
                // With several items only selectedElementIds is filled and selectedElementId stays
                // null, which sends LoadOrPromptToPlaceFamilySymbol to batch loading. The naming
                // button keeps whatever state it had.
                buttonOK.Enabled = true;
                buttonEditFamily.Enabled = true;

                selectedElementIds = new List<ElementId>();
                foreach (System.Windows.Forms.ListViewItem item in listView.SelectedItems)
                {
                    // An item whose Tag is not an ElementId throws on the cast and is skipped.
                    try
                    {                        
                        selectedElementIds.Add((ElementId)(item.Tag));
                    }
                    catch
                    {
                    }
                }
            }
            else
            {
                // No selection disables OK and Edit Family and leaves the naming button as it was.
                buttonOK.Enabled = false;
                buttonEditFamily.Enabled = false;
            }
        }
        
        
        ///<exclude/>
        private void TreeAfterSelectEventHandler(object sender, System.EventArgs e)
        {
            // Here Load Type depends only on the document comparison, so it is enabled for any
            // tree node while another document is browsed.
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
                // Only a node tagged with TreeNodeTagInfo whose TypeId is a FamilySymbol in
                // _document sets selectedElementId and enables the buttons. Other nodes throw on
                // the cast or fail the check, and either way the previous selection and button
                // states stay. selectedElementIds is never touched here.
                ElementId typeId = ((TreeNodeTagInfo)((TreeView)sender).SelectedNode.Tag).TypeId;
                if (typeId != null && ElementUtils.CollectorUtils.GetElement(this._document, typeId) is FamilySymbol)
                {
                    selectedElementId = typeId;
                    this.buttonEditFamily.Enabled = true;
                    if (!this._document.Title.Equals(this._uiApp.ActiveUIDocument.Document.Title))
                    {
                        this.buttonLoadType.Enabled = true;
                    }
                    this.buttonOK.Enabled = true;
                }                
            }
            catch
            {
            }
        }
            
        ///<exclude/>
        private void okButton_Click(object sender, EventArgs e)
        {
            // With oneSelected, a null selectedElementId keeps the dialog open and shows a
            // message. This also blocks a multi-selection, whose ids are held in
            // selectedElementIds.
            if (oneSelected && this.SelectedElementId == null)
            {
                MessageBoxUtilities.ShowMessage("messageSelectOneElement", MessageBoxIcon.Information);
                return;
            }

            this.DialogResult = DialogResult.OK;
            this.Close();
            // The parent is closed after this dialog so that both go away together.
            if (_BIDForm != null)
            {
                _BIDForm.Close();
            }
        }

        
        ///<exclude/>
        private void SetPosition()
        {
            // A saved X of zero counts as no saved geometry, so the first dialog opens at
            // (100,100) with its designer size; a dialog closed exactly at X = 0 is treated the
            // same way. Otherwise location, size and splitter position come from the static
            // fields.
            if (MElementTypeBrowserForm.locationX != 0)
            {
                this.Location = new Point(MElementTypeBrowserForm.locationX, MElementTypeBrowserForm.locationY);
                this.Size = new System.Drawing.Size(MElementTypeBrowserForm.formWidth, MElementTypeBrowserForm.formHeight);
                catBrowser.setSplitterDistance(MElementTypeBrowserForm.splitterDistance);
            }
            else
            {
                this.Location = new Point(100,100);
            }
        }

        ///<exclude/>
        private void Form2_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Saves the geometry into the static fields on every close, whatever the reason, for
            // the next SetPosition.
            MElementTypeBrowserForm.locationX = this.Location.X;
            MElementTypeBrowserForm.locationY = this.Location.Y;
            MElementTypeBrowserForm.formHeight = this.Height;
            MElementTypeBrowserForm.formWidth = this.Width;
            MElementTypeBrowserForm.splitterDistance = catBrowser.getSplitterDistance();
        }

        ///<exclude/>
        private void cbKeepOldDimensions_CheckedChanged(object sender, EventArgs e)
        {
            // Checking the box re-enables naming only while a single type is selected; unchecking
            // always disables it.
            if (((CheckBox)sender).Checked)
            {
                if(selectedElementId != null)
                {
                    buttonTypeNameConfiguration.Enabled = true;
                }
            }
            else
            {
                buttonTypeNameConfiguration.Enabled = false;
            }
        }

        ///<exclude/>
        public static void FillCategories(Document oDocument, ref HashSet<ElementId> familyHash, HashSet<BuiltInCategory> predefinedCategories = null, List<int> excludeCategories = null)
        {
            // Builds the set of category ids the browser offers. familyHash is replaced by a new
            // set, so whatever the caller passed in is discarded. A fixed list of built-in
            // categories is gathered and the categories in excludeCategories are removed. The
            // result is then either the whole list or its intersection with predefinedCategories.
            Categories categories = oDocument.Settings.Categories;
            Category category = null;

            familyHash = new HashSet<ElementId>();

            HashSet<ElementId> tempHash = new HashSet<ElementId>();

            category = categories.get_Item(BuiltInCategory.OST_DuctTerminal);
            tempHash.Add(category.Id);

            category = categories.get_Item(BuiltInCategory.OST_DecalElement);
            tempHash.Add(category.Id);

            category = categories.get_Item(BuiltInCategory.OST_CableTrayFitting);
            tempHash.Add(category.Id);

            category = categories.get_Item(BuiltInCategory.OST_Casework);
            tempHash.Add(category.Id);

            category = categories.get_Item(BuiltInCategory.OST_Columns);
            tempHash.Add(category.Id);

            category = categories.get_Item(BuiltInCategory.OST_CommunicationDevices);
            tempHash.Add(category.Id);

            category = categories.get_Item(BuiltInCategory.OST_ConduitFitting);
            tempHash.Add(category.Id);

            category = categories.get_Item(BuiltInCategory.OST_DataDevices);
            tempHash.Add(category.Id);

            category = categories.get_Item(BuiltInCategory.OST_Doors);
            tempHash.Add(category.Id);

            category = categories.get_Item(BuiltInCategory.OST_DuctAccessory);
            tempHash.Add(category.Id);

            category = categories.get_Item(BuiltInCategory.OST_DuctFitting);
            tempHash.Add(category.Id);

            category = categories.get_Item(BuiltInCategory.OST_ElectricalEquipment);
            tempHash.Add(category.Id);

            category = categories.get_Item(BuiltInCategory.OST_ElectricalFixtures);
            tempHash.Add(category.Id);

            category = categories.get_Item(BuiltInCategory.OST_Entourage);
            tempHash.Add(category.Id);

            category = categories.get_Item(BuiltInCategory.OST_FireAlarmDevices);
            tempHash.Add(category.Id);

            category = categories.get_Item(BuiltInCategory.OST_Furniture);
            tempHash.Add(category.Id);

            category = categories.get_Item(BuiltInCategory.OST_FurnitureSystems);
            tempHash.Add(category.Id);

            category = categories.get_Item(BuiltInCategory.OST_GenericModel);
            tempHash.Add(category.Id);

            category = categories.get_Item(BuiltInCategory.OST_LightingDevices);
            tempHash.Add(category.Id);

            category = categories.get_Item(BuiltInCategory.OST_LightingFixtures);
            tempHash.Add(category.Id);

            category = categories.get_Item(BuiltInCategory.OST_Mass);
            tempHash.Add(category.Id);

            category = categories.get_Item(BuiltInCategory.OST_MechanicalEquipment);
            tempHash.Add(category.Id);

            category = categories.get_Item(BuiltInCategory.OST_NurseCallDevices);
            tempHash.Add(category.Id);

            category = categories.get_Item(BuiltInCategory.OST_Parking);
            tempHash.Add(category.Id);

            category = categories.get_Item(BuiltInCategory.OST_PipeAccessory);
            tempHash.Add(category.Id);

            category = categories.get_Item(BuiltInCategory.OST_PipeFitting);
            tempHash.Add(category.Id);

            category = categories.get_Item(BuiltInCategory.OST_Planting);
            tempHash.Add(category.Id);

            category = categories.get_Item(BuiltInCategory.OST_PlumbingFixtures);
            tempHash.Add(category.Id);

            category = categories.get_Item(BuiltInCategory.OST_SecurityDevices);
            tempHash.Add(category.Id);

            category = categories.get_Item(BuiltInCategory.OST_Site);
            tempHash.Add(category.Id);

            category = categories.get_Item(BuiltInCategory.OST_SpecialityEquipment);
            tempHash.Add(category.Id);

            category = categories.get_Item(BuiltInCategory.OST_Sprinklers);
            tempHash.Add(category.Id);

            category = categories.get_Item(BuiltInCategory.OST_StructuralColumns);
            tempHash.Add(category.Id);

            category = categories.get_Item(BuiltInCategory.OST_StructConnections);
            tempHash.Add(category.Id);

            category = categories.get_Item(BuiltInCategory.OST_StructuralFoundation);
            tempHash.Add(category.Id);

            category = categories.get_Item(BuiltInCategory.OST_StructuralFraming);
            tempHash.Add(category.Id);

            category = categories.get_Item(BuiltInCategory.OST_StructuralStiffener);
            tempHash.Add(category.Id);

            category = categories.get_Item(BuiltInCategory.OST_TelephoneDevices);
            tempHash.Add(category.Id);

            category = categories.get_Item(BuiltInCategory.OST_Windows);
            tempHash.Add(category.Id);

            // These two entries are added inside a try, so if the truss lookup fails, neither is
            // added and the earlier categories stay.
            try
            {
                category = categories.get_Item(BuiltInCategory.OST_StructuralTruss);
                tempHash.Add(category.Id);

                tempHash.Add(ElementIdWrapper.Create(-2009600));
            }
            catch
            {
            }
            




            // Excluded categories are removed by their integer id; ids not in the list leave it
            // unchanged.
            if (excludeCategories != null)
            {
                foreach (int cat in excludeCategories)
                {
                    try
                    {
                        tempHash.Remove(ElementIdWrapper.Create(cat));
                    }
                    catch
                    {
                    }
                }
            }

            // A null or empty predefined set means the full list is used as is.
            if (predefinedCategories == null || (predefinedCategories != null && predefinedCategories.Count == 0))
            {
                familyHash = tempHash;
            }
            else
            {
                // Each predefined category is kept only if it is in the gathered list. The id
                // -2009600 is also accepted when the lookup does not find it in the list, by
                // comparing the enum value itself.
                foreach (BuiltInCategory bc in predefinedCategories)
                {
                    try
                    {
                        category = categories.get_Item(bc);
                        if (category != null && category.Id != null && tempHash.Contains(category.Id))
                        {
                            if (!familyHash.Contains(category.Id))
                            {
                                familyHash.Add(category.Id);
                            }
                        }
                        else if ((long)bc == -2009600)
                        {
                            familyHash.Add(ElementIdWrapper.Create(-2009600));
                        }
                    }
                    catch
                    {

                    }
                }

                // Checked after the loop: only when no predefined category is kept does
                // familyHash become the full list itself. For predefined {A, B}, with A missing
                // from the list and B present, the result is just B.
                if (familyHash == null || (familyHash != null && familyHash.Count == 0))
                {
                    familyHash = tempHash;
                }
            }
        }



        ///<exclude/>
        private void buttonEditFamily_Click(object sender, EventArgs e)
        {            
            // Deletes earlier .rfa copies first. It then opens the selected type's family for
            // editing, saves it under the family name plus .rfa in the application data folder,
            // closes the background family document without saving, and opens the saved copy in
            // the UI. Nothing happens unless the selected id refers to a FamilySymbol.
            TryToDeleteAllRfaFilesInAppDataFolder();

            if (selectedElementId != null && ElementUtils.CollectorUtils.GetElement(_document, selectedElementId) is FamilySymbol selectedFs)
            {
                Family fam = selectedFs.Family;
                Document oDocumentOpened = null;
                try
                {
                    oDocumentOpened = _document.EditFamily(fam);
                    string path2Save = LanmeNo.Utilities.AppDomainUtils.ApplicationData.GetFileName(fam.Name+".rfa", true);
                    oDocumentOpened.SaveAs(path2Save);
                    oDocumentOpened.Close(false);
                    oDocumentOpened = null;
                    _uiApp.OpenAndActivateDocument(path2Save);
                }
                catch (System.Exception ee)
                {
                    if (oDocumentOpened != null)
                    {
                        oDocumentOpened.Close(false);
                    }
                    // On failure the message depends on the family's state: not editable first,
                    // then in-place, otherwise a generic cannot-edit warning. The exception text
                    // itself is not shown.
                    string Caption = Localization.GetString("messageBoxCaptionMessage");
                    if(!fam.IsEditable)
                    {
                        System.Windows.Forms.MessageBox.Show(Localization.GetString("messageFamilyIsNotEditable"), Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else
                    {
                        if (fam.IsInPlace)
                        {
                            System.Windows.Forms.MessageBox.Show(Localization.GetString("messageFamilyEditIsInPlace"), Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        else
                        {
                            System.Windows.Forms.MessageBox.Show(Localization.GetString("messageCantEditFamily"), Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Targets the folder under the roaming application data folder named by product and
        /// sub-product, each read from configuration with the resource strings as defaults.
        /// Read-only files are made writable before deletion. Any file that still fails to delete
        /// is skipped, and a missing folder does nothing.
        /// </summary>
        private void TryToDeleteAllRfaFilesInAppDataFolder()
        {
            string folderPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);

            string product = Properties.Resources.ApplicationData_ProductG15;
            string subProduct = Properties.Resources.ApplicationData_SubProductG15;

            string appKeepProductG15 = AppDomainUtils.ConfigAppDomain.GetValue("ApplicationData_ProductG15", product);
            string appKeepSubProductG15 = AppDomainUtils.ConfigAppDomain.GetValue("ApplicationData_SubProductG15", subProduct);

            string subFolder1 = Path.Combine(appKeepProductG15, appKeepSubProductG15);
            string folder = Path.Combine(folderPath, subFolder1);

            if (Directory.Exists(folder))
            {
                try
                {
                    foreach (string filePath in Directory.GetFiles(folder, "*.rfa"))
                    {
                        if (!string.IsNullOrEmpty(filePath) && File.Exists(filePath))
                        {
                            FileInfo fi = new FileInfo(filePath);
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
                            File.Delete(filePath);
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
        /// Starts a process for the path passed as the state object.
        /// </summary>
        private static void OpenFamily(Object stateInfo)
        {
            Process.Start((string)stateInfo);
        }

        /// <summary>
        /// Closes without setting DialogResult.OK and closes the parent form too.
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
        /// Finds the naming target from the single selected id. An instance contributes its symbol,
        /// a symbol is used directly, and any other element leaves fs null for the naming
        /// controller. The result is stored in _cbc.ntn.
        /// </summary>
        private void buttonTypeNameConfiguration_Click(object sender, EventArgs e)
        {
            Element el = ElementUtils.CollectorUtils.GetElement(this._document, this.selectedElementId);
            FamilySymbol fs = null;
            if (el is FamilyInstance)
            {
                fs = ((FamilyInstance)el).Symbol;
            }
            else if(el is FamilySymbol)
            {
                fs = ((FamilySymbol)el);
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

        public void OpenHelp(object sender, HelpEventArgs hlpevent)
        {
            AppDomainUtils.ConfigAppDomain.ShowHelp();
        }

        /// <summary>
        /// Drag-drop placement is wired only when the flag was set before showing. Load Type starts
        /// disabled until a selection handler finds that another document is being browsed.
        /// </summary>
        private void CategoryBrowserForm_Load(object sender, EventArgs e)
        {
            exitCode = string.Empty;
            if (this.EnableDragDropWithSymbolPlace)
            {
                this.catBrowser.DragDropEvent += new System.EventHandler(this.catBrowser_DragDropEvent);
            }
            this.buttonLoadType.Enabled = false;
        }

        private void catBrowser_DragDropEvent(object sender, EventArgs e)
        {
            // Dropping a type loads it if needed and then asks to place it.
            LoadOrPromptToPlaceFamilySymbol(true);
        }

        private void buttonLoadType_Click(object sender, EventArgs e)
        {
            // The button loads the selection into the active document without starting placement.
            LoadOrPromptToPlaceFamilySymbol(false);
        }

        /// <summary>
        /// Handles either one selected type or a multi-selection. For one type from a non-active
        /// document, its family is opened, loaded into the active document, and the type with the
        /// same name is looked up in the loaded family; placement is requested only if promtToPlace
        /// is set. For several types, each family is loaded into the active document behind a
        /// progress display, and no placement follows.
        /// </summary>
        private void LoadOrPromptToPlaceFamilySymbol(bool promtToPlace = true)
        {
            if (this.selectedElementId != null)
            {
                try
                {
                    if (this._uiApp != null && this._uiApp!= null && this._uiApp.ActiveUIDocument != null && this._uiApp.ActiveUIDocument.Document != null && !this._uiApp.ActiveUIDocument.Document.IsFamilyDocument)
                    {
                        Element el = ElementUtils.CollectorUtils.GetElement(this._document, this.selectedElementId);
                        if (el != null)
                        {
                            Document oDocumentOpened = null;
                            FamilySymbol fs = el as FamilySymbol;

                            if (fs != null)
                            {
                                String elName = fs.Name;
                                // Titles decide whether the type is already in the active
                                // document; when they match, fs stays the original symbol and can
                                // be placed directly.
                                if (!this._document.Title.Equals(this._uiApp.ActiveUIDocument.Document.Title))
                                {
                                    try
                                    {
                                        oDocumentOpened = this._document.EditFamily(fs.Family);
                                        Family loadedFam = oDocumentOpened.LoadFamily(this._uiApp.ActiveUIDocument.Document);
                                        fs = null;
                                        // The loaded family's types are scanned by name. If
                                        // several match the last one wins, and if none matches fs
                                        // stays null and nothing is placed.
                                        foreach (FamilySymbol f in loadedFam.Symbols())
                                        {
                                            if (f != null)
                                            {
                                                if (f.Name.Equals(elName))
                                                {
                                                    fs = f;
                                                }
                                            }
                                        }
                                        oDocumentOpened.Close(false);
                                    }
                                    catch (System.Exception ee)
                                    {
                                        // A failure can show up to three warnings: not editable,
                                        // in-place, and always the exception message. Setting fs
                                        // to null afterwards stops placement.
                                        string componentName = AppDomainUtils.ConfigAppDomain.GetComponentName();
                                        if (!fs.Family.IsEditable)
                                        {
                                            System.Windows.Forms.MessageBox.Show(Localization.GetString("messageFamilyIsNotEditable"), componentName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        }
                                        if (fs.Family.IsInPlace)
                                        {
                                            System.Windows.Forms.MessageBox.Show(Localization.GetString("messageFamilyEditIsInPlace"), componentName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        }
                                        // EditFamily throws for non-editable and in-place families, so the family
                                        // document is open only when the failure came later.
                                        if (oDocumentOpened != null)
                                        {
                                            oDocumentOpened.Close(false);
                                        }
                                        System.Windows.Forms.MessageBox.Show(ee.Message, componentName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        fs = null;
                                    }
                                }

                                // & evaluates both operands, but for two bools the result equals
                                // &&. fs is null here after a failed or unmatched load.
                                if (fs != null & promtToPlace)
                                {
                                    try
                                    {
                                        // The placement request is posted to the active UI
                                        // document rather than carried out inside this handler.
                                        this._uiApp.ActiveUIDocument.PostRequestForElementTypePlacement(fs);
                                    }
                                    catch (Exception ee)
                                    {
                                        MessageBox.Show(ee.Message, AppDomainUtils.ConfigAppDomain.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    }
                                }
                                
                            }
                        }
                    }
                    else if (this._uiApp != null 
                        && this._uiApp != null 
                        && this._uiApp.ActiveUIDocument != null 
                        && this._uiApp.ActiveUIDocument.Document != null 
                        && this._uiApp.ActiveUIDocument.Document.IsFamilyDocument)
                    {
                        MessageBox.Show(Localization.GetString("messageDragDropIsDisabledInFamilyDocument"), AppDomainUtils.ConfigAppDomain.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        // With no active document the user is told and the dialog closes.
                        MessageBox.Show(Localization.GetString("messageNoActiveDocument"), AppDomainUtils.ConfigAppDomain.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        this.Close();
                    }
                }
                catch
                {
                }
            }
            else if(this.selectedElementIds != null && this.selectedElementIds.Count > 0)
            {
                try
                {
                    if (this._uiApp != null && this._uiApp != null && this._uiApp.ActiveUIDocument != null && this._uiApp.ActiveUIDocument.Document != null)
                    {
                        // Batch loading happens only when another document is browsed. If the
                        // active document itself is browsed, a multi-selection does nothing here.
                        if (!this._document.Title.Equals(this._uiApp.ActiveUIDocument.Document.Title))
                        {
                            // If the Active Document is different than the Current loaded document

                            Progress.Show(true,false);
                            // The marquee style is used because progress shows only as a running
                            // label such as "Loading 2/5, TypeName". count starts at 1 and
                            // advances for every id, including ids whose element is no longer
                            // found.
                            Progress.ProgressMargue();
                            int total = this.selectedElementIds.Count;
                            int count = 1;

                            List<string> elementsCouldNotBeLoaded = new List<string>();

                            foreach (ElementId elId in this.selectedElementIds)
                            {
                                if (elId != null)
                                {
                                    Element el = ElementUtils.CollectorUtils.GetElement(this._document, elId);
                                    if (el is FamilySymbol)
                                    {
                                        Document oDocumentOpened = null;
                                        FamilySymbol fs = el as FamilySymbol;
                                        Progress.SetComment(string.Format("Loading {0}/{1}, {2}", count, total, fs.Name));
                                        count++;
                                        // Each family is opened, loaded into the active document
                                        // and closed without saving. A failure is recorded as
                                        // "Family : Type - message" and does not stop the loop.
                                        try
                                        {
                                            oDocumentOpened = this._document.EditFamily(fs.Family);
                                            oDocumentOpened.LoadFamily(this._uiApp.ActiveUIDocument.Document);
                                            oDocumentOpened.Close(false);
                                        }
                                        catch (System.Exception ee)
                                        {
                                            elementsCouldNotBeLoaded.Add(fs.Family.Name + " : " + fs.Name + " - " + ee.Message);
                                            if (oDocumentOpened != null)
                                            {
                                                oDocumentOpened.Close(false);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        Progress.SetComment(string.Format("Loading {0}/{1}, {2}", count, total, ""));
                                        count++;
                                    }
                                }
                            }


                            if (Progress.IsShown)
                            {
                                Progress.Hide();
                            }


                            // Failed entries are appended to the localized header, each followed
                            // by a newline, and shown in one message.
                            if (elementsCouldNotBeLoaded != null && elementsCouldNotBeLoaded.Count > 0)
                            {
                                string msg = Localization.GetString("messageNotLoadedTypes");
                                foreach (string st in elementsCouldNotBeLoaded)
                                {
                                    msg += (st + "\n");
                                }
                                MessageBox.Show(msg, AppDomainUtils.ConfigAppDomain.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                        }
                    }
                }
                catch
                {
                    // Any unexpected error still hides the progress display; nothing else is
                    // reported.
                    if (Progress.IsShown)
                    {
                        Progress.Hide();
                    }
                }
            }
        }

        public void SetReselectLeavesForWindowsCase(bool p)
        {
            this.catBrowser.SetReselectLeavesForWindowsCase(p);
        }

        /// <summary>
        /// Adds a newly opened document to the table and rebinds the combo box, keeping the
        /// previously selected index because new rows go to the end. CheckIfDataTableContainsEntry
        /// creates the table if it is missing, so rows can be added afterwards. The box is enabled
        /// once it lists two or more documents.
        /// </summary>
        public void AddNewDocumentToComboxDocuments(string title, int curHashCode)
        {
            if (!CheckIfDataTableContainsEntry(title, curHashCode))
            {
                int index = 0;
                if (comboBoxDocuments != null)
                {
                    if (comboBoxDocuments.Items != null && comboBoxDocuments.Items.Count > 0)
                    {
                        if (comboBoxDocuments.SelectedIndex > -1)
                        {
                            index = comboBoxDocuments.SelectedIndex;
                        }
                    }
                }

                System.Data.DataRow row = DTApplicationDocuments.NewRow();
                row[MCategoryBrowserConstants.ColumnName_Title] = title;
                row[MCategoryBrowserConstants.ColumnName_HashCode] = curHashCode;
                DTApplicationDocuments.Rows.Add(row);

                comboBoxDocuments.DataSource = DTApplicationDocuments.DefaultView;
                comboBoxDocuments.DisplayMember = MCategoryBrowserConstants.ColumnName_Title;
                comboBoxDocuments.ValueMember = MCategoryBrowserConstants.ColumnName_HashCode;
                comboBoxDocuments.SelectedIndex = index;
                if (comboBoxDocuments.Items.Count > 1)
                {
                    comboBoxDocuments.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Matches a row on both title and hash code. As a side effect it creates an empty table
        /// when none exists, so callers such as AddNewDocumentToComboxDocuments can add rows right
        /// after.
        /// </summary>
        private bool CheckIfDataTableContainsEntry(string title, int curHashCode)
        {
            bool ret = false;
            if (DTApplicationDocuments != null && DTApplicationDocuments.Rows != null && DTApplicationDocuments.Rows.Count > 0)
            {
                foreach (System.Data.DataRow dr in DTApplicationDocuments.Rows)
                {
                    try
                    {
                        if (dr[MCategoryBrowserConstants.ColumnName_Title].Equals(title) && (int)dr[MCategoryBrowserConstants.ColumnName_HashCode] == curHashCode)
                        {
                            ret = true;
                            break;
                        }
                    }
                    catch
                    {
                    }
                }
            }

            if(DTApplicationDocuments == null)
            {
                this.InitializeDTApplicationDocumentsTable();
            }
            return ret;
        }

        /// <summary>
        /// Removes the row matching title and hash code, then restores the selection. If the
        /// removed row was selected, the active document's row is chosen; otherwise the selection
        /// stays on the same document. Removing the last row closes the dialog.
        /// </summary>
        public void RemoveDocumentFromComboBoxDocuments(string title, int docHashCode)
        {
            if (DTApplicationDocuments != null && DTApplicationDocuments.Rows != null && DTApplicationDocuments.Rows.Count > 0)
            {
                System.Data.DataRow row = null;
                bool isItCurrentIndex = false;
                int countToRemoveIndex = -1;
                foreach (System.Data.DataRow dr in DTApplicationDocuments.Rows)
                {
                    countToRemoveIndex++;
                    try
                    {
                        if (dr[MCategoryBrowserConstants.ColumnName_Title].Equals(title) && (int)dr[MCategoryBrowserConstants.ColumnName_HashCode] == docHashCode)
                        {
                            row = dr;
                            break;
                        }
                    }
                    catch
                    {
                    }
                }

                // countToRemoveIndex is the removed row's position. If no row matched, row stays
                // null and nothing below changes.
                if(countToRemoveIndex < 0)
                {
                    countToRemoveIndex = 0;
                }

                int selectIndex = comboBoxDocuments.SelectedIndex;
                object selectedItem = comboBoxDocuments.SelectedItem;
                if (selectedItem != null)
                {
                    System.Data.DataRowView r = selectedItem as System.Data.DataRowView;
                    if (r != null)
                    {
                        if (r[MCategoryBrowserConstants.ColumnName_Title].Equals(title) && (int)r[MCategoryBrowserConstants.ColumnName_HashCode] == docHashCode)
                        {
                            isItCurrentIndex = true;
                        }
                    }
                }

                if(row != null)
                {
                    DTApplicationDocuments.Rows.Remove(row);

                    if (DTApplicationDocuments.Rows.Count > 0)
                    {
                        comboBoxDocuments.DataSource = DTApplicationDocuments.DefaultView;
                        comboBoxDocuments.DisplayMember = MCategoryBrowserConstants.ColumnName_Title;
                        comboBoxDocuments.ValueMember = MCategoryBrowserConstants.ColumnName_HashCode;

                        if (isItCurrentIndex)
                        {
                            try
                            {
                                // Searches for the active document's row; if none matches, the
                                // loop ends on the last row, so indexCount selects the last
                                // document.
                                int indexCount = -1;
                                foreach (System.Data.DataRow dr in DTApplicationDocuments.Rows)
                                {
                                    indexCount++;
                                    try
                                    {
                                        if (dr[MCategoryBrowserConstants.ColumnName_Title].Equals(this._uiApp.ActiveUIDocument.Document.Title) && (int)dr[MCategoryBrowserConstants.ColumnName_HashCode] == this._uiApp.ActiveUIDocument.Document.GetHashCode())
                                        {
                                            break;
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                                // When the index changes, the SelectedIndexChanged handler
                                // attached during Initialize reloads the browser for the newly
                                // selected document.
                                comboBoxDocuments.SelectedIndex = indexCount;
                            }
                            catch
                            {
                                comboBoxDocuments.SelectedIndex = 0;
                            }
                        }
                        else
                        {
                            // The selected document keeps its index when the removed row came
                            // after it and moves down by one when the removed row came before it.
                            // With index 2 selected, removing row 3 keeps 2, while removing row 0
                            // selects 1, which is the same document.
                            if(countToRemoveIndex > selectIndex)
                            {
                                comboBoxDocuments.SelectedIndex = selectIndex;
                            }
                            else if(selectIndex - 1 >= 0)
                            {
                                comboBoxDocuments.SelectedIndex = selectIndex - 1;
                            }
                            else
                            {
                                comboBoxDocuments.SelectedIndex = 0;
                            }
                            
                        }

                        if (comboBoxDocuments.Items.Count > 1)
                        {
                            comboBoxDocuments.Enabled = true;
                        }
                        else
                        {
                            comboBoxDocuments.Enabled = false;
                        }
                    }
                    else
                    {
                        this.Close();
                    }
                }
            }
            
           
        }

        /// <summary>
        /// Renames by hash code alone: the first row with that hash gets the new title if it
        /// differs. The combo box is rebound with its previous index only when a title actually
        /// changed. Errors outside the per-row checks, such as a missing table, show a localized
        /// error message.
        /// </summary>
        public void RenameDocumentInDTApplicationDocumentsTable(string newTitle, int hashcode)
        {
            try
            {
                bool isFound = false;

                foreach (System.Data.DataRow dr in DTApplicationDocuments.Rows)
                {
                    try
                    {
                        if ((int)dr[MCategoryBrowserConstants.ColumnName_HashCode] == hashcode)
                        {
                            if (!dr[MCategoryBrowserConstants.ColumnName_Title].Equals(newTitle))
                            {
                                isFound = true;
                                dr[MCategoryBrowserConstants.ColumnName_Title] = newTitle;
                            }
                            break;
                        }
                    }
                    catch
                    {
                    }
                }

                if (isFound && comboBoxDocuments != null && comboBoxDocuments.Items != null && comboBoxDocuments.Items.Count > 0)
                {
                    int selectIndex = comboBoxDocuments.SelectedIndex;

                    comboBoxDocuments.DataSource = DTApplicationDocuments.DefaultView;
                    comboBoxDocuments.DisplayMember = MCategoryBrowserConstants.ColumnName_Title;
                    comboBoxDocuments.ValueMember = MCategoryBrowserConstants.ColumnName_HashCode;

                    try
                    {
                        comboBoxDocuments.SelectedIndex = selectIndex;
                    }
                    catch
                    {
                    }
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show(string.Format(Localization.GetString("messageRenamingError"), ex.Message), AppDomainUtils.ConfigAppDomain.GetComponentDisplayName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            
        }

        /// <summary>
        /// Lets the list view hold several selected items, which enables the multi-selection path
        /// in ItemSelectedEventHandler and batch loading in LoadOrPromptToPlaceFamilySymbol.
        /// </summary>
        internal void EnableMultiSelction()
        {
            this.catBrowser.ListViewImages.MultiSelect = true;
        }
    }
}
