/*
 * A Windows Forms dialog that lists element types by category for one open document, narrows the
 * families with a search control, and then returns the user's choice or acts on it. One of the
 * Initialize methods sets the application, the family ids the search control may see, and the
 * browser control's callbacks. After that, the list and tree handlers keep selectedElementId (one
 * item) or selectedElementIds (several items) and the button states in step. When a document combo
 * box has been created beforehand, it lists the open documents by title and hash code, and
 * changing its selection re-points _document and rebuilds the browser from that document's
 * categories. Edit Family saves a copy of the family to the application data folder and opens it,
 * while Load Type or a drop copies or loads the chosen types into the active document and asks for
 * a single type to be placed. Static fields carry the window position, size and splitter between
 * openings.
 */
#define DESKTOP
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;

using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using LanmeNo.Common.Excecutors.AppDomainBasedStatic;
using LanmeNo.ElementUtils;
using LanmeNo.ProgressBar;
using LanmeNo.Revit.Extentions.Common.Controls;
using LanmeNo.Utilities;
using LanmeNo.Utilities.AppDomainUtils;
using LanmeNo.Utilities.Extensions;

using Ac.Mui;

namespace LanmeNo.Revit.Extentions.Forms
{
  public partial class MCategoryBrowserForm : Form, Utilities.IF1Help
  {
    /// <summary>
    /// Signature the search control calls back with: the matching family ids, the request that
    /// produced them, and whether an empty result should be reported to the user.
    /// </summary>
    private delegate void FoundFamilies(HashSet<ElementId> filteredFamilies, MSearchRequestManager searchRequest, bool showMessage);

    #region Public properties
    /// <summary>
    /// Filled only when several list items are selected; it is null after a single selection or
    /// none, so callers test both properties.
    /// </summary>
    public List<ElementId> SelectedElementIds
    {
      get { return selectedElementIds; }
    }

    /// <summary>
    /// Set by a single list selection or by picking a family-symbol node in the tree. It is null
    /// when several items are selected, which is how LoadOrPromptToPlaceFamilySymbol tells the two
    /// modes apart.
    /// </summary>
    public ElementId SelectedElementId
    {
      get
      {
        return selectedElementId;
      }
    }

    /// <summary>
    /// Shows the type-name dialog from buttonTypeNameConfiguration_Click; its result is written to
    /// the controller passed in through SetCBC or through the cbc Initialize overload.
    /// </summary>
    public ITypeNamingController TypeNamingController = new TypeNamingDefaultController(true);
    /// <summary>
    /// Reset to empty each time the form loads.
    /// </summary>
    public string exitCode = string.Empty;
    /// <summary>
    /// Computes the category set for a document picked in the document combo box. It defaults to
    /// GetCategoriesHash, so the full category list is used unless a caller swaps in a narrower
    /// function before documents are switched.
    /// </summary>
    public Func<Document, HashSet<ElementId>> DocumentChangedGetCategoriesHash = (document) => GetCategoriesHash(document);

    /// <summary>
    /// Applied to each family while category ids are turned into family ids; the default accepts
    /// every family. In this class it narrows only the search control's family set, not the
    /// category ids handed to catBrowser.
    /// </summary>
    public Predicate<Autodesk.Revit.DB.Family> AdditionalFamilyFilter = (family) => true;
    #endregion

    #region Private fields

    // Form Position static variables
    private static int locationX;
    /// <summary>
    /// Static, so the geometry of the last closed form is shared by every instance in the session;
    /// written in Form2_FormClosing and read back by SetPosition.
    /// </summary>
    private static int locationY;
    private static int formHeight;
    private static int formWidth;
    /// <summary>
    /// Splitter position of catBrowser, restored only together with the saved location and size.
    /// </summary>
    private static int splitterDistance;
    /// <summary>
    /// Static and public: null until ReplaceKeepOdlDimensionsWithDocumentCombobox creates it, and
    /// then shared by every instance of the form. Initialize fills it only when it already exists,
    /// so that call must come first for a document list to appear.
    /// </summary>
    public static ComboBox comboBoxDocuments;

    private UIApplication _uiApp;
    /// <summary>
    /// The document whose types are browsed. It can differ from the active document, and that
    /// difference is what enables Load Type and the copy or load paths.
    /// </summary>
    private Document _document;

    /// <summary>
    /// selectedElementId and selectedElementIds are cleared together on every list selection
    /// change, and at most one of them is set afterwards.
    /// </summary>
    private ElementId selectedElementId = null;
    private List<ElementId> selectedElementIds = null;
    /// <summary>
    /// Parent form, closed together with this one on OK and Cancel.
    /// </summary>
    private Form _BIDForm = null;
    private List<int> _selectedElementsIds = null;
    /// <summary>
    /// Receives the type-naming result in buttonTypeNameConfiguration_Click, so it must be set
    /// before that button is pressed.
    /// </summary>
    private CategoryBrowserController _cbc = null;

    public List<Element> intialSelectedElementsForTypeChange = null;
    #endregion
    /// <summary>
    /// Read once in CategoryBrowserForm_Load, so it must be set before the form is shown for
    /// drag-drop to reach the load-and-place path.
    /// </summary>
    public bool EnableDragDropWithSymbolPlace;
    /// <summary>
    /// When true, OK is refused unless a single type is selected; a multi-selection leaves
    /// SelectedElementId null and is rejected.
    /// </summary>
    public bool oneSelected;

    /// <summary>
    /// Backs the document combo box with one row per open document, holding its title and its
    /// GetHashCode value. Row order is the order shown in the combo, and the pair of values
    /// together identifies a document in every lookup except renaming.
    /// </summary>
    public DataTable DTApplicationDocuments;
    public MCategoryBrowserForm()
    {
      InitializeComponent();

      // Localization and search wiring are skipped in the designer, where DesignMode is true; at
      // run time F1 is routed to OpenHelp.
      if (!(DesignMode))
      {
        Ac.Mui.Localization.SetControlsText(this);
        InitializeSearchComponent();
        HelpRequested += new HelpEventHandler(OpenHelp);
      }
    }

    public void InitializeSearchComponent()
    {
      // Default conditions and types are set first, then search results are routed to
      // FoundFamiliesCallBack.
      familySearchControl.InitializeDefaultSearchCondition();
      familySearchControl.InitializeDefaultSearchTypes();
      FoundFamilies callBack = new FoundFamilies(FoundFamiliesCallBack);
      familySearchControl.SetSearchCallback(callBack);
    }
    /// <summary>
    /// The caption also names the transaction that copies a type into the active document.
    /// </summary>
    public void SetFormCaption(string caption)
    {
      this.Text = caption;
    }
    
    public void Initialize(UIApplication uiApp, HashSet<ElementId> familyHash)
    {
      // The browsed document starts as the active one. If a document list is wanted, this must run
      // after ReplaceKeepOdlDimensionsWithDocumentCombobox.
      SetPosition();
      _uiApp = uiApp;

      _document = _uiApp.ActiveUIDocument.Document;
      int curHashCode = _document.GetHashCode();
      // The active document is added first, so index 0, selected below, is the active document.
      if (!(comboBoxDocuments == null))      {
        InitializeDTApplicationDocumentsTable();
        System.Data.DataRow DR = DTApplicationDocuments.NewRow();
        DR[MCategoryBrowserConstants.ColumnName_Title] = _document.Title;
        DR[MCategoryBrowserConstants.ColumnName_HashCode] = _document.GetHashCode();
        DTApplicationDocuments.Rows.Add(DR);
        // Other open documents follow, and one with the same title and hash code as a row already
        // present is skipped, so the active document is not listed twice. An exception while
        // walking the collection ends the loop but keeps the rows already added.
        try
        {
          //fill applicationDocuments
          foreach (Document doc in _uiApp.Application.Documents)
          {
            if (doc == null)
              continue;
            if (CheckIfDataTableContainsEntry(doc.Title, doc.GetHashCode()))
              continue;
            System.Data.DataRow DR1 = DTApplicationDocuments.NewRow();
            DR1[MCategoryBrowserConstants.ColumnName_Title] = doc.Title;
            DR1[MCategoryBrowserConstants.ColumnName_HashCode] = doc.GetHashCode();
            DTApplicationDocuments.Rows.Add(DR1);
          }
        }
        catch { }
        comboBoxDocuments.DataSource = DTApplicationDocuments.DefaultView;
        comboBoxDocuments.DisplayMember = MCategoryBrowserConstants.ColumnName_Title;
        comboBoxDocuments.ValueMember = MCategoryBrowserConstants.ColumnName_HashCode;

        comboBoxDocuments.SelectedIndex = 0;
        // With a single entry there is nothing to switch to, so the box is disabled.
        if (comboBoxDocuments.Items.Count == 1)
        {
          comboBoxDocuments.Enabled = false;
        }
        else
        {
          comboBoxDocuments.Enabled = true;
        }
        // Attached only after SelectedIndex is set, so the initial selection does not trigger a
        // browser rebuild.
        comboBoxDocuments.SelectedIndexChanged += new System.EventHandler(comboBoxDocuments_SelectedIndexChanged);
      }
      familySearchControl.SetuiApp(uiApp);
      familySearchControl.SetDocument(_document);
      // Category ids are expanded to the ids of families that have types in those categories in
      // _document; catBrowser below still receives the raw category ids.
      HashSet<ElementId> formattedFamilyHash = FormatFamilyHashFromCategoryHash(familyHash);
      familySearchControl.SetFamilyIdHash(formattedFamilyHash);

      catBrowser.Init(uiApp, familyHash);
      catBrowser.treeAfterSelectCallBack(new System.EventHandler(this.TreeAfterSelectEventHandler));
      catBrowser.selectedItemChangedCallBack(new System.EventHandler(this.ItemSelectedEventHandler));

      // Runs an initial search with empty text once the browser and callbacks are in place.
      this.DeserializeAndSetSearchRequest();


    }
    /// <summary>
    /// Two columns: title as string and hash code as int. The int column is cast directly whenever
    /// rows are read back, so values must stay int.
    /// </summary>
    private void InitializeDTApplicationDocumentsTable()
    {
      DTApplicationDocuments = new System.Data.DataTable();
      DTApplicationDocuments.Columns.Add(MCategoryBrowserConstants.ColumnName_Title, typeof(string));
      DTApplicationDocuments.Columns.Add(MCategoryBrowserConstants.ColumnName_HashCode, typeof(int));
    }
    
    /// <summary>
    /// Rebuilds the search and the browser for _document, which the caller must already have
    /// switched. The image list is cleared first so types from the previous document do not stay
    /// visible.
    /// </summary>
    public void RefreshBrowserWithNewDocument(HashSet<ElementId> familyHash)
    {
      this.catBrowser.ListViewImages.Items.Clear();
      HashSet<ElementId> formattedFamilyHash = FormatFamilyHashFromCategoryHash(familyHash);
      familySearchControl.SetFamilyIdHash(formattedFamilyHash);
      familySearchControl.SetDocument(_document);

      this.catBrowser.Init(_uiApp, familyHash, _document);

      this.DeserializeAndSetSearchRequest();
    }

    /// <summary>
    /// A non-empty result filters catBrowser and is saved as XML in the application data store. An
    /// empty or null result leaves both the browser and the saved request untouched and is reported
    /// only when showMessage is true. Any exception is swallowed, so a failed filter or save shows
    /// nothing.
    /// </summary>
    public void FoundFamiliesCallBack(HashSet<ElementId> filteredFamilies, MSearchRequestManager searchRequest, bool showMessage)
    {
      try
      {
        if (filteredFamilies != null && filteredFamilies.Count > 0)
        {
          catBrowser.SetFilteredFamilies(filteredFamilies);
          //write last modified search request to the global app domain data
          ApplicationData.SerializeXml(searchRequest, XMLFamilySearchContolFileName.XmlFileName);
        }
        else
        {
          if (showMessage)
          {
            Utilities.MessageBoxUtilities.ShowMessage("messageSearchYieldedNoResults", MessageBoxIcon.Information);
          }
        }
      }
      catch { }
    }

    /// <summary>
    /// Builds a new request with empty text, the localized contains condition and the family-name
    /// search type. It runs with showMessage false, so a document without matches produces no
    /// message box.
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
    /// Precondition: _document is set; every Initialize overload assigns it before calling this.
    /// For each category every element type is collected, types that are not
    /// FamilySymbol are skipped, and the owning family id is added when AdditionalFamilyFilter
    /// accepts it. Because the result is a set, two families with three types between them give two
    /// ids.
    /// </summary>
    private HashSet<ElementId> FormatFamilyHashFromCategoryHash(HashSet<ElementId> familyHash)
    {
      HashSet<ElementId> formattedFamilyHash = new HashSet<ElementId>();
      foreach (ElementId eid in familyHash)
      {
        var familiesInCategory = new FilteredElementCollector(_document)
          .OfCategoryId(eid)
          .WhereElementIsElementType()
          .ToElements();
        foreach (Element ele in familiesInCategory)
        {
          if (ele is FamilySymbol)
          {
            FamilySymbol fs = ele as FamilySymbol;
            if (AdditionalFamilyFilter(fs.Family))
            {
              formattedFamilyHash.Add(fs.Family.Id);
            }
          }
        }
      }

      return formattedFamilyHash;
    }

    /// <summary>
    /// Unlike the other overloads, this one does not call catBrowser.Init and registers only the
    /// list-selection callback, not the tree callback.
    /// </summary>
    public void Initialize(UIApplication uiApp, ElementId categoryId, List<int> selectedElementsIds, Form parentForm, bool onlySkyligths)
    {
      SetPosition();
      _uiApp = uiApp;
      _document = _uiApp.ActiveUIDocument.Document;
      familySearchControl.SetuiApp(uiApp);
      HashSet<ElementId> categoryHashSet = new HashSet<ElementId>();
      categoryHashSet.Add(categoryId);
      HashSet<ElementId> formattedFamilyHash = FormatFamilyHashFromCategoryHash(categoryHashSet);
      familySearchControl.SetFamilyIdHash(formattedFamilyHash);

      _selectedElementsIds = selectedElementsIds;
      _BIDForm = parentForm;

      catBrowser.selectedItemChangedCallBack(new System.EventHandler(this.ItemSelectedEventHandler));

      this.DeserializeAndSetSearchRequest();
    }

    /// <summary>
    /// Same setup as the previous overload, but it also initialises catBrowser for the one category
    /// and adds cbc.itemSelected as a further selection listener after the form's own handler. cbc
    /// is kept for the Type Name Configuration button.
    /// </summary>
    public void Initialize(UIApplication uiApp, ElementId categoryId, List<int> selectedElementsIds, Form parentForm, CategoryBrowserController cbc)
    {
      SetPosition();
      _uiApp = uiApp;
      _document = _uiApp.ActiveUIDocument.Document;
      familySearchControl.SetuiApp(uiApp);
      HashSet<ElementId> categoryHashSet = new HashSet<ElementId>();
      categoryHashSet.Add(categoryId);
      HashSet<ElementId> formattedFamilyHash = FormatFamilyHashFromCategoryHash(categoryHashSet);
      familySearchControl.SetFamilyIdHash(formattedFamilyHash);

      _selectedElementsIds = selectedElementsIds;
      _BIDForm = parentForm;

      catBrowser.Init(uiApp, categoryId, null);
      catBrowser.selectedItemChangedCallBack(new System.EventHandler(this.ItemSelectedEventHandler));
      catBrowser.treeAfterSelectCallBack(new System.EventHandler(this.TreeAfterSelectEventHandler));
      catBrowser.selectedItemChangedCallBack(new System.EventHandler(cbc.itemSelected));
      _cbc = cbc;

      this.DeserializeAndSetSearchRequest();
    }

    /// <summary>
    /// Adds a further tree-selection listener alongside the form's own handler.
    /// </summary>
    public void SetTreeAfterSelectCallback(System.EventHandler callback)
    {
      catBrowser.treeAfterSelectCallBack(callback);
    }

    /// <summary>
    /// Without initialElements, the current selection is used and only FamilyInstance elements are
    /// kept. A null uiApp throws on the first line of the try and is swallowed, so nothing is
    /// collected in that case.
    /// </summary>
    public void InitializeForTypeChange(UIApplication uiApp, ElementId categoryId, List<Element> initialElements = null)
    {
      SetPosition();
      _uiApp = uiApp;
      _document = _uiApp.ActiveUIDocument.Document;

      try
      {
        var selectedElements = LanmeNo.ElementUtils.SelectionUtils.GetSelectionElements(uiApp.ActiveUIDocument);
        if (initialElements == null && uiApp != null && uiApp is UIApplication && uiApp.ActiveUIDocument != null && !CollectionUtils.IsNullOrEmptyIList(selectedElements))
        {
          initialElements = new List<Element>();
          foreach (var element in selectedElements)
          {
            if (element != null && element is FamilyInstance)
            {
              initialElements.Add(element);
            }
          }
        }
      }
      catch { }
     
      familySearchControl.SetuiApp(uiApp);
      HashSet<ElementId> categoryHashSet = new HashSet<ElementId>();
      categoryHashSet.Add(categoryId);
      HashSet<ElementId> formattedFamilyHash = FormatFamilyHashFromCategoryHash(categoryHashSet);
      familySearchControl.SetFamilyIdHash(formattedFamilyHash);
      catBrowser.changeTypeImagesWithAssemblies(false);// do not replace type images with assembly images during family search
      catBrowser.Init(uiApp, categoryId, initialElements);
      catBrowser.selectedItemChangedCallBack(new System.EventHandler(this.ItemSelectedEventHandler));
      catBrowser.treeAfterSelectCallBack(new System.EventHandler(this.TreeAfterSelectEventHandler));
    }

    /// <summary>
    /// Browses a given set of family ids directly, with no category-to-family conversion; the same
    /// ids go to both the search control and catBrowser.
    /// </summary>
    public void InitializeForSpecifiedFamilies(UIApplication uiApp, HashSet<ElementId> familiesIds, List<Element> initialElements = null)
    {
      SetPosition();
      _uiApp = uiApp;
      _document = _uiApp.ActiveUIDocument.Document;
      try
      {
        var selectedElements = LanmeNo.ElementUtils.SelectionUtils.GetSelectionElements(uiApp.ActiveUIDocument);
        if (initialElements == null && uiApp != null && uiApp is UIApplication && uiApp.ActiveUIDocument != null && !CollectionUtils.IsNullOrEmptyIList(selectedElements))
        {
          initialElements = new List<Element>();
          foreach (var element in selectedElements)
          {
            if (element != null && element is FamilyInstance)
            {
              initialElements.Add(element);
            }
          }
        }
      }
      catch { }

      familySearchControl.SetuiApp(uiApp);
      familySearchControl.SetFamilyIdHash(familiesIds);
      catBrowser.changeTypeImagesWithAssemblies(false);// do not replace type images with assembly images during family search
      catBrowser.Init(uiApp, familiesIds, true);
      catBrowser.selectedItemChangedCallBack(new System.EventHandler(this.ItemSelectedEventHandler));
      catBrowser.treeAfterSelectCallBack(new System.EventHandler(this.TreeAfterSelectEventHandler));
    }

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
    /// Places a new drop-down list in the check box's cell (column 0, row 0) and stores it in the
    /// static comboBoxDocuments field, which Initialize then fills. The check box leaves the layout
    /// but keeps its designer default Checked = true, and ItemSelectedEventHandler still reads that
    /// value. Exceptions are swallowed.
    /// </summary>
    public void ReplaceKeepOdlDimensionsWithDocumentCombobox()
    {
      try
      {
        this.tableLayoutPanelMain.Controls.Remove(this.checkBoxKeepOldDimensions);

        ComboBox cb = new System.Windows.Forms.ComboBox();
        comboBoxDocuments = cb;
        cb.Name = "comboBoxDocuments";
        this.tableLayoutPanelMain.Controls.Add(cb, 0, 0);

        cb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        cb.FormattingEnabled = true;
        cb.IntegralHeight = false;
        cb.Location = new System.Drawing.Point(0, 0);
        cb.Size = new System.Drawing.Size(210, 21);
        cb.Margin = new System.Windows.Forms.Padding(6, 3, 3, 3);

      }
      catch{ }
    }

    /// <summary>
    /// Finds the open document whose hash code and title both match the selected row and makes it
    /// the browsed document; if no open document matches, nothing changes. When the row gives no
    /// title, the active document is used instead. Any exception closes the form.
    /// </summary>
    private void comboBoxDocuments_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (comboBoxDocuments != null && comboBoxDocuments.Items.Count > 0 && _uiApp != null)
      {
        try
        {
          object item = comboBoxDocuments.SelectedItem;
          string title = string.Empty;
          int hashCode = 0;
          if (item != null)
          {
            DataRowView DRV = item as DataRowView;
            if (DRV != null)
            {
              title = (string)DRV[MCategoryBrowserConstants.ColumnName_Title];
              hashCode = (int)DRV[MCategoryBrowserConstants.ColumnName_HashCode];
            }
          }
          if (!string.IsNullOrEmpty(title))
          {
            foreach (Document doc in _uiApp.Application.Documents)
            {
              if (doc.GetHashCode() == hashCode && doc.Title.Equals(title))
              {
                this._document = doc;
                this.familySearchControl.SetDocument(_document);
                // The category set comes from DocumentChangedGetCategoriesHash, so callers can
                // narrow what a newly chosen document shows.
                HashSet<ElementId> familyHash = DocumentChangedGetCategoriesHash(doc);
                RefreshBrowserWithNewDocument(familyHash);
                break;
              }
            }
          }
          else
          {
            if (_uiApp != null && _uiApp.ActiveUIDocument != null && _uiApp.ActiveUIDocument.Document != null)
            {
              this._document = _uiApp.ActiveUIDocument.Document;
              this.familySearchControl.SetDocument(_document);
              HashSet<ElementId> familyHash = DocumentChangedGetCategoriesHash(_uiApp.ActiveUIDocument.Document);
              RefreshBrowserWithNewDocument(familyHash);
            }
          }
        }
        catch
        {
          this.Close();
        }
      }
    }
    public void SetBIDForm(Form bid)
    {
      _BIDForm = bid;
    }
    /// <summary>
    /// Showing the button also disables it; a later list or tree selection enables it.
    /// </summary>
    public void buttonEditFamilySetVisible(bool visible)
    {
      buttonEditFamily.Visible = visible;
      buttonEditFamily.Enabled = false;
    }
    /// <summary>
    /// Adds a handler beside buttonEditFamily_Click, which the designer wires first.
    /// </summary>
    public void buttonEditFamilyCallBack(System.EventHandler handler)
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
    /// Handlers added here run after okButton_Click, which the designer attaches first. They also
    /// run when okButton_Click returns early because no single type is selected.
    /// </summary>
    public void buttonOkCallBack(System.EventHandler handler)
    {
      buttonOK.Click += handler;
    }
    /// <summary>
    /// Adds a listener beside cbKeepOldDimensions_CheckedChanged.
    /// </summary>
    public void cbKeepOldDimensionsCallBack(System.EventHandler handler)
    {
      checkBoxKeepOldDimensions.CheckedChanged += handler;
    }
    /// <summary>
    /// Recomputes the selection and the button states from the list view on every change.
    /// </summary>
    private void ItemSelectedEventHandler(Object sender, EventArgs e)
    {
      var lv = (ListView)sender;
      selectedElementId = null;
      selectedElementIds = null;
      // Load Type applies only when the browsed document differs from the active one, and
      // documents are compared by title here.
      if (lv.SelectedItems.Count > 0)
      {
        if (!_document.Title.Equals(_uiApp.ActiveUIDocument.Document.Title))
        {
          buttonLoadType.Enabled = true;
        }
        else
        {
          buttonLoadType.Enabled = false;
        }
      }
      else
      {
        buttonLoadType.Enabled = false;
      }
      // With one item, its Tag is the type id. Type Name Configuration also needs the
      // keep-dimensions check box to be ticked.
      if (lv.SelectedItems.Count == 1)
      {
        selectedElementId = (ElementId)lv.SelectedItems[0].Tag;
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
      else if (lv.SelectedItems.Count > 1)
      {
        buttonOK.Enabled = true;
        buttonEditFamily.Enabled = true;
        // With several items, the ids go into selectedElementIds and selectedElementId stays null.
        // A Tag that is not an ElementId fails the cast and is skipped, while a null Tag is added
        // as null, which the batch load later skips.
        selectedElementIds = new List<ElementId>();
        foreach (ListViewItem li in lv.SelectedItems)
        {
          try
          {
            selectedElementIds.Add((ElementId)li.Tag);
          }
          catch { }
        }
      }
      else
      {
        buttonOK.Enabled = false;
        buttonEditFamily.Enabled = false;
      }
    }
    private void TreeAfterSelectEventHandler(object sender, EventArgs e)
    {
      // Load Type is set before the try, so it reflects the document pair even when the node
      // cannot be read.
      if (!_document.Title.Equals(_uiApp.ActiveUIDocument.Document.Title))
      {
        buttonLoadType.Enabled = true;
      }
      else
      {
        buttonLoadType.Enabled = false;
      }
      try
      {
        TreeView tr = (TreeView)sender;
        // When no node is selected, or its tag is not a TreeNodeTagInfo, this throws and is
        // swallowed, leaving the selection and the other buttons unchanged.
        var tag = (Common.Controls.TreeNodeTagInfo)tr.SelectedNode.Tag;
        ElementId typeId = tag.TypeId;
        if (typeId != null)
        {
          // Only family-symbol nodes count as a selection. selectedElementIds is not cleared here,
          // but selectedElementId takes precedence wherever both are read.
          Element element = CollectorUtils.GetElement(_document, typeId);
          if (element is FamilySymbol)
          {
            selectedElementId = typeId;
            buttonEditFamily.Enabled = true;
            if (!_document.Title.Equals(_uiApp.ActiveUIDocument.Document.Title))
            {
              buttonLoadType.Enabled = true;
            }
            buttonOK.Enabled = true;
          }
        }
      }
      catch
      {
      }
    }

    private void okButton_Click(Object sender, EventArgs e)
    {
      // Checked before closing, so a refused OK leaves the form open.
      if (oneSelected)
      {
        if (SelectedElementId == null)
        {
          Utilities.MessageBoxUtilities.ShowMessage("messageSelectOneElement", MessageBoxIcon.Information);
          return;
        }
      }
      this.DialogResult = DialogResult.OK;
      this.Close();

      // The parent form is closed after this one.
      if (_BIDForm != null)
      {
        _BIDForm.Close();
      }

    }

    private void SetPosition()
    {
      // A locationX of zero means no geometry has been saved yet, so the form opens at 100,100
      // with its designer size. A form last closed at X = 0 is treated the same way.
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

    private void Form2_FormClosing(Object sender, FormClosingEventArgs e)
    {
      // Saved on every close path, whether through OK, Cancel or the window frame.
      locationX = this.Location.X;
      locationY = this.Location.Y;
      formHeight = this.Height;
      formWidth = this.Width;
      splitterDistance = catBrowser.getSplitterDistance();
    }

    private void cbKeepOldDimensions_CheckedChanged(Object sender, EventArgs e)
    {
      // Type Name Configuration is enabled only when the box is ticked and a single type is
      // selected; unticking the box always disables it.
      if (((CheckBox)sender).Checked)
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

    public Element GetSelectedElement()
    {
      // Relies on a single selection, because SelectedElementId is null after a multi-selection.
      return CollectorUtils.GetElement(this._document, SelectedElementId.IntOrLong());
    }

    #region File Methods
    public static HashSet<ElementId> GetCategoriesHash(Document doc)
    {
      // With no predefined or excluded categories, this returns every category in the fixed list
      // below that the document defines.
      HashSet<ElementId> familyHash = new HashSet<ElementId>();
      FillCategories(doc, ref familyHash);
      return familyHash;
    }
    public static void FillCategories(Document oDocument, ref HashSet<ElementId> familyHash, HashSet<BuiltInCategory> predefinedCategories = null, List<int> excludeCategories = null)
    {
      // Looks up a fixed list of categories in the document's category collection and keeps those
      // found. categoriesToExclude collects the ids that end up returned, and excludeCategories
      // removes entries from it. Without predefinedCategories the whole set is returned; otherwise
      // only the predefined ones that were also found are returned. familyHash is replaced through
      // ref, so any earlier contents of the caller's set are dropped.
      Categories catsColl = oDocument.Settings.Categories;

      Autodesk.Revit.DB.Category cat = null;
      familyHash = new HashSet<ElementId>();
      HashSet<ElementId> categoriesToExclude = new HashSet<ElementId>();
      //add additional categories
      List<Autodesk.Revit.DB.Category> additionalCategories = new List<Autodesk.Revit.DB.Category>();

      // A null lookup result is skipped, so an entry the document lacks is simply left out.
      cat = catsColl.get_Item((BuiltInCategory)(-20034005));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2009656));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2009655));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2009654));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2009653));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2009652));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2009651));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2009650));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2009649));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2009040));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2009021));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2009020));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2009011));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2008155));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2008154));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2008153));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2008133));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2008131));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2008129));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2008127));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2008115));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2008100));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2008088));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2008086));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2008084));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2008082));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2008080));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2008078));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2008076));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2008061));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2008060));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2008057));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2008056));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2008048));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2008047));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2008038));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2008017));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2008014));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2008004));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2008003));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2006080));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2005255));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2005254));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2005253));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2005252));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2005251));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2005250));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2005130));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2005030));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2005029));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2005028));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2005027));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2005026));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2005025));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2005024));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2005023));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2005022));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2005021));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2005020));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2005019));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2005018));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2005017));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2005016));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2005015));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2005014));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2005013));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2005012));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2005011));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2005010));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2005009));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2005008));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2005007));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2005006));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2005004));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2005003));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2005002));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2005001));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2005000));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2003410));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2003405));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2001355));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2001269));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2001267));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2000917));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2000485));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item(BuiltInCategory.OST_RoomTags);
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item(BuiltInCategory.OST_DoorTags);
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item(BuiltInCategory.OST_WindowTags);
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2000270));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2000268));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2000266));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2000133));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item(BuiltInCategory.OST_DuctTerminal);
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item((BuiltInCategory)(-2005301));
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item(BuiltInCategory.OST_CableTrayFitting);
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item(BuiltInCategory.OST_Casework);
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item(BuiltInCategory.OST_Columns);
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item(BuiltInCategory.OST_CommunicationDevices);
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item(BuiltInCategory.OST_ConduitFitting);
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item(BuiltInCategory.OST_DataDevices);
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item(BuiltInCategory.OST_Doors);
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item(BuiltInCategory.OST_DuctAccessory);
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item(BuiltInCategory.OST_DuctFitting);
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item(BuiltInCategory.OST_ElectricalEquipment);
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item(BuiltInCategory.OST_ElectricalFixtures);
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item(BuiltInCategory.OST_Entourage);
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item(BuiltInCategory.OST_FireAlarmDevices);
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item(BuiltInCategory.OST_Furniture);
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item(BuiltInCategory.OST_FurnitureSystems);
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item(BuiltInCategory.OST_GenericModel);
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item(BuiltInCategory.OST_LightingDevices);
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item(BuiltInCategory.OST_LightingFixtures);
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item(BuiltInCategory.OST_Mass);
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item(BuiltInCategory.OST_MechanicalEquipment);
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item(BuiltInCategory.OST_NurseCallDevices);
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item(BuiltInCategory.OST_Parking);
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item(BuiltInCategory.OST_PipeAccessory);
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item(BuiltInCategory.OST_PipeFitting);
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item(BuiltInCategory.OST_Planting);
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item(BuiltInCategory.OST_PlumbingFixtures);
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item(BuiltInCategory.OST_SecurityDevices);
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item(BuiltInCategory.OST_Site);
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item(BuiltInCategory.OST_SpecialityEquipment);
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item(BuiltInCategory.OST_Sprinklers);
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item(BuiltInCategory.OST_StructuralColumns);
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item(BuiltInCategory.OST_StructConnections);
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item(BuiltInCategory.OST_StructuralFoundation);
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item(BuiltInCategory.OST_StructuralFraming);
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item(BuiltInCategory.OST_StructuralStiffener);
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item(BuiltInCategory.OST_TelephoneDevices);
      if (cat != null) additionalCategories.Add(cat);

      cat = catsColl.get_Item(BuiltInCategory.OST_Windows);
      if (cat != null) additionalCategories.Add(cat);
      
      // This lookup and the one below are wrapped, so an exception from either does not stop the
      // rest of the list.
      try
      {
        cat = catsColl.get_Item(BuiltInCategory.OST_StructuralTruss);
        if (cat != null)
        {
          additionalCategories.Add(cat);
        }
      }
      catch
      { 
      }

      try
      {
        // When this raw-value lookup returns null, the category of the first TrussType found is
        // used instead. If GetTrussTypes returns null, or reading the types throws, the id built
        // from the raw value is added to the result set directly.
        cat = catsColl.get_Item((BuiltInCategory)(-2009600));
        if (cat != null)
        {
          additionalCategories.Add(cat);
        }
        else
        {
          List<TrussType> allTrussTypes = LanmeNo.ElementUtils.CollectorUtils.GetTrussTypes(oDocument);

          if (allTrussTypes == null)
          {
            categoriesToExclude.Add(ElementIdWrapper.Create(-2009600L));
          }
          else
          {
            try
            {
              foreach (TrussType tt in allTrussTypes)
              {
                if (tt != null && tt.Category != null)
                {
                  additionalCategories.Add(tt.Category);
                  break;
                }
              }
            }
            catch
            {
              categoriesToExclude.Add(ElementIdWrapper.Create(-2009600L));
            }
          }
        }
      }
      catch { }

      // OST_Windows is looked up a second time here, and the copy collapses once ids go into the
      // set below. An exception anywhere in this block skips its remaining lookups but keeps the
      // categories already added.
      try
      {
        cat = catsColl.get_Item(BuiltInCategory.OST_Windows);
        if (cat != null)
        {
          additionalCategories.Add(cat);
        }
        cat = catsColl.get_Item((BuiltInCategory)(-2000267));
        if (cat != null)
        {
          additionalCategories.Add(cat);
        }
        cat = catsColl.get_Item((BuiltInCategory)(-2009630));
        if (cat != null)
        {
          additionalCategories.Add(cat);
        }
        cat = catsColl.get_Item((BuiltInCategory)(-2009633));
        if (cat != null)
        {
          additionalCategories.Add(cat);
        }
        cat = catsColl.get_Item((BuiltInCategory)(-2001263));
        if (cat != null)
        {
          additionalCategories.Add(cat);
        }
        cat = catsColl.get_Item((BuiltInCategory)(-2009636));
        if (cat != null)
        {
          additionalCategories.Add(cat);
        }
        cat = catsColl.get_Item(BuiltInCategory.OST_DetailComponents);
        if (cat != null)
        {
          additionalCategories.Add(cat);
        }
        cat = catsColl.get_Item((BuiltInCategory)(-2008037));
        if (cat != null)
        {
          additionalCategories.Add(cat);
        }
        cat = catsColl.get_Item((BuiltInCategory)(-2001390));
        if (cat != null)
        {
          additionalCategories.Add(cat);
        }
        cat = catsColl.get_Item((BuiltInCategory)(-2001391));
        if (cat != null)
        {
          additionalCategories.Add(cat);
        }
        cat = catsColl.get_Item((BuiltInCategory)(-2000269));
        if (cat != null)
        {
          additionalCategories.Add(cat);
        }
        cat = catsColl.get_Item((BuiltInCategory)(-2000996));
        if (cat != null)
        {
          additionalCategories.Add(cat);
        }
        cat = catsColl.get_Item((BuiltInCategory)(-2001268));
        if (cat != null)
        {
          additionalCategories.Add(cat);
        }
        cat = catsColl.get_Item((BuiltInCategory)(-2008101));
        if (cat != null)
        {
          additionalCategories.Add(cat);
        }
        cat = catsColl.get_Item(BuiltInCategory.OST_Topography);
        if (cat != null)
        {
          additionalCategories.Add(cat);
        }
        try
        {
          cat = catsColl.get_Item(BuiltInCategory.OST_TitleBlocks);
          if (cat != null)
          {
            additionalCategories.Add(cat);
          }
        }
        catch
        { }
      }
      catch
      { }

      // The list is sorted by name and each id is then added once, so a category found twice ends
      // up as a single entry.
      additionalCategories = additionalCategories.OrderBy(x => x.Name).ToList();
      foreach (Autodesk.Revit.DB.Category c in additionalCategories)
      {
        if (!categoriesToExclude.Contains(c.Id))
        {
          categoriesToExclude.Add(c.Id);
        }
      }
      //exclude categories
      if (excludeCategories != null)
      {
        // Ids listed in excludeCategories are removed from the collected set; an id that is not in
        // it is ignored.
        foreach (int catId in excludeCategories)
        {
          try
          {
            categoriesToExclude.Remove(ElementIdWrapper.Create((long)catId));
          }
          catch { }
        }
      }

      // predefinedCategories should be populated by the external application
      // and passed to this procedure
      if (predefinedCategories == null ||
          (predefinedCategories != null && predefinedCategories.Count == 0))
      {
        familyHash = categoriesToExclude;
      }
      else
      {
        // Each predefined category is added when the document defines it and it survived the steps
        // above. The raw value used in the truss fallback is added even when the document lacks
        // it. Example: {Doors, Windows} with both present gives those two ids, while {X} with X
        // absent leaves the set empty, and the check below then substitutes the whole collected
        // set.
        foreach (Autodesk.Revit.DB.BuiltInCategory bic in predefinedCategories)
        {
          try
          {
            cat = Autodesk.Revit.DB.Category.GetCategory(oDocument, bic);
            if (cat != null && cat.Id != null &&
              categoriesToExclude.Contains(cat.Id) && !familyHash.Contains(cat.Id))
            {
              familyHash.Add(cat.Id);
            }
            else if ((long)bic == -2009600L)
            {
              familyHash.Add(ElementIdWrapper.Create(-2009600L));
            }
          }
          catch { }
        }
        // Runs once after all predefined entries. When nothing has matched, familyHash becomes the
        // collected set itself.
        if (familyHash == null ||
            (familyHash != null && familyHash.Count == 0))
        {
          familyHash = categoriesToExclude;
        }
      }
    }
    public static HashSet<ElementId> FillPredefinedCategories(Document doc, IEnumerable<BuiltInCategory> predefinedCategories)
    {
      // Converts each enum value to an id through its int value and drops repeats before building
      // the set.
      return new HashSet<ElementId>(predefinedCategories.Select(bic => ElementIdWrapper.Create((long)(int)bic)).Distinct());
    }
    #endregion

    private void buttonEditFamily_Click(Object sender, EventArgs e)
    {

      // Earlier .rfa copies are cleared first, so the family-name file used below is free for
      // SaveAs.
      TryToDeleteAllRfaFilesInAppDataFolder();

      if (selectedElementId != null)
      {
        // Retrieve element with given id
        Autodesk.Revit.DB.FamilySymbol familySymbol = CollectorUtils.GetElement(_document, selectedElementId) as FamilySymbol;
        Family f = familySymbol.Family;

        // The family is opened for editing from _document and saved as the family name plus .rfa
        // in the application data folder. The in-memory copy is then closed unsaved, and the saved
        // file is opened and activated.
        Document familyDoc = null;
        try
        {
          familyDoc = _document.EditFamily(f);
          string filepath = ApplicationData.GetFileName(f.Name + ".rfa", true);
          familyDoc.SaveAs(filepath);
          familyDoc.Close(false);
          familyDoc = null;
          _uiApp.OpenAndActivateDocument(filepath);
        }
        catch (Exception ex)
        {
          if (familyDoc != null)
            familyDoc.Close(false);
          // On failure, the message depends on the family's state: not editable, in-place, or a
          // general one.
          string c = Localization.GetString("messageBoxCaptionMessage");
          if (!f.IsEditable)
          {
            MessageBox.Show(Localization.GetString("messageFamilyIsNotEditable"), c, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            return;
          }
          if (f.IsInPlace)
          {
            MessageBox.Show(Localization.GetString("messageFamilyEditIsInPlace"), c, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            return;
          }
          MessageBox.Show(Localization.GetString("messageCantEditFamily"), c, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
        }
      }
    }

    private void TryToDeleteAllRfaFilesInAppDataFolder()
    {
      // Deletes every .rfa file in the roaming application data folder combined with the product
      // and sub-product names, which are read from configuration with resource values as defaults.
      string programDataPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);

      string defaultProduct = Properties.Resources.ApplicationData_ProductG15;
      string defaultSubProduct = Properties.Resources.ApplicationData_SubProductG15;

      string appdataProduct = ConfigAppDomain.GetValue("ApplicationData_ProductG15", defaultProduct);
      string appdataSubProduct = ConfigAppDomain.GetValue("ApplicationData_SubProductG15", defaultSubProduct);

      string comblinedProdSubProd = Path.Combine(appdataProduct, appdataSubProduct);
      string combined = Path.Combine(programDataPath, comblinedProdSubProd);
      if (Directory.Exists(combined))
      {
        try
        {
          string[] files = Directory.GetFiles(combined, "*.rfa");
          foreach (string f in files)
          {
            if (!string.IsNullOrEmpty(f) && File.Exists(f))
            {
              FileInfo fi = new FileInfo(f);
              // The read-only flag is cleared first because File.Delete refuses read-only files.
              // Every failure is ignored, so a file in use just stays.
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
              File.Delete(f);
            }
            catch
            { }
          }
        }
        catch { }
      }
    }
    private static void OpenFamily(Object stateInfo)
    {
      // stateInfo must be a string path; any other type throws on the cast.
      System.Diagnostics.Process.Start((string)stateInfo);
    }
    private void buttonClose_Click(object sender, EventArgs e)
    {

      // Closes this form and then the parent form, without setting DialogResult.
      this.Close();
      if (_BIDForm != null)
      {
        _BIDForm.Close();
      }
    }

    private void buttonTypeNameConfiguration_Click(object sender, EventArgs e)
    {
      // Accepts either an instance, whose type is used, or a type. Any other element passes null
      // to ShowForm, and _cbc must be set beforehand.
      Element sel = CollectorUtils.GetElement(_document, this.selectedElementId);
      FamilySymbol fs = null;
      if (sel is FamilyInstance)
      {
        fs = ((FamilyInstance)sel).Symbol;
      }
      else if (sel is FamilySymbol)
      {
        fs = (FamilySymbol)sel;
      }
      _cbc.ntn = this.TypeNamingController.ShowForm(fs);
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
      ConfigAppDomain.ShowHelp();
    }

    private void CategoryBrowserForm_Load(object sender, EventArgs e)
    {
      this.exitCode = string.Empty;
      // Drag-drop is wired here, which is why EnableDragDropWithSymbolPlace must be set before the
      // form is shown.
      if (EnableDragDropWithSymbolPlace)
      {
        catBrowser.DragDropEvent += catBrowser_DragDropEvent;
      }
      // Load Type starts disabled until a list or tree selection enables it.
      buttonLoadType.Enabled = false;
    }

    private void catBrowser_DragDropEvent(object sender, EventArgs e)
    {
      // A drop runs the same load-and-place path as the Load Type button, through TaskExecutor.
      TaskExecutor.ExecuteTaskModalOrModless(new Action(() =>
      {
        LoadOrPromptToPlaceFamilySymbol(true);
      }), "");
    }

    private void buttonLoadType_Click(object sender, EventArgs e)
    {
      TaskExecutor.ExecuteTaskModalOrModless(new Action(() =>
      {
        LoadOrPromptToPlaceFamilySymbol(true);
      }), "");
    }

    /// <summary>
    /// load family symbol as a type and start family symbol placement
    /// </summary>
    private void LoadOrPromptToPlaceFamilySymbol(bool promtToPlace = true)
    {
      // A single selection takes this branch even if selectedElementIds still holds ids from an
      // earlier multi-selection.
      if (selectedElementId != null)
      {
        try
        {
          if (_uiApp != null && _uiApp is UIApplication && _uiApp.ActiveUIDocument != null && _uiApp.ActiveUIDocument.Document != null && !_uiApp.ActiveUIDocument.Document.IsFamilyDocument)
          {
            Element selectedElement = CollectorUtils.GetElement(_document, selectedElementId);
            if (selectedElement != null)
            {
              FamilySymbol selectedFS = selectedElement as FamilySymbol;
              if (selectedFS != null)
              {
                string symbolName = selectedFS.Name;
                // When the documents differ, an existing symbol in the active document with the
                // same type name, family name and category is reused; otherwise the type is copied
                // in.
                if (!_document.Title.Equals(_uiApp.ActiveUIDocument.Document.Title))
                {
                  FamilySymbol targetFamilySymbol = CollectorUtils.GetFamilySymbolBySymbolNameFamilyNameAndCategory(_uiApp.ActiveUIDocument.Document, symbolName, selectedFS.Family.Name, selectedFS.Category);
                  if (targetFamilySymbol != null)
                  {
                    selectedFS = targetFamilySymbol;
                  }
                  else
                  {
                    // The copy runs in a transaction on the active document, named after the form
                    // caption. The returned ids are scanned and the last FamilySymbol among them
                    // is kept.
                    Family sourceFamily = selectedFS.Family;
                    Transaction trLoadingFamilySymbol = new Transaction(_uiApp.ActiveUIDocument.Document);
                    trLoadingFamilySymbol.Start(this.Text);
                    try
                    {
                      var copyResult = ElementTransformUtils.CopyElements(_document, new List<ElementId> { selectedFS.Id }, _uiApp.ActiveUIDocument.Document, null, new CopyPasteOptions());
                      selectedFS = null;
                      if (copyResult != null)
                      {
                        if (copyResult.Count > 0)
                        {
                          foreach (var id in copyResult)
                          {
                            if (id != ElementId.InvalidElementId)
                            {
                              Element fs = CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, id);
                              if (fs is FamilySymbol)
                              {
                                selectedFS = fs as FamilySymbol;
                              }
                            }
                          }
                        }
                      }
                      // The document is regenerated before the commit, and the transaction is
                      // committed only if it is still open.
                      DocumentRefreshUtils.RegenerateDocument(_uiApp.ActiveUIDocument.Document);
                      if (trLoadingFamilySymbol != null && trLoadingFamilySymbol.GetStatus() == TransactionStatus.Started)
                      {
                        trLoadingFamilySymbol.Commit();
                      }
                    }
                    catch (Exception exc)
                    {
                      // On failure the transaction is rolled back, the user sees the family-state
                      // warnings and the exception text, and selectedFS is cleared so nothing is
                      // placed.
                      if (trLoadingFamilySymbol != null && trLoadingFamilySymbol.GetStatus() == TransactionStatus.Started)
                      {
                        trLoadingFamilySymbol.RollBack();
                      }

                      string c = ConfigAppDomain.GetComponentName();
                      if (!sourceFamily.IsEditable)
                      {
                        MessageBox.Show(Localization.GetString("messageFamilyIsNotEditable"), c, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                      }
                      if (sourceFamily.IsInPlace)
                      {
                        MessageBox.Show(Localization.GetString("messageFamilyEditIsInPlace"), c, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                      }
                      MessageBox.Show(exc.Message, c, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);

                      selectedFS = null;
                    }
                  }
                }
                // Reached either in the same document or after a reuse or successful copy.
                // Placement of the type is then requested in the active document, and a failure is
                // shown as an error.
                if (selectedFS != null)
                {
                  try
                  {
                    _uiApp.ActiveUIDocument.PostRequestForElementTypePlacement(selectedFS);
                  }
                  catch (Exception exc)
                  {
                    MessageBox.Show(exc.Message, ConfigAppDomain.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                  }
                }
              }
            }
          }
          else
          {
            if (_uiApp != null && _uiApp is UIApplication && _uiApp.ActiveUIDocument != null && _uiApp.ActiveUIDocument.Document != null &&
              _uiApp.ActiveUIDocument.Document.IsFamilyDocument)
            {
              MessageBox.Show(Localization.GetString("messageDragDropIsDisabledInFamilyDocument"),
               ConfigAppDomain.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
              // Reached without a usable active document: the user is told, and the form closes.
              MessageBox.Show(Localization.GetString("messageNoActiveDocument"), ConfigAppDomain.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
              this.Close();
            }
          }
        }
        catch { }
      }
      else
      {
        //check if multiple items selected
        if (selectedElementIds != null && selectedElementIds.Count > 0)
        {
          try
          {
              // Several types are loaded only when the browsed document differs from the active
              // one; otherwise nothing happens. Each type's family is opened from _document,
              // loaded into the active document and closed unsaved. Failures are collected as
              // family : type - message and reported together at the end.
              if (_uiApp != null && _uiApp is UIApplication && _uiApp.ActiveUIDocument != null && _uiApp.ActiveUIDocument.Document != null &&
                  !_document.Title.Equals(_uiApp.ActiveUIDocument.Document.Title))
              {
                LanmeNo.ProgressBar.Progress.Show(true,false);
                Progress.ProgressMargue();
                // ctr counts the processed elements for the progress text, so three ids read 1/3,
                // 2/3 and 3/3 even if one load fails; null ids do not advance it.
                int selectedElementIdsTotalCount = selectedElementIds.Count;
                int ctr = 1;
                List<string> unloadableTypes = new List<string>();
                foreach (var id in selectedElementIds)
                {
                  if (id != null)
                  {
                    var selectedElement = CollectorUtils.GetElement(_document, id);
                    if (selectedElement != null)
                    {
                      var selectedFS = selectedElement as FamilySymbol;
                      Document docEditMode = null;
                      LanmeNo.ProgressBar.Progress.SetComment(string.Format("Loading {0}/{1}, {2}", ctr, selectedElementIdsTotalCount, selectedFS.Name));
                      ctr++;
                      try
                      {
                        docEditMode = _document.EditFamily(selectedFS.Family);
                        docEditMode.LoadFamily(_uiApp.ActiveUIDocument.Document);
                        docEditMode.Close(false);
                      }
                      catch (Exception excp1)
                      {
                        unloadableTypes.Add(selectedFS.Family.Name + " : " + selectedFS.Name + " - " + excp1.Message);
                        // The family document is closed even on failure, so no editing copy stays
                        // open.
                        if (docEditMode != null)
                          docEditMode.Close(false);
                        continue;
                      }
                    }
                    else
                    {
                      LanmeNo.ProgressBar.Progress.SetComment(string.Format("Loading {0}/{1}, {2}", ctr, selectedElementIdsTotalCount, ""));
                      ctr++;
                    }
                  }
                }
                if (Progress.IsShown)
                {
                  Progress.Hide();
                }
                if (unloadableTypes != null && unloadableTypes.Count > 0)
                {
                  string nl = Localization.GetString("messageNotLoadedTypes");

                  foreach (var cs in unloadableTypes)
                  {
                    nl += cs + "\n";
                  }

                  MessageBox.Show(nl, ConfigAppDomain.GetComponentName(),
                 MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
              }
          }
          catch
          {
            // An exception outside the per-item try ends the batch and only hides the progress
            // bar; nothing is reported.
            if (Progress.IsShown)
            {
              Progress.Hide();
            }
          }
        }
      }
    }

    public void SetReselectLeavesForWindowsCase(bool p)
    {
      // Passed straight to catBrowser.
      catBrowser.SetReselectLeavesForWindowsCase(p);
    }

    public void AddNewDocumentToComboxDocuments(string title, int curHashCode)
    {
      // Adds a row unless one with the same title and hash already exists. The check also creates
      // the table when it is still null, so the row can be added below.
      if (!CheckIfDataTableContainsEntry(title, curHashCode))
      {
        int selectedIndex = 0;
        // The combo box must already exist. Appending keeps the current index pointing at the same
        // row, so that index is restored after rebinding.
        if (comboBoxDocuments != null && comboBoxDocuments.Items != null && comboBoxDocuments.Items.Count > 0 && comboBoxDocuments.SelectedIndex > -1)
        {
          selectedIndex = comboBoxDocuments.SelectedIndex;
        }
        System.Data.DataRow DR = DTApplicationDocuments.NewRow();
        DR[MCategoryBrowserConstants.ColumnName_Title] = title;
        DR[MCategoryBrowserConstants.ColumnName_HashCode] = curHashCode;
        DTApplicationDocuments.Rows.Add(DR);
        comboBoxDocuments.DataSource = DTApplicationDocuments.DefaultView;
        comboBoxDocuments.DisplayMember = MCategoryBrowserConstants.ColumnName_Title;
        comboBoxDocuments.ValueMember = MCategoryBrowserConstants.ColumnName_HashCode;
        comboBoxDocuments.SelectedIndex = selectedIndex;
        if (comboBoxDocuments.Items.Count > 1)
        {
          comboBoxDocuments.Enabled = true;
        }
      }
    }

    private bool CheckIfDataTableContainsEntry(string title, int curHashCode)
    {
      // A row matches only when both title and hash code match, and rows whose values cannot be
      // compared are skipped. As a side effect, the table is created here if it does not exist
      // yet.
      bool ret = false;
      if (DTApplicationDocuments != null && DTApplicationDocuments.Rows != null && DTApplicationDocuments.Rows.Count > 0)
      {
        foreach (System.Data.DataRow DR in DTApplicationDocuments.Rows)
        {
          try
          {
            if (DR[MCategoryBrowserConstants.ColumnName_Title].Equals(title) && (int)DR[MCategoryBrowserConstants.ColumnName_HashCode] == curHashCode)
            {
              ret = true;
              break;
            }
          }
          catch { }
        }
      }
      if (DTApplicationDocuments == null)
      {
        InitializeDTApplicationDocumentsTable();
      }
      return ret;
    }

    public void RemoveDocumentFromComboBoxDocuments(string title, int docHashCode)
    {
      // Removes the row whose title and hash match and then picks a new selection. If the removed
      // row was selected, the active document's row is chosen; otherwise the same document stays
      // selected. Removing the last row closes the form.
      if (DTApplicationDocuments != null && DTApplicationDocuments.Rows != null && DTApplicationDocuments.Rows.Count > 0)
      {
        System.Data.DataRow rowToRemove = null;
        bool currentToRemove = false;
        int index = -1;
        foreach (System.Data.DataRow DR in DTApplicationDocuments.Rows)
        {
          index++;
          try
          {
            if (DR[MCategoryBrowserConstants.ColumnName_Title].Equals(title) && (int)DR[MCategoryBrowserConstants.ColumnName_HashCode] == docHashCode)
            {
              rowToRemove = DR;
              break;
            }
          }
          catch { }
        }
        if (index < 0)
        {
          index = 0;
        }
        int currentSelectedIndex = comboBoxDocuments.SelectedIndex;
        object item = comboBoxDocuments.SelectedItem;
        if (item != null)
        {
          DataRowView DRV = item as DataRowView;
          if (DRV != null && DRV[MCategoryBrowserConstants.ColumnName_Title].Equals(title) && (int)DRV[MCategoryBrowserConstants.ColumnName_HashCode] == docHashCode)
          {
            currentToRemove = true;

          }
        }
        if (rowToRemove != null)
        {
          DTApplicationDocuments.Rows.Remove(rowToRemove);
          if (DTApplicationDocuments.Rows.Count > 0)
          {
            comboBoxDocuments.DataSource = DTApplicationDocuments.DefaultView;
            comboBoxDocuments.DisplayMember = MCategoryBrowserConstants.ColumnName_Title;
            comboBoxDocuments.ValueMember = MCategoryBrowserConstants.ColumnName_HashCode;
            if (currentToRemove)
            {
              try
              {
                // g ends at the active document's row, or at the last row if none matches.
                int g = -1;
                foreach (System.Data.DataRow DR in DTApplicationDocuments.Rows)
                {
                  g++;
                  try
                  {
                    if (DR[MCategoryBrowserConstants.ColumnName_Title].Equals(_uiApp.ActiveUIDocument.Document.Title) && (int)DR[MCategoryBrowserConstants.ColumnName_HashCode] == _uiApp.ActiveUIDocument.Document.GetHashCode())
                    {
                      break;
                    }
                  }
                  catch { }
                }
                comboBoxDocuments.SelectedIndex = g;
              }
              catch
              {
                comboBoxDocuments.SelectedIndex = 0;
              }
            }
            else
            {
              // Example: with rows A, B, C and C selected at index 2, removing A (index 0) shifts
              // C to index 1, so 1 is selected. With A selected at 0, removing C (index 2) leaves
              // index 0.
              if (index > currentSelectedIndex)
              {
                comboBoxDocuments.SelectedIndex = currentSelectedIndex;
              }
              else
              {
                if (currentSelectedIndex - 1 >= 0)
                {
                  comboBoxDocuments.SelectedIndex = currentSelectedIndex - 1;
                }
                else
                {
                  comboBoxDocuments.SelectedIndex = 0;
                }
              }
            }
            // The box stays enabled only while there are at least two documents to choose between.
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

    public void RenameDocumentInDTApplicationDocumentsTable(string newTitle, int hashcode)
    {
      // Matches on the hash code alone, since the title is what changed, and only the first
      // matching row is updated. Rebinding then restores the previous index. An outer error is
      // shown with the localized renaming message.
      try
      {
        bool rename = false;
        foreach (System.Data.DataRow DR in DTApplicationDocuments.Rows)
        {
          try
          {
            if ((int)DR[MCategoryBrowserConstants.ColumnName_HashCode] == hashcode)
            {
              if (!DR[MCategoryBrowserConstants.ColumnName_Title].Equals(newTitle))
              {
                rename = true;
                DR[MCategoryBrowserConstants.ColumnName_Title] = newTitle;
              }
              break;
            }
          }
          catch { }
        }
        if (rename)
        {
          if (comboBoxDocuments != null && comboBoxDocuments.Items != null && comboBoxDocuments.Items.Count > 0)
          {
            int currentSelectedIndex = comboBoxDocuments.SelectedIndex;

            comboBoxDocuments.DataSource = DTApplicationDocuments.DefaultView;
            comboBoxDocuments.DisplayMember = MCategoryBrowserConstants.ColumnName_Title;
            comboBoxDocuments.ValueMember = MCategoryBrowserConstants.ColumnName_HashCode;
            try
            {
              comboBoxDocuments.SelectedIndex = currentSelectedIndex;
            }
            catch { }
          }
        }
      }
      catch (Exception exc)
      {
        MessageBox.Show(string.Format(Localization.GetString("messageRenamingError"), exc.Message), ConfigAppDomain.GetComponentDisplayName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    /// <summary>
    /// Allows user to select multiple Element Types in the catBrowser List
    /// </summary>
    internal void EnableMultiSelction()
    {
      // Needed for the several-item path in ItemSelectedEventHandler and for the batch load in
      // LoadOrPromptToPlaceFamilySymbol.
      this.catBrowser.ListViewImages.MultiSelect = true;
    }


  }
}
