/*
 * Backs a WPF browser of Revit family types, shown as a tree of category, family and type, for one
 * open document at a time. Construction and each document switch run the same chain.
 * FillCategories picks category ids into _familyHash, and FormatFamilyHashFromCategoryHash turns
 * them into family ids in _familyIdHash. A search over those ids reaches FoundFamiliesCallBack,
 * which rebuilds FilteredCategories, and SelectFirstNode then checks the first category and copies
 * the checked types into SelectedNodes. The commands read SelectedTypes to open one family for
 * editing, or to copy or load types into the active document and ask Revit to place one.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.Common.Model;
using LanmeNo.CommonControls.UI.DialogService;
using LanmeNo.CommonControls.UI.ViewLayoutManagement;
using LanmeNo.ElementUtils;
using LanmeNo.ProgressBar;
using LanmeNo.Revit.Extentions.Forms.Moddles.Events;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using LanmeNo.Wpf.Extensions.Base;
using Ac.Mui;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using LanmeNo.CollectionExtensions;

namespace LanmeNo.Revit.Extentions.Forms.Moddles.ViewModels
{
    /// <summary>
    /// Implements IViewLayoutViewModel so the view layout manager can hold this object as
    /// ViewLayoutVM; the layout buttons here never set ViewType themselves but pass each request to
    /// that manager through SetViewType.
    /// </summary>
    public class CategoryBrowserVM : ViewModelBase, IViewLayoutViewModel
    {
        /// <summary>
        /// Revit application handle. Its ActiveUIDocument is always the target for loading and
        /// placement, while _currentDoc is the document being browsed; the two differ once the user
        /// picks another entry in Documents.
        /// </summary>
        private Autodesk.Revit.UI.UIApplication _uiApp;
        /// <summary>
        /// Document whose categories and families fill both trees. It starts as the active document
        /// and changes only in UpdateCurrentDoc; every collector, element lookup and EditFamily
        /// call in this class uses it.
        /// </summary>
        private Autodesk.Revit.DB.Document _currentDoc;
        /// <summary>
        /// Despite its name, this set holds category ids, not families. FillCategories fills it,
        /// and FillDataTable, FormatFamilyHashFromCategoryHash and FillTreeViewFiltered all iterate
        /// it, so it must be filled before any of them runs.
        /// </summary>
        private System.Collections.Generic.HashSet<Autodesk.Revit.DB.ElementId> _familyHash;
        /// <summary>
        /// Family element ids of every FamilySymbol in the _familyHash categories whose family
        /// passes AdditionalFamilyFilter. It is the search domain given to MSearchManager and, for
        /// a blank search box, the result itself.
        /// </summary>
        private System.Collections.Generic.HashSet<Autodesk.Revit.DB.ElementId> _familyIdHash;
        /// <summary>
        /// When true, StartSearch and SearchBySearchRequest do nothing at all, so the filtered tree
        /// and the search fields keep whatever they held before.
        /// </summary>
        private bool _filterAssemblys;
        /// <summary>
        /// Receives search results through DynamicInvoke with a HashSet of ids, the request and a
        /// bool, so it must accept exactly those three arguments; a delegate with another signature
        /// fails only when a search runs. The constructor and RefreshBrowserWithNewDocument reset
        /// it to FoundFamiliesCallBack, replacing any callback set through SetSearchCallback.
        /// </summary>
        private System.Delegate _returnCallback;
        /// <summary>
        /// When true, FillTreeViewFiltered merges the families of every category that does not
        /// allow bound parameters and is not in the analytical list into one node carrying the
        /// localized annotation symbols caption.
        /// </summary>
        private bool _groupAnnotationSymbolsAsInRevit;
        /// <summary>
        /// Created inside the constructor, so ChangeFamilies hears only
        /// FamilyCollectionChangedEvent messages published on this very instance.
        /// </summary>
        private readonly Prism.Events.IEventAggregator _eventAggregator;
        /// <summary>
        /// Optional limit on which collected categories are shown; null or empty means all of them.
        /// Entries that FillCategories did not collect are dropped, with the single numbered
        /// exception handled there.
        /// </summary>
        private System.Collections.Generic.HashSet<Autodesk.Revit.DB.BuiltInCategory> _predefinedCategories;
        /// <summary>
        /// Extra test applied to each family in FormatFamilyHashFromCategoryHash; the default
        /// accepts every family. The constructor builds _familyIdHash before any caller can replace
        /// this field, so a replacement takes effect only from the next
        /// RefreshBrowserWithNewDocument.
        /// </summary>
        public System.Predicate<Autodesk.Revit.DB.Family> AdditionalFamilyFilter =
            (family) =>
            {
                return true;
            };

        /// <summary>
        /// When non-null, FillDataTable keeps only symbols whose family has one of these placement
        /// types. It is not applied when _familyIdHash is built, so searches and the filtered tree
        /// are not limited by it.
        /// </summary>
        private System.Collections.Generic.List<Autodesk.Revit.DB.FamilyPlacementType> _familyPlacementTypes;
        /// <summary>
        /// Set in the constructor, which also hands it this object as ViewLayoutVM; all four layout
        /// commands route through it.
        /// </summary>
        public IViewLayoutManager ViewLayoutManager { get; set; }
        /// <summary>
        /// Signature that FoundFamiliesCallBack matches. Wrapping the callback in it gives
        /// _returnCallback the exact parameter list against which DynamicInvoke checks the three
        /// arguments passed by the search methods.
        /// </summary>
        private delegate void FoundFamilies(
            System.Collections.Generic.HashSet<Autodesk.Revit.DB.ElementId> filteredFamilies,
            MSearchRequestManager searchRequest, bool showMessage);

        /// <summary>
        /// Every error and no-result message in this class goes through this one service instance,
        /// each call passing null as the last argument.
        /// </summary>
        private LanmeNo.CommonControls.UI.DialogService.IMessageDialogService _messageDialogService = new LanmeNo.CommonControls.UI.DialogService.MessageDialogService();
        /// <summary>
        /// Starts at Thumbnails, which matches the initial zoom width of 110, so
        /// ThumbnailsViewCommand begins disabled.
        /// </summary>
        private LanmeNo.CommonControls.UI.ViewLayout _viewType = CommonControls.UI.ViewLayout.Thumbnails;

        /// <summary>
        /// Zoom width tied to each layout. A layout command is disabled only when ViewType is that
        /// layout and ZoomValueWidth equals its entry here: Details at width 40 disables
        /// DetailsViewCommand, while Details at width 55 leaves it enabled, so the user can snap
        /// back to the layout's own size.
        /// </summary>
        private System.Collections.Generic.Dictionary<CommonControls.UI.ViewLayout, int> _viewLayoutSize =
            new System.Collections.Generic.Dictionary<CommonControls.UI.ViewLayout, int>()
            {
                { CommonControls.UI.ViewLayout.Large, 150 },
                { CommonControls.UI.ViewLayout.Thumbnails, 110 },
                { CommonControls.UI.ViewLayout.MedThumb, 70 },
                { CommonControls.UI.ViewLayout.Details, 40 }};
        /// <summary>
        /// Always true; the Documents setter still raises its change so bindings re-read it.
        /// </summary>
        public bool IsDocumentsEnabled { get; } = true;

        /// <summary>
        /// Order matters: the first entry, search by family name, is what SearchType returns when
        /// nothing has been set.
        /// </summary>
        public List<string> SearchTypes { get; } = new List<string>()
            { Localization.GetString("comboBoxItemSearchControlSearchFamilyName"), Localization.GetString("comboBoxItemSearchControlSearchFamilyTypeName") };

        /// <summary>
        /// The first entry, equals, becomes the default SearchCondition when none is set, although
        /// DeserializeAndSetSearchRequest immediately sets contains. The values are localized
        /// display strings, and these strings, not indexes, are what go into MSearchRequestManager.
        /// </summary>
        public List<string> SearchConditions { get; } = new List<string>()
        {
            Localization.GetString("comboBoxItemSearchEquals"),
            Localization.GetString("comboBoxItemSearchDoesNotEqual"),
            Localization.GetString("comboBoxItemSearchContains"),
            Localization.GetString("comboBoxItemSearchDoesNotContain"),
            Localization.GetString("comboBoxItemSearchBeginsWith"),
            Localization.GetString("comboBoxItemSearchDoesNotBeginWith"),
            Localization.GetString("comboBoxItemSearchEndsWith"),
            Localization.GetString("comboBoxItemSearchDoesNotEndWith"),
        };

        /// <summary>
        /// Search box text. StartSearch treats null, empty or whitespace-only text as a request to
        /// show every family in _familyIdHash.
        /// </summary>
        private string _searchBoxText = string.Empty;
        /// <summary>
        /// Unfiltered tree, filled once by FillDataTable from the constructor; it is not rebuilt
        /// when the browsed document changes.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<CategoryVM> _categories = new System.Collections.ObjectModel.ObservableCollection<CategoryVM>();
        /// <summary>
        /// Tree the search results fill. FillTreeViewFiltered replaces this field with a sorted
        /// copy, so anything holding the old collection keeps a stale one after each search.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<CategoryVM> _filteredCategories = new System.Collections.ObjectModel.ObservableCollection<CategoryVM>();
        /// <summary>
        /// Flat list of checked FamilyTypeVM items, rebuilt by FillSelectedTypes or replaced
        /// wholesale by ChangeFamilies.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<FamilyTypeVM> _selectedNodes = new System.Collections.ObjectModel.ObservableCollection<FamilyTypeVM>();
        /// <summary>
        /// Selection the open and load commands act on. This class only clears it; its contents
        /// arrive through the public setter or from code that changes the collection.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<FamilyTypeVM> _selectedTypes = new System.Collections.ObjectModel.ObservableCollection<FamilyTypeVM>();
        /// <summary>
        /// Both zoom values start at 110, the Thumbnails entry in _viewLayoutSize, to match the
        /// initial _viewType.
        /// </summary>
        private int _zoomValueWidth = 110;
        private int _zoomValueHeight = 110;
        private bool _smallForm;
        /// <summary>
        /// Created lazily by the Documents getter and null until that getter is first read.
        /// </summary>
        private ObservableCollection<DisplayModel> _documents;
        /// <summary>
        /// Stored choice; the SelectedDoc getter re-resolves it against Documents on every read.
        /// </summary>
        private DisplayModel _selectedDoc;
        /// <summary>
        /// This and _searchCondition stay null until first read, when their getters fill them with
        /// the first list entry.
        /// </summary>
        private string _searchType;
        private string? _searchCondition;

        /// <summary>
        /// Order matters: FillCategories must run before FillDataTable and
        /// FormatFamilyHashFromCategoryHash, which both read _familyHash; the callback must be set
        /// before the default search invokes it; _eventAggregator must exist before
        /// SubscribeEvents; SelectFirstNode comes last so it sees the tree the default search
        /// built. uiApp needs an ActiveUIDocument and viewLayoutManager must be non-null, since
        /// both are dereferenced here.
        /// </summary>
        public CategoryBrowserVM(
            UIApplication uiApp,
            IViewLayoutManager viewLayoutManager,
            bool groupAnnotationSymbolsAsInRevit,
            HashSet<BuiltInCategory>? predefinedCategories = null,
            List<FamilyPlacementType>? placementTypes = null,
            bool smallForm = false)
        {
            _uiApp = uiApp;
            // Browsing starts on the active document; Documents and SelectedDoc can move it to
            // another open document later.
            _currentDoc = _uiApp.ActiveUIDocument.Document;
            _groupAnnotationSymbolsAsInRevit = groupAnnotationSymbolsAsInRevit;
            _predefinedCategories = predefinedCategories;
            _familyPlacementTypes = placementTypes;
            _smallForm = smallForm;
            FillCategories();
            FillDataTable();
            // Every family of the chosen categories becomes the search domain; FillDataTable's
            // placement-type filter does not apply to this set.
            _familyIdHash = FormatFamilyHashFromCategoryHash(_familyHash);
            FoundFamilies foundFamilies = new FoundFamilies(
                FoundFamiliesCallBack);
            SetSearchCallback(foundFamilies);
            // Runs a contains search with empty text on family names and no no-result message; a
            // non-empty result fills FilteredCategories and is saved as XML.
            DeserializeAndSetSearchRequest();
            InitializeCommands();
            _eventAggregator = new EventAggregator();
            // Each layout command can execute unless the view already shows that layout at its own
            // width. The lambdas read the fields each time the command's state is evaluated, so
            // later changes to ViewType or ZoomValueWidth are picked up.
            DetailsViewCommand = new RelayCommandWithRS(ExecuteDetailsViewCommand,
                (args) => _viewType != CommonControls.UI.ViewLayout.Details || !((ViewLayoutSize[CommonControls.UI.ViewLayout.Details] == ZoomValueWidth)));
            MediumThumbnailsViewCommand = new RelayCommandWithRS(ExecuteMediumThumbnailsViewCommand,
                (args) => _viewType != CommonControls.UI.ViewLayout.MedThumb || !((ViewLayoutSize[CommonControls.UI.ViewLayout.MedThumb] == ZoomValueWidth)));
            ThumbnailsViewCommand = new RelayCommandWithRS(ExecuteThumbnailsViewCommand,
                (args) => _viewType != CommonControls.UI.ViewLayout.Thumbnails || !((ViewLayoutSize[CommonControls.UI.ViewLayout.Thumbnails] == ZoomValueWidth)));
            LargeThumbnailsViewCommand = new RelayCommandWithRS(ExecuteLargeThumbnailsViewCommand,
                (args) => _viewType != CommonControls.UI.ViewLayout.Large || !((_viewLayoutSize[CommonControls.UI.ViewLayout.Large] == ZoomValueWidth)));
            // Opening needs exactly one type in SelectedTypes; loading accepts any non-empty
            // selection.
            OpenFamilyCommand = new RelayCommandWithRS(ExecuteOpenCommand, IsFamilySelected);
            LoadFamiliesCommand = new RelayCommandWithRS(ExecuteLoadFamiliesCommand, (args) => !SelectedTypes.IsEmptyIList());
            ViewLayoutManager = viewLayoutManager;
            // Registers this view model with the manager, which then drives the layout for this
            // browser.
            ViewLayoutManager.ViewLayoutVM = this;
            SubscribeEvents();
            // Checks the first filtered category with all its families and types and fills
            // SelectedNodes, so the view opens with a selection in place.
            SelectFirstNode();
        }
        /// <summary>
        /// Raises change notification; the layout commands' CanExecute lambdas read the backing
        /// field directly.
        /// </summary>
        public LanmeNo.CommonControls.UI.ViewLayout ViewType
        {
            get { return this._viewType; }
            set { this.SetProperty(ref this._viewType, value, (string)nameof(ViewType)); }
        }
        /// <summary>
        /// The four Execute…ViewCommand methods end here; the manager, not this method, decides how
        /// the requested layout is applied.
        /// </summary>
        private void SetViewType(LanmeNo.CommonControls.UI.ViewLayout viewType)
        {
            this.ViewLayoutManager.SetViewType(viewType);
        }

        /// <summary>
        /// Assigned in InitializeCommands without a CanExecute, so the search command is always
        /// available.
        /// </summary>
        public LanmeNo.Wpf.Extensions.Base.RelayCommand SearchCommand { get; private set; }

        public bool FilterAssemblys
        {
            get => _filterAssemblys;
            set { SetProperty(ref _filterAssemblys, value, nameof(FilterAssemblys)); }
        }

        /// <summary>
        /// The first read builds the list from the documents open in Revit; later reads return the
        /// same list, so documents opened afterwards appear only if a new list is assigned through
        /// the setter.
        /// </summary>
        public ObservableCollection<LanmeNo.Common.Model.DisplayModel> Documents
        {
            get
            {
                if (_documents is null)
                {
                    this._documents = new ObservableCollection<LanmeNo.Common.Model.DisplayModel>();
                    FillDocumentsCombobox();
                }

                return this._documents;
            }
            set
            {
                this.SetProperty(ref this._documents, value, (string)nameof(Documents));
                // Raised after replacing the list so bindings re-check IsDocumentsEnabled.
                OnPropertyChanged(nameof(IsDocumentsEnabled));
            }
        }

        /// <summary>
        /// Adds one DisplayModel per open document, with the hash code as a string for Id and the
        /// title as Name, skipping any document whose title or id string is already listed. Two
        /// open documents with the same title therefore give a single entry, the one met first.
        /// </summary>
        private void FillDocumentsCombobox()
        {
            foreach (Autodesk.Revit.DB.Document doc in this._uiApp.Application.Documents)
            {
                if (doc is not null)
                {
                    // Count() <= 0 means no existing entry matched either the title or the id
                    // string, so this document is new to the list.
                    if (this._documents.FindAllExt(x => x.Name == doc.Title || x.Id == doc.GetHashCode().ToString()).Count() <= 0)
                    {
                        this._documents.Add(new LanmeNo.Common.Model.DisplayModel()
                        {
                            Id = doc.GetHashCode().ToString(),
                            Name = doc.Title
                        });
                    }
                }
            }
        }

        public bool IsSmallForm { get => _smallForm; set { SetProperty(ref _smallForm, value, nameof(IsSmallForm)); } }

        /// <summary>
        /// Looks up the stored choice by id, or by name when the id no longer matches, and falls
        /// back to the first document; the result is written back to the field without raising a
        /// change. With an empty Documents list it returns null.
        /// </summary>
        public LanmeNo.Common.Model.DisplayModel SelectedDoc
        {
            get
            {
                DisplayModel selectedDoc =
                Documents.FirstOrDefault(x => x.Id == _selectedDoc?.Id || x.Name == _selectedDoc?.Name) ??
                Documents.FirstOrDefault();
                return this._selectedDoc = selectedDoc;
            }
            // After storing, switches _currentDoc, rebuilds the trees for it and refreshes the
            // load button state. Setting null in effect selects the first listed document, because
            // UpdateCurrentDoc reads SelectedDoc, whose getter falls back to that entry.
            set
            {
                SetProperty(ref _selectedDoc, value, nameof(SelectedDoc));
                UpdateCurrentDoc();
                RefreshBrowserWithNewDocument();
                OnPropertyChanged(nameof(IsLoadFamiliesButtonEnabled));
            }
        }

        /// <summary>
        /// A document matches only when both its hash-code string and its title equal the selected
        /// entry. With no match _currentDoc keeps its old value, and the following refresh rebuilds
        /// the browser for that same document.
        /// </summary>
        private void UpdateCurrentDoc()
        {
            foreach (Autodesk.Revit.DB.Document doc in _uiApp.Application.Documents)
            {
                if (doc.GetHashCode().ToString() == SelectedDoc.Id && doc.Title.Equals(SelectedDoc.Name))
                {
                    this._currentDoc = doc;
                }
            }
        }

        /// <summary>
        /// Lazily defaults to the first search type and keeps it, without raising a change.
        /// </summary>
        public string SearchType
        {
            get
            {
                _searchType = _searchType ?? SearchTypes.FirstOrDefault();
                return _searchType;
            }
            set { SetProperty(ref _searchType, value, nameof(SearchType)); }
        }

        /// <summary>
        /// Same lazy default as SearchType, using the first search condition.
        /// </summary>
        public string SearchCondition
        {
            get
            {
                _searchCondition= _searchCondition ?? SearchConditions.FirstOrDefault();
                return _searchCondition;
            }
            set { SetProperty(ref _searchCondition, value, nameof(SearchCondition)); }
        }

        public string SearchBoxText
        {
            get => _searchBoxText;
            set { SetProperty(ref _searchBoxText, value, nameof(SearchBoxText)); }
        }

        public ObservableCollection<CategoryVM> Categories
        {
            get => _categories;
            set { SetProperty(ref _categories, value, nameof(Categories)); }
        }

        public ObservableCollection<CategoryVM> FilteredCategories
        {
            get => _filteredCategories;
            set { SetProperty(ref _filteredCategories, value, nameof(FilteredCategories)); }
        }

        public ObservableCollection<FamilyTypeVM> SelectedNodes
        {
            get => _selectedNodes;
            set { SetProperty(ref _selectedNodes, value, nameof(SelectedNodes)); }
        }

        public ObservableCollection<FamilyTypeVM> SelectedTypes
        {
            get => _selectedTypes;
            set { SetProperty(ref _selectedTypes, value, nameof(SelectedTypes)); }
        }

        /// <summary>
        /// Builds _familyHash from a fixed series of category lookups in _currentDoc. A lookup that
        /// gives null is skipped; a lookup inside a try that throws drops the rest of that try
        /// block. The ids go into a set, so a category found twice counts once. excludeCategories
        /// removes ids by number, and _predefinedCategories can narrow the result, falling back to
        /// the full set if nothing is left.
        /// </summary>
        private void FillCategories(System.Collections.Generic.List<int> excludeCategories = null)
        {
            Autodesk.Revit.DB.Categories categories = _currentDoc.Settings.Categories;
            Autodesk.Revit.DB.Category cat = null;
            // Reset first: the predefined-category branch below adds to this set and relies on it
            // starting empty.
            _familyHash = new HashSet<Autodesk.Revit.DB.ElementId>();
            // Despite its name, this set collects the ids to include; only the excludeCategories
            // step removes from it.
            System.Collections.Generic.HashSet<Autodesk.Revit.DB.ElementId> familyHashForExcludeCategories =
                new HashSet<Autodesk.Revit.DB.ElementId>();
            List<Autodesk.Revit.DB.Category> categoryList = new List<Autodesk.Revit.DB.Category>();
            // Categories here are addressed by raw BuiltInCategory numbers; a null result is left
            // out, and the list keeps lookup order until it is sorted by name further down.
            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-20034005)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2009656)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2009655)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2009654)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2009653)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2009652)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2009651)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2009650)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2009649)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2009040)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2009021)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2009020)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2009011)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2008155)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2008154)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2008153)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2008133)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2008131)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2008129)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2008127)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2008115)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2008100)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2008088)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2008086)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2008084)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2008082)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2008080)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2008078)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2008076)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2008061)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2008060)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2008057)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2008056)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2008048)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2008047)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2008038)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2008017)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2008014)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2008004)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2008003)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2006080)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2005255)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2005254)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2005253)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2005252)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2005251)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2005250)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2005130)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2005030)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2005029)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2005028)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2005027)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2005026)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2005025)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2005024)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2005023)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2005022)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2005021)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2005020)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2005019)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2005018)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2005017)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2005016)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2005015)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2005014)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2005013)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2005012)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2005011)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2005010)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2005009)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2005008)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2005007)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2005006)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2005004)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2005003)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2005002)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2005001)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2005000)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2003410)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2003405)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2001355)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2001269)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2001267)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2000917)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2000485)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2000480)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2000460)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2000450)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2000270)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2000268)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2000266)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2000133)];
            if (cat != null)
                categoryList.Add(cat);

            //Model
            cat = categories[Autodesk.Revit.DB.BuiltInCategory.OST_DuctTerminal];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2005301)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[Autodesk.Revit.DB.BuiltInCategory.OST_CableTrayFitting];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[Autodesk.Revit.DB.BuiltInCategory.OST_Casework];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[Autodesk.Revit.DB.BuiltInCategory.OST_Columns];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[Autodesk.Revit.DB.BuiltInCategory.OST_CommunicationDevices];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[Autodesk.Revit.DB.BuiltInCategory.OST_ConduitFitting];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[Autodesk.Revit.DB.BuiltInCategory.OST_DataDevices];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[Autodesk.Revit.DB.BuiltInCategory.OST_Doors];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[Autodesk.Revit.DB.BuiltInCategory.OST_DuctAccessory];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[Autodesk.Revit.DB.BuiltInCategory.OST_DuctFitting];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[Autodesk.Revit.DB.BuiltInCategory.OST_ElectricalEquipment];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[Autodesk.Revit.DB.BuiltInCategory.OST_ElectricalFixtures];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[Autodesk.Revit.DB.BuiltInCategory.OST_Entourage];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[Autodesk.Revit.DB.BuiltInCategory.OST_FireAlarmDevices];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[Autodesk.Revit.DB.BuiltInCategory.OST_Furniture];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[Autodesk.Revit.DB.BuiltInCategory.OST_FurnitureSystems];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[Autodesk.Revit.DB.BuiltInCategory.OST_GenericModel];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[Autodesk.Revit.DB.BuiltInCategory.OST_LightingDevices];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[Autodesk.Revit.DB.BuiltInCategory.OST_LightingFixtures];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[Autodesk.Revit.DB.BuiltInCategory.OST_Mass];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[Autodesk.Revit.DB.BuiltInCategory.OST_MechanicalEquipment];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[Autodesk.Revit.DB.BuiltInCategory.OST_NurseCallDevices];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[Autodesk.Revit.DB.BuiltInCategory.OST_Parking];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[Autodesk.Revit.DB.BuiltInCategory.OST_PipeAccessory];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[Autodesk.Revit.DB.BuiltInCategory.OST_PipeFitting];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[Autodesk.Revit.DB.BuiltInCategory.OST_Planting];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[Autodesk.Revit.DB.BuiltInCategory.OST_PlumbingFixtures];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[Autodesk.Revit.DB.BuiltInCategory.OST_SecurityDevices];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[Autodesk.Revit.DB.BuiltInCategory.OST_Site];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[Autodesk.Revit.DB.BuiltInCategory.OST_SpecialityEquipment];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[Autodesk.Revit.DB.BuiltInCategory.OST_Sprinklers];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[Autodesk.Revit.DB.BuiltInCategory.OST_StructuralColumns];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2009030)];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[Autodesk.Revit.DB.BuiltInCategory.OST_StructuralFoundation];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[Autodesk.Revit.DB.BuiltInCategory.OST_StructuralFraming];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[Autodesk.Revit.DB.BuiltInCategory.OST_StructuralStiffener];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[Autodesk.Revit.DB.BuiltInCategory.OST_TelephoneDevices];
            if (cat != null)
                categoryList.Add(cat);

            cat = categories[Autodesk.Revit.DB.BuiltInCategory.OST_Windows];
            if (cat != null)
                categoryList.Add(cat);

            // This lookup sits in its own try, so a failure skips only this one category and the
            // ones after it are still tried.
            try
            {
                cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2001336)];
                if (cat != null)
                    categoryList.Add(cat);
            }
            catch
            {
            }

            // When the indexer gives nothing for -2009600, the category comes from the first
            // element returned by GetTrussTypes that has a non-null Category. If that call returns
            // null, or walking its result throws, an id built from -2009600 goes straight into the
            // set, so that id still takes part even without a Category object.
            try
            {
                cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2009600)];
                if (cat != null)
                {
                    categoryList.Add(cat);
                }
                else
                {
                    var trussTypes = _currentDoc.GetTrussTypes();
                    if (trussTypes == null)
                    {
                        familyHashForExcludeCategories.Add(ElementIdWrapper.Create(-2009600L));
                    }
                    else
                    {
                        try
                        {
                            foreach (var t in trussTypes)
                            {
                                if (t != null && t.Category != null)
                                {
                                    categoryList.Add(t.Category);
                                    // Only the first usable element is needed; its Category stands
                                    // for the rest.
                                    break;
                                }
                            }
                        }
                        catch
                        {
                            familyHashForExcludeCategories.Add(ElementIdWrapper.Create(-2009600L));
                        }
                    }    
                }
            }
            catch
            {
            }

            // A throw anywhere in this block skips every later lookup in it, so the order of these
            // lookups decides which categories survive a failure; the innermost lookup has its own
            // try so its failure costs only itself.
            try
            {
                // Windows was already added above; the repeat collapses when the ids are copied
                // into the set below.
                cat = categories[Autodesk.Revit.DB.BuiltInCategory.OST_Windows];
                if (cat != null)
                    categoryList.Add(cat);

                cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2000267)];
                if (cat != null)
                    categoryList.Add(cat);

                cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2009630)];
                if (cat != null)
                    categoryList.Add(cat);

                cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2009633)];
                if (cat != null)
                    categoryList.Add(cat);

                cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2001263)];
                if (cat != null)
                    categoryList.Add(cat);

                cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2009636)];
                if (cat != null)
                    categoryList.Add(cat);

                cat = categories[Autodesk.Revit.DB.BuiltInCategory.OST_DetailComponents];
                if (cat != null)
                    categoryList.Add(cat);

                cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2008037)];
                if (cat != null)
                    categoryList.Add(cat);

                cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2001390)];
                if (cat != null)
                    categoryList.Add(cat);

                cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2001391)];
                if (cat != null)
                    categoryList.Add(cat);

                cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2000269)];
                if (cat != null)
                    categoryList.Add(cat);

                cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2000996)];
                if (cat != null)
                    categoryList.Add(cat);

                cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2001268)];
                if (cat != null)
                    categoryList.Add(cat);

                cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2008101)];
                if (cat != null)
                    categoryList.Add(cat);

                cat = categories[Autodesk.Revit.DB.BuiltInCategory.OST_Topography];
                if (cat != null)
                    categoryList.Add(cat);

                try
                {
                    cat = categories[(Autodesk.Revit.DB.BuiltInCategory)(-2000280)];
                    if (cat != null)
                        categoryList.Add(cat);
                }
                catch
                {
                }
            }
            catch
            {
            }

            // Sorted by category name before the ids are copied into the set; the Contains check
            // and the set itself both drop repeats.
            categoryList =
                categoryList.OrderBy(x => x.Name).ToList();
            foreach (Autodesk.Revit.DB.Category category in categoryList)
            {
                if (!familyHashForExcludeCategories.Contains(category.Id))
                {
                    familyHashForExcludeCategories.Add(category.Id);
                }
            }

            // excludeCategories carries plain integer ids; each is widened to long, wrapped as an
            // id and removed, and a failure on one entry skips only that entry.
            if (excludeCategories != null)
            {
                foreach (int excludeCartegoryInt in excludeCategories)
                {
                    try
                    {
                        familyHashForExcludeCategories.Remove(ElementIdWrapper.Create((long)excludeCartegoryInt));
                    }
                    catch
                    {
                    }
                }
            }

            // Null or empty predefined categories mean the full collected set is shown. Because &&
            // binds tighter than ||, the test reads as (non-null and empty) or null.
            if (_predefinedCategories != null && _predefinedCategories.Count == 0 || _predefinedCategories is null)
            {
                _familyHash = familyHashForExcludeCategories;
            }
            else
            {
                // Each predefined category is kept only if FillCategories collected it. With
                // predefined {OST_Doors, OST_Windows} and both collected, _familyHash ends up with
                // exactly those two ids; a predefined category that was not collected is dropped,
                // except -2009600, which is added by number whether collected or not.
                foreach (Autodesk.Revit.DB.BuiltInCategory bic in _predefinedCategories)
                {
                    try
                    {
                        // A throw while resolving or testing one predefined category skips only
                        // that entry.
                        cat = Autodesk.Revit.DB.Category.GetCategory(_currentDoc, bic);
                        if (cat != null && cat.Id != null && familyHashForExcludeCategories.Contains(cat.Id) &&
                            !_familyHash.Contains(cat.Id))
                        {
                            _familyHash.Add(cat.Id);
                        }
                        else
                        {
                            if (bic == (Autodesk.Revit.DB.BuiltInCategory)(-2009600))
                            {
                                _familyHash.Add(ElementIdWrapper.Create(-2009600L));
                            }
                        }
                    }
                    catch
                    {
                    }
                }

                // If no predefined category survived, the full collected set is used, so an
                // unmatched predefined list behaves like no list.
                if (_familyHash == null || _familyHash != null && _familyHash.Count == 0)
                {
                    _familyHash = familyHashForExcludeCategories;
                }
            }
        }

        /// <summary>
        /// Builds the unfiltered Categories tree. For each category id every element type is
        /// collected; categories with none are skipped, non-FamilySymbol types are dropped, the
        /// placement filter applies when set, and symbols are grouped by family name in name order.
        /// </summary>
        private void FillDataTable()
        {
            foreach (Autodesk.Revit.DB.ElementId catID in _familyHash)
            {
                Autodesk.Revit.DB.FilteredElementCollector fec = new Autodesk.Revit.DB.FilteredElementCollector(_currentDoc);
                var llf2 = fec.OfCategoryId(catID).WhereElementIsElementType();
                System.Collections.Generic.IList<Autodesk.Revit.DB.Element> fSymbols = llf2.ToElements();
                if (fSymbols.Count == 0)
                    continue;

                // Grouping keys on the family name, so two different families with equal names
                // share one FamilyVM, built from the first symbol's family.
                var groups = fSymbols.Select(e => new { e, fs = e as Autodesk.Revit.DB.FamilySymbol })
                    .Where(a => a.fs != null)
                    .Where(a => _familyPlacementTypes == null || (_familyPlacementTypes.Contains(a.fs.Family.FamilyPlacementType)))
                    .GroupBy(x => x.fs.Family.Name, a => a.fs).OrderBy(g => g.Key);

                //now fill category
                CategoryVM categoryVM = new CategoryVM(fSymbols[0].Category);
                foreach (var group in groups)
                {
                    FamilyVM familyVM = new FamilyVM(group.FirstOrDefault().Family);
                    foreach (var fs2 in group)
                    {
                        FamilyTypeVM vm = new FamilyTypeVM(fs2);
                        familyVM.FamilyTypes.Add(vm);
                    }

                    categoryVM.Families.Add(familyVM);
                }

                // A category whose symbols were all filtered out gets no node. The node takes its
                // category from fSymbols[0], the first element type collected, whether or not it
                // is a FamilySymbol.
                if (categoryVM.Families.Count > 0)
                    this._categories.Add(categoryVM);
            }
        }

        /// <summary>
        /// Builds a fixed default request: contains, empty text, family-name search.
        /// SearchBySearchRequest then copies these values into SearchType, SearchCondition and
        /// SearchBoxText, so the search fields are reset each time this runs.
        /// </summary>
        private void DeserializeAndSetSearchRequest()
        {
            MSearchRequestManager mSearchRequestManager = new MSearchRequestManager();
            mSearchRequestManager.SearchCondition = Localization.GetString("comboBoxItemSearchContains");
            mSearchRequestManager.SearchText = "";
            mSearchRequestManager.SearchType = Localization.GetString("comboBoxItemSearchControlSearchFamilyName");
            // No message on empty results, so opening a document in which nothing matches stays
            // silent.
            SearchBySearchRequest(mSearchRequestManager, false);
        }

        /// <summary>
        /// Turns category ids into the set of families owning their FamilySymbols. Each element
        /// type in each category is checked, and every FamilySymbol whose family passes
        /// AdditionalFamilyFilter adds its family id. The set keeps one id per family: a category
        /// holding family F with three types adds F once. An empty input gives an empty set; a null
        /// input throws.
        /// </summary>
        private System.Collections.Generic.HashSet<Autodesk.Revit.DB.ElementId> FormatFamilyHashFromCategoryHash(
            System.Collections.Generic.HashSet<Autodesk.Revit.DB.ElementId> familyHash
        )
        {
            System.Collections.Generic.HashSet<Autodesk.Revit.DB.ElementId> resultHash =
                new HashSet<Autodesk.Revit.DB.ElementId>();
            foreach (Autodesk.Revit.DB.ElementId catID in familyHash)
            {
                Autodesk.Revit.DB.FilteredElementCollector fec = new Autodesk.Revit.DB.FilteredElementCollector(_currentDoc);
                var llf2 = fec.OfCategoryId(catID).WhereElementIsElementType();
                System.Collections.Generic.IList<Autodesk.Revit.DB.Element> fSymbols = llf2.ToElements();
                foreach (Autodesk.Revit.DB.Element fs in fSymbols)
                {
                    if (fs is Autodesk.Revit.DB.FamilySymbol)
                    {
                        Autodesk.Revit.DB.FamilySymbol fSymbol = (Autodesk.Revit.DB.FamilySymbol)fs;
                        if (AdditionalFamilyFilter(fSymbol.Family))
                        {
                            resultHash.Add(((Autodesk.Revit.DB.Element)fSymbol.Family).Id);
                        }
                    }
                }
            }
            return resultHash;
        }

        /// <summary>
        /// Checks the first category in FilteredCategories together with all its families and
        /// types, then rebuilds SelectedNodes. It only adds checks, so callers that want a single
        /// selection clear the tree first, as FillTreeViewFiltered does. With an empty tree
        /// SelectedNodes ends up empty.
        /// </summary>
        private void SelectFirstNode()
        {
            if (this.FilteredCategories.Count > 0)
            {
                this.FilteredCategories[0].IsSelected = true;
                foreach (FamilyVM familyVM in this.FilteredCategories[0].Families)
                {
                    familyVM.IsSelected = true;
                    foreach (FamilyTypeVM familyTypeVM in familyVM.FamilyTypes)
                    {
                        familyTypeVM.IsSelected = true;
                    }
                }
            }

            //Fill SelectedTypes
            FillSelectedTypes();
        }

        /// <summary>
        /// Pushes checks downward and never removes any: a checked category checks all its families
        /// and types, and in an unchecked category each checked family checks all its types.
        /// SelectedNodes is not refreshed here; FillSelectedTypes does that.
        /// </summary>
        public void SetSelectedNodes()
        {
            if (this.FilteredCategories.Count > 0)
            {
                foreach (CategoryVM categoryVM in this.FilteredCategories)
                {
                    if (categoryVM.IsSelected)
                    {
                        foreach (FamilyVM familyVM in categoryVM.Families)
                        {
                            familyVM.IsSelected = true;
                            foreach (FamilyTypeVM familyTypeVM in familyVM.FamilyTypes)
                            {
                                familyTypeVM.IsSelected = true;
                            }
                        }
                    }
                    else
                    {
                        foreach (FamilyVM familyVM in categoryVM.Families)
                        {
                            if (familyVM.IsSelected)
                            {
                                foreach (FamilyTypeVM familyTypeVM in familyVM.FamilyTypes)
                                {
                                    familyTypeVM.IsSelected = true;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears the checks on every level of FilteredCategories; SelectedNodes and SelectedTypes
        /// are left as they are.
        /// </summary>
        public void UnselectAllNodes()
        {
            if (this.FilteredCategories.Count > 0)
            {
                foreach (CategoryVM categoryVM in this.FilteredCategories)
                {
                    categoryVM.IsSelected = false;
                    foreach (FamilyVM familyVM in categoryVM.Families)
                    {
                        familyVM.IsSelected = false;
                        foreach (FamilyTypeVM familyTypeVM in familyVM.FamilyTypes)
                        {
                            familyTypeVM.IsSelected = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds SelectedNodes from the checked types of the filtered tree, in tree order. It
        /// fills SelectedNodes, not SelectedTypes, so the open and load commands do not see the
        /// result.
        /// </summary>
        public void FillSelectedTypes()
        {
            this.SelectedNodes.Clear();
            foreach (CategoryVM categoryVM in this.FilteredCategories)
            {
                foreach (FamilyVM familyVM in categoryVM.Families)
                {
                    foreach (FamilyTypeVM familyTypeVM in familyVM.FamilyTypes)
                    {
                        if (familyTypeVM.IsSelected)
                        {
                            this._selectedNodes.Add(familyTypeVM);
                        }
                    }
                }
            }

            // The collection raises its own change events; this extra notice makes bindings to the
            // property itself re-read it.
            OnPropertyChanged(nameof(SelectedNodes));
        }

        /// <summary>
        /// Handler for FamilyCollectionChangedEvent: it puts the published collection itself into
        /// SelectedNodes, not a copy.
        /// </summary>
        private void ChangeFamilies(System.Collections.ObjectModel.ObservableCollection<FamilyTypeVM> selectedTypes)
        {
            this.SelectedNodes = selectedTypes;
        }

        /// <summary>
        /// Search from the UI. The three search fields go into a request; non-blank text runs
        /// MSearchManager over _familyIdHash, while blank text skips the search and passes all of
        /// _familyIdHash, so clearing the box shows every family again. Results reach the callback
        /// with messages on, and the search fields are not rewritten.
        /// </summary>
        private void StartSearch()
        {
            MSearchRequestManager searchRequest =
                new MSearchRequestManager();

            searchRequest.SearchType = SearchType;
            searchRequest.SearchCondition = SearchCondition;
            searchRequest.SearchText = SearchBoxText;
            // While FilterAssemblys is set, the search button does nothing.
            if (!this.FilterAssemblys)
            {
                if (!string.IsNullOrWhiteSpace(searchRequest.SearchText))
                {
                    MSearchManager searchManager = new MSearchManager(
                        _familyIdHash,
                        searchRequest, _uiApp, _currentDoc);
                    System.Collections.Generic.HashSet<Autodesk.Revit.DB.ElementId> foundFamilies = searchManager.Search();
                    // A null result becomes an empty set so the callback sees no hits and can show
                    // its message.
                    if (foundFamilies != null)
                    {
                        // DynamicInvoke binds the arguments at run time; an exception inside the
                        // callback would come back wrapped in TargetInvocationException, though
                        // FoundFamiliesCallBack swallows its own.
                        this._returnCallback.DynamicInvoke(foundFamilies, searchRequest, true);
                    }
                    else
                    {
                        foundFamilies = new System.Collections.Generic.HashSet<Autodesk.Revit.DB.ElementId>();
                        this._returnCallback.DynamicInvoke(foundFamilies, searchRequest, true);
                    }
                }
                else
                {
                    this._returnCallback.DynamicInvoke(_familyIdHash, searchRequest, true);
                }
            }

        }

        /// <summary>
        /// Runs a built or stored request even with blank text, leaving MSearchManager to decide
        /// what that matches, then writes the request's type, condition and text back to the search
        /// fields. Nothing happens while FilterAssemblys is true, the fields included.
        /// _returnCallback must be set first or the invoke throws.
        /// </summary>
        public void SearchBySearchRequest(MSearchRequestManager searchRequest,
            bool showMessage = true
        )
        {
            if (!this.FilterAssemblys)
            {
                MSearchManager searchManager = new MSearchManager(
                    _familyIdHash,
                    searchRequest, _uiApp, _currentDoc);
                System.Collections.Generic.HashSet<Autodesk.Revit.DB.ElementId> foundFamilies = searchManager.Search();
                if (foundFamilies != null)
                {
                    this._returnCallback.DynamicInvoke(foundFamilies, searchRequest, showMessage);
                }
                else
                {
                    foundFamilies = new System.Collections.Generic.HashSet<Autodesk.Revit.DB.ElementId>();
                    this._returnCallback.DynamicInvoke(foundFamilies, searchRequest, showMessage);
                }

                // Copying back after the callback keeps the search fields in step with the request
                // just run, which resets them to the default after construction or a document
                // switch.
                this.SearchType = searchRequest.SearchType;
                this.SearchCondition = searchRequest.SearchCondition;
                this.SearchBoxText = searchRequest.SearchText;
            }
        }

        /// <summary>
        /// Any Delegate is accepted; a wrong signature surfaces only as an exception from
        /// DynamicInvoke when a search runs.
        /// </summary>
        public void SetSearchCallback(System.Delegate d)
        {
            this._returnCallback = d;
        }

        /// <summary>
        /// Applies a non-empty result to the filtered tree and only then saves the request as XML,
        /// so only requests that found something are written. An empty or null result leaves the
        /// tree untouched and, when showMessage is true, shows the no-results dialog. Every
        /// exception, including one from saving, is swallowed.
        /// </summary>
        public void FoundFamiliesCallBack(
            System.Collections.Generic.HashSet<Autodesk.Revit.DB.ElementId> filteredFamilies,
            MSearchRequestManager searchRequest,
            bool showMessage)

        {
            try
            {
                if (filteredFamilies != null && filteredFamilies.Count > 0)
                {
                    SetFilteredFamilies(filteredFamilies);
                    // The request is written to the file named by XMLFamilySearchContolFileName
                    // through the shared ApplicationData helper.
                    LanmeNo.Utilities.AppDomainUtils.ApplicationData.SerializeXml(searchRequest, XMLFamilySearchContolFileName.XmlFileName);
                }
                else if (showMessage)
                {
                    _messageDialogService.ShowOkDialog(LanmeNo.Utilities.AppDomainUtils.ConfigAppDomain.GetComponentDisplayName(),
                        Ac.Mui.Localization.GetString("messageSearchYieldedNoResults"),
                        CommonControls.UI.DialogService.MessageDialogResult.Error, null);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Rebuilds FilteredCategories from a set of element ids. It does nothing while _familyHash
        /// is null, which can only be the case before FillCategories has run.
        /// </summary>
        public void SetFilteredFamilies(System.Collections.Generic.HashSet<Autodesk.Revit.DB.ElementId> filteredFamilies)
        {
            if (_familyHash != null)
            {
                this.FilteredCategories.Clear();
                FillTreeViewFiltered(filteredFamilies);
            }
        }

        /// <summary>
        /// Accepts ids of families or of family symbols. Families are placed per category in
        /// _familyHash order, each with its symbols. Once a symbol id is met, the tree is built
        /// entirely from result2, covering every symbol id in the input, and both loops stop.
        /// Afterwards categories, families and types are sorted by name and the selection reset to
        /// the first category, or SelectedNodes is cleared when nothing was found. Exceptions are
        /// swallowed, leaving the tree as far as it got.
        /// </summary>
        private void FillTreeViewFiltered(System.Collections.Generic.HashSet<Autodesk.Revit.DB.ElementId> filteredFamilies)
        {
            try
            {
                //Grouping
                var result2 = filteredFamilies
                    .Select(e => new { e, fs = CollectorUtils.GetElement(_currentDoc, e) as Autodesk.Revit.DB.FamilySymbol })
                    .Where(a => a.fs != null)
                    .GroupBy(x => x.fs.Category.Name, a => a.fs)
                    .Select(g => new
                    {
                        CategoryName = g.Key,
                        Groups = g.GroupBy(c => c.Family.Name).Select(g2 => g2)
                    });
                // result2 above groups the symbol ids of the input by category name, then by
                // family name; ids of families, or ids that resolve to nothing, fall out of it.
                // found stops the outer loop once the symbol path has built the tree.
                bool found = false;

                // The order of this set decides the order nodes are added before the sort below,
                // and which category's family creates a shared annotation node.
                foreach (Autodesk.Revit.DB.ElementId catId in _familyHash)
                {
                    CategoryVM? categoryVmForAdd = null;
                    // Stays true unless an existing annotation node was reused; that node is
                    // already in FilteredCategories and must not be added a second time.
                    bool categoryVmForAddNotExistBefore = true;
                    foreach (Autodesk.Revit.DB.ElementId summaryElementId in filteredFamilies)
                    {
                        Autodesk.Revit.DB.Element el = CollectorUtils.GetElement(_currentDoc, summaryElementId);
                        Autodesk.Revit.DB.Family? family = el as Autodesk.Revit.DB.Family;
                        if (family != null)
                        {
                            // Only families of the category being visited are taken on this pass;
                            // the others wait for their own category's pass, so each family id is
                            // looked up once per category.
                            if (family.FamilyCategory.Id == catId)
                            {
                                if (categoryVmForAdd is null)
                                {
                                    // Worked case with grouping on: families from two categories
                                    // that both fail AllowsBoundParameters and are not analytical.
                                    // The first category's pass creates a node with the annotation
                                    // caption and adds it after the inner loop; the second pass
                                    // finds that node by caption and appends its families without
                                    // adding it again.
                                    if (_groupAnnotationSymbolsAsInRevit)
                                    {
                                        if (!family.FamilyCategory.AllowsBoundParameters &&
                                            !CategoryUtils.analyticalCategoryIds.Contains(
                                                family.FamilyCategory.Id.IntOrLong()))
                                        {
                                            foreach (var category in FilteredCategories)
                                            {
                                                // Matching is by the localized caption, so any node
                                                // already carrying that caption is reused.
                                                if (category.CategoryName ==
                                                    Ac.Mui.Localization.GetString(
                                                        "globalCaptionAnnotationSymbols"))
                                                {
                                                    categoryVmForAdd = category;
                                                    categoryVmForAddNotExistBefore = false;
                                                    break;
                                                }
                                            }

                                            if (categoryVmForAdd is null)
                                            {
                                                categoryVmForAdd = new CategoryVM(family.FamilyCategory);
                                                // The shared node keeps the first such family's
                                                // category but shows the common caption.
                                                categoryVmForAdd.CategoryName = Ac.Mui.Localization.GetString(
                                                    "globalCaptionAnnotationSymbols");
                                            }
                                        }
                                        else
                                        {
                                            categoryVmForAdd = new CategoryVM(family.FamilyCategory);
                                        }
                                    }
                                    else
                                    {
                                        categoryVmForAdd = new CategoryVM(family.FamilyCategory);
                                    }
                                }
                                FamilyVM fVM = new FamilyVM(family);
                                // The types come from family.Symbols(), not from the search input,
                                // so a family hit lists its types regardless of which one matched.
                                foreach (Autodesk.Revit.DB.FamilySymbol fs in family.Symbols())
                                {
                                    FamilyTypeVM ftVM = new FamilyTypeVM(fs);
                                    fVM.FamilyTypes.Add(ftVM);
                                }

                                categoryVmForAdd.Families.Add(fVM);
                            }
                        }
                        else if (el is Autodesk.Revit.DB.FamilySymbol)
                        {
                            // Symbol path: result2 already holds every symbol id of the input, so
                            // one pass builds all category nodes, each with one FamilyVM per
                            // family name holding only the matched symbols.
                            foreach (var categories in result2)
                            {
                                categoryVmForAdd = null;
                                foreach (var group in categories.Groups)
                                {
                                    FamilyVM famVM = null;
                                    foreach (var fs in group)
                                    {
                                        if (categoryVmForAdd is null)
                                        {
                                            categoryVmForAdd = new CategoryVM(fs.Category);
                                        }

                                        if (famVM is null)
                                        {
                                            famVM = new FamilyVM(fs.Family);
                                        }

                                        FamilyTypeVM ftVM = new FamilyTypeVM(fs);
                                        famVM.FamilyTypes.Add(ftVM);
                                    }

                                    if (famVM != null && famVM.FamilyTypes.Count > 0)
                                    {
                                        categoryVmForAdd.Families.Add(famVM);
                                    }
                                }

                                if (categoryVmForAdd != null && categoryVmForAdd.Families.Count > 0)
                                {
                                    FilteredCategories.Add(categoryVmForAdd);
                                }
                            }

                            // found makes the outer loop stop as well, so the family-by-category
                            // logic is not used for the rest of the input.
                            found = true;
                            break;
                        }
                    }

                    if (found)
                        break;

                    // Adds the node built for this category once, after all its families were
                    // collected.
                    if (categoryVmForAddNotExistBefore && categoryVmForAdd != null)
                    {
                        FilteredCategories.Add(categoryVmForAdd);
                    }
                }


                if (FilteredCategories.Count > 0)
                {
                    // Replaces the backing field with a name-sorted copy instead of sorting in
                    // place; the setter is bypassed, so the change notice below is what tells the
                    // view to rebind.
                    this._filteredCategories =
                        new System.Collections.ObjectModel.ObservableCollection<CategoryVM>(this._filteredCategories
                            .OrderBy(x => x.CategoryName));

                    foreach (CategoryVM cat in this._filteredCategories)
                    {
                        // Families and their types are sorted by name into fresh collections,
                        // which the view picks up when it rebinds after the notice below.
                        cat.Families =
                            new System.Collections.ObjectModel.ObservableCollection<FamilyVM>(cat.Families.OrderBy(x =>
                                x.FamilyName));
                        foreach (FamilyVM famvm in cat.Families)
                        {
                            famvm.FamilyTypes =
                                new System.Collections.ObjectModel.ObservableCollection<FamilyTypeVM>(
                                    famvm.FamilyTypes.OrderBy(x => x.FamilyTypeName));
                        }
                    }

                    OnPropertyChanged(nameof(this.FilteredCategories));

                    // Unselect first because SelectFirstNode only adds checks; the
                    // FillSelectedTypes call inside it then rebuilds SelectedNodes.
                    UnselectAllNodes();
                    SelectFirstNode();
                }
                else
                {
                    // With no matches the tree stays empty and so does SelectedNodes;
                    // SelectedTypes is left as it was.
                    this.SelectedNodes.Clear();
                }
            }
            catch (Exception)
            {
            }
        } 

        /// <summary>
        /// The layout, open and load commands are created in the constructor; only the search
        /// command is made here.
        /// </summary>
        private void InitializeCommands()
        {
            this.SearchCommand = new RelayCommand(ExecuteSearchCommand);
        }

        /// <summary>
        /// The parameter is ignored; the search uses the bound SearchType, SearchCondition and
        /// SearchBoxText.
        /// </summary>
        public void ExecuteSearchCommand(object parameter)
        {
            StartSearch();
        }

        public RelayCommandWithRS DetailsViewCommand { get; private set; }
        public RelayCommandWithRS MediumThumbnailsViewCommand { get; private set; }
        public RelayCommandWithRS ThumbnailsViewCommand { get; private set; }
        public RelayCommandWithRS LargeThumbnailsViewCommand { get; private set; }
        public RelayCommandWithRS LoadFamiliesCommand { get; private set; }
        public RelayCommandWithRS OpenFamilyCommand { get; private set; }

        /// <summary>
        /// True only when more than one document is listed and the browsed document's title differs
        /// from the active one's. With two documents open and the active one browsed it is false;
        /// selecting the other makes it true. Documents are compared by title, so two with the same
        /// title count as one here.
        /// </summary>
        public bool IsLoadFamiliesButtonEnabled
        {
            get
            {
                // With a single listed document there is no other document to load from, so
                // loading stays off.
                if (Documents.Count <= 1)
                    return false;

                if (this._currentDoc.Title != this._uiApp.ActiveUIDocument.Document.Title)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Each layout command ignores its parameter and asks the manager for its own layout.
        /// </summary>
        public void ExecuteThumbnailsViewCommand(object parameter)
        {
            SetViewType(CommonControls.UI.ViewLayout.Thumbnails);
        }

        public void ExecuteMediumThumbnailsViewCommand(object parameter)
        {
            SetViewType(CommonControls.UI.ViewLayout.MedThumb);
        }

        public void ExecuteDetailsViewCommand(object parameter)
        {
            SetViewType(CommonControls.UI.ViewLayout.Details);
        }

        public void ExecuteLargeThumbnailsViewCommand(object parameter)
        {
            SetViewType(CommonControls.UI.ViewLayout.Large);
        }

        /// <summary>
        /// Exactly one type must be selected; with two or more the open command stays disabled.
        /// </summary>
        public bool IsFamilySelected(object parameter)
        {
            return !(this.SelectedTypes.IsEmptyIList()) && this.SelectedTypes.Count == 1;
        }

        public void ExecuteLoadFamiliesCommand(object parameter)
        {
            LoadFamilies();
        }

        public void ExecuteOpenCommand(object parameter)
        {
            OpenFamily();
        }

        /// <summary>
        /// Opens the family of the first selected type as a document of its own: older .rfa files
        /// are cleared from the app data folder, the family is opened with EditFamily, saved under
        /// its name with an .rfa extension, closed, and the saved file is then opened and
        /// activated.
        /// </summary>
        private void OpenFamily()
        {
            TryToDeleteAllRfaFilesInAppDataFolder();
            if (!(this.SelectedTypes.IsEmptyIList()))
            {
                // SelectedTypes[0].FSymbolId must resolve to a FamilySymbol in _currentDoc; this
                // cast sits outside the try, so any other element surfaces as an exception from
                // the command.
                Autodesk.Revit.DB.Family family =
                    ((Autodesk.Revit.DB.FamilySymbol)CollectorUtils.GetElement(this._currentDoc, SelectedTypes[0].FSymbolId)).Family;
                try
                {
                    Autodesk.Revit.DB.Document doc = this._currentDoc.EditFamily(family);
                    string path;
                    try
                    {
                        // The family name becomes the file name, so families with the same name
                        // map to the same path; the cleanup above runs before every save.
                        path = LanmeNo.Utilities.AppDomainUtils.ApplicationData.GetFileName(family.Name + ".rfa", true);
                        doc.SaveAs(path);
                    }
                    finally
                    {
                        // The family document is closed without saving whether or not SaveAs
                        // succeeded, so it never stays open; path is read only after a successful
                        // save.
                        doc.Close(false);
                    }
                    this._uiApp.OpenAndActivateDocument(path);
                }
                catch (Exception)
                {
                    // A failure is explained by checking the family: not editable and in place
                    // each get their own message and return early; anything else gets the general
                    // message, and the exception text is not shown.
                    string mBoxNeszavatkozizhatCaption = Ac.Mui.Localization.GetString("messageBoxCaptionMessage");
                    if (!family.IsEditable)
                    {
                        string mFamilyIsNotEditable = Ac.Mui.Localization.GetString("messageFamilyIsNotEditable");
                        _messageDialogService.ShowOkDialog(mBoxNeszavatkozizhatCaption, mFamilyIsNotEditable,
                            CommonControls.UI.DialogService.MessageDialogResult.Error, null);
                        return;
                    }

                    if (family.IsInPlace)
                    {
                        string mFamilyEditIsInPlace = Ac.Mui.Localization.GetString("messageFamilyEditIsInPlace");
                        _messageDialogService.ShowOkDialog(mBoxNeszavatkozizhatCaption,
                          mFamilyEditIsInPlace,
                            CommonControls.UI.DialogService.MessageDialogResult.Error, null);
                        return;
                    }

                    string mCantEditFamily = Ac.Mui.Localization.GetString("messageCantEditFamily");
                    _messageDialogService.ShowOkDialog(mBoxNeszavatkozizhatCaption,
                        mCantEditFamily,
                        CommonControls.UI.DialogService.MessageDialogResult.Error, null);
                }
            }
        }

        /// <summary>
        /// Deletes every .rfa file directly under the roaming AppData folder combined with the
        /// product and sub-product folder names. Each name comes from configuration, with the
        /// resource string as the fallback value. A failure on one file is swallowed and the next
        /// is tried; a failure listing the folder ends the cleanup silently.
        /// </summary>
        private void TryToDeleteAllRfaFilesInAppDataFolder()
        {
            string appDataFolder =
                Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string productG15 = LanmeNo.Revit.Extentions.Properties.Resources.ApplicationData_ProductG15;
            string subProductG15 = LanmeNo.Revit.Extentions.Properties.Resources.ApplicationData_SubProductG15;
            string productG15Custom =
                LanmeNo.Utilities.AppDomainUtils.ConfigAppDomain.GetValue("ApplicationData_ProductG15", productG15);
            string subProductG15Custom =
                LanmeNo.Utilities.AppDomainUtils.ConfigAppDomain.GetValue("ApplicationData_SubProductG15", subProductG15);
            string productSubProductG15 =
                System.IO.Path.Combine(productG15Custom, subProductG15Custom);
            string needToCheckPathDir =
                System.IO.Path.Combine(appDataFolder,
                    productSubProductG15);
            if (System.IO.Directory.Exists(needToCheckPathDir))
            {
                try
                {
                    foreach (string checkedFile in Directory.GetFiles(needToCheckPathDir, "*.rfa"))
                    {
                        if (!string.IsNullOrEmpty(checkedFile) && System.IO.File.Exists(checkedFile))
                        {
                            System.IO.FileInfo fileInfo = new System.IO.FileInfo(checkedFile);
                            // File.Delete refuses read-only files, so the flag is cleared first;
                            // if clearing fails, the delete is still tried and its failure
                            // ignored.
                            if (fileInfo.IsReadOnly)
                            {
                                try
                                {
                                    fileInfo.IsReadOnly = false;
                                }
                                catch
                                {
                                }
                            }
                        }

                        try
                        {
                            System.IO.File.Delete(checkedFile);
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
        /// Runs LoadOrPromptToPlaceFamilySymbol through the shared TaskExecutor; both the load
        /// command and OnDragDrop end here.
        /// </summary>
        private void LoadFamilies()
        {
            LanmeNo.Common.Excecutors.AppDomainBasedStatic.TaskExecutor.ExecuteTaskModalOrModless(() =>
            {
                LoadOrPromptToPlaceFamilySymbol();
            }, "");
        }

        /// <summary>
        /// One selected type: the type is made available in the active document and Revit is asked
        /// to start placing it. Several types: each type's family is loaded into the active
        /// document without placement, and only when another document is browsed. An empty
        /// selection does nothing. In the single-type path every failure ends in a dialog; in the
        /// multi-type path only the collected per-type errors are shown.
        /// </summary>
        private void LoadOrPromptToPlaceFamilySymbol(bool promtToPlace = true)
        {
            if (!(this.SelectedTypes.IsEmptyIList()) && this.SelectedTypes.Count == 1)
            {
                try
                {
                    // Placement needs an active document that is not a family document; a family
                    // document gets its own message below, and a missing document gets the
                    // no-active-document message.
                    if (this._uiApp is not null && this._uiApp != null && this._uiApp.ActiveUIDocument != null &&
                        this._uiApp.ActiveUIDocument.Document != null && !this._uiApp.ActiveUIDocument.Document.IsFamilyDocument)
                    {
                        Autodesk.Revit.DB.Element el = CollectorUtils.GetElement(this._currentDoc, this.SelectedTypes[0].FSymbolId);

                        if (el is not null && el != null)
                        {
                            Autodesk.Revit.DB.FamilySymbol fSymbol = el as Autodesk.Revit.DB.FamilySymbol;
                            if (fSymbol is not null && fSymbol != null)
                            {
                                string familySymboleName = fSymbol.Name;

                                // Documents are told apart by title. When another document is
                                // browsed, a type with the same type name, family name and
                                // category already in the active document is reused instead of
                                // being copied.
                                if (!this._currentDoc.Title.Equals(this._uiApp.ActiveUIDocument.Document.Title))
                                {
                                    Autodesk.Revit.DB.FamilySymbol newFamilySymbol =
                                        this._uiApp.ActiveUIDocument.Document.GetFamilySymbolBySymbolNameFamilyNameAndCategory(
                                            familySymboleName, fSymbol.Family.Name, fSymbol.Category);
                                    if (newFamilySymbol != null)
                                    {
                                        fSymbol = newFamilySymbol;
                                    }
                                    else
                                    {
                                        // Copying into the active document needs an open
                                        // transaction there; it is committed only while still
                                        // started and rolled back on failure.
                                        Autodesk.Revit.DB.Transaction
                                            t = new Transaction(this._uiApp.ActiveUIDocument.Document);
                                        t.Start("LoadFamilies");
                                        try
                                        {
                                            System.Collections.Generic.ICollection<Autodesk.Revit.DB.ElementId> ret =
                                                Autodesk.Revit.DB.ElementTransformUtils.CopyElements(this._currentDoc,
                                                    (new System.Collections.Generic.List<Autodesk.Revit.DB.ElementId>()
                                                    {
                                                        fSymbol.Id
                                                    }), this._uiApp.ActiveUIDocument.Document, null,
                                                    new Autodesk.Revit.DB.CopyPasteOptions());
                                            // Reset so that only a FamilySymbol returned by the
                                            // copy can be placed; if several ids come back, the
                                            // last FamilySymbol among them wins, and none leaves
                                            // nothing to place.
                                            fSymbol = null;
                                            if (ret is not null && ret != null && ret.Count > 0)
                                            {
                                                foreach (Autodesk.Revit.DB.ElementId elementId in ret)
                                                {
                                                    if (elementId != Autodesk.Revit.DB.ElementId.InvalidElementId)
                                                    {
                                                        Autodesk.Revit.DB.Element elNew =
                                                            CollectorUtils.GetElement(this._uiApp.ActiveUIDocument
                                                                .Document, elementId);
                                                        if (elNew is not null && elNew != null &&
                                                            elNew is Autodesk.Revit.DB.FamilySymbol)
                                                        {
                                                            fSymbol = (elNew as Autodesk.Revit.DB.FamilySymbol);
                                                        }
                                                    }
                                                }
                                            }

                                            this._uiApp.ActiveUIDocument.Document.RegenerateDocument();
                                            if (t != null && t.GetStatus() == Autodesk.Revit.DB.TransactionStatus.Started)
                                                t.Commit();
                                        }
                                        catch (Exception exc)
                                        {
                                            if (t != null && t.GetStatus() == Autodesk.Revit.DB.TransactionStatus.Started)
                                                t.RollBack();
                                            // Which symbol these checks see depends on where the
                                            // throw happened: before the reset it is still the
                                            // source type, after it the copied type or null. Up to
                                            // three dialogs appear, the last always holding the
                                            // exception text.
                                            string mBoxNeszavatkozizhatCaption =
                                                LanmeNo.Utilities.AppDomainUtils.ConfigAppDomain.GetComponentName();
                                            if (fSymbol != null && !fSymbol.Family.IsEditable)
                                            {
                                                string mFamilyIsNotEditable =
                                                    Ac.Mui.Localization.GetString("messageFamilyIsNotEditable");
                                                _messageDialogService.ShowOkDialog(mBoxNeszavatkozizhatCaption,
                                                    mFamilyIsNotEditable,
                                                    CommonControls.UI.DialogService.MessageDialogResult.Error, null);
                                            }

                                            if (fSymbol != null && fSymbol.Family.IsInPlace)
                                            {
                                                string mFamilyEditIsInPlace =
                                                    Ac.Mui.Localization.GetString("messageFamilyEditIsInPlace");
                                                _messageDialogService.ShowOkDialog(mBoxNeszavatkozizhatCaption,
                                                    mFamilyEditIsInPlace,
                                                    CommonControls.UI.DialogService.MessageDialogResult.Error, null);
                                            }

                                            string mCantEditFamily = exc.Message;
                                            this._messageDialogService.ShowOkDialog(mBoxNeszavatkozizhatCaption, mCantEditFamily,
                                                CommonControls.UI.DialogService.MessageDialogResult.Error, null);

                                            fSymbol = null;
                                        }
                                    }
                                }

                                // PostRequestForElementTypePlacement only queues the placement;
                                // Revit starts it after control returns to it, so a failure here
                                // is limited to the request itself.
                                if (fSymbol != null)
                                {
                                    try
                                    {
                                        this._uiApp.ActiveUIDocument.PostRequestForElementTypePlacement(fSymbol);
                                    }
                                    catch (System.Exception exc)
                                    {
                                        _messageDialogService.ShowOkDialog(LanmeNo.Utilities.AppDomainUtils.ConfigAppDomain.GetComponentName(),
                                            exc.Message,
                                            CommonControls.UI.DialogService.MessageDialogResult.Error, null);
                                    }
                                }
                            }
                        }
                    }
                    else if (this._uiApp != null && this._uiApp != null && this._uiApp.ActiveUIDocument != null &&
                             this._uiApp.ActiveUIDocument.Document != null && this._uiApp.ActiveUIDocument.Document.IsFamilyDocument)
                    {
                        string mDragDropIsDisabledInFamilyDocument =
                            Ac.Mui.Localization.GetString("messageDragDropIsDisabledInFamilyDocument");
                        _messageDialogService.ShowOkDialog(LanmeNo.Utilities.AppDomainUtils.ConfigAppDomain.GetComponentName(),
                            mDragDropIsDisabledInFamilyDocument,
                            CommonControls.UI.DialogService.MessageDialogResult.Error, null);
                    }
                    else
                    {
                        string mNoActiveDocument = Ac.Mui.Localization.GetString("messageNoActiveDocument");
                        _messageDialogService.ShowOkDialog( LanmeNo.Utilities.AppDomainUtils.ConfigAppDomain.GetComponentName(), mNoActiveDocument,
                            CommonControls.UI.DialogService.MessageDialogResult.Error, null);
                    }
                }
                catch (Exception exc)
                {
                    _messageDialogService.ShowOkDialog(LanmeNo.Utilities.AppDomainUtils.ConfigAppDomain.GetComponentName(),
                        exc.Message,
                        CommonControls.UI.DialogService.MessageDialogResult.Error, null);
                }
            }
            else if (!(this.SelectedTypes.IsEmptyIList()) && this.SelectedTypes.Count > 1)
            {
                try
                {
                    if (this._uiApp is not null && this._uiApp != null && this._uiApp.ActiveUIDocument != null &&
                        this._uiApp.ActiveUIDocument.Document != null)
                    {
                        // Bulk loading runs only when another document is browsed; with the active
                        // document browsed nothing happens.
                        if (!this._currentDoc.Title.Equals(this._uiApp.ActiveUIDocument.Document.Title))
                        {
                            Progress.Show(true, false);
                            Progress.ProgressMargue();
                            // count and max drive the progress text: with three selected types it
                            // reads Loading 1/3, then 2/3, then 3/3. max advances for each type
                            // with a non-null id, whether or not its element is found.
                            int count = this.SelectedTypes.Count;
                            int max = 1;
                            List<string> errorTypes = new List<string>();
                            foreach (FamilyTypeVM familyType in this.SelectedTypes)
                            {
                                if (familyType.FSymbolId != null)
                                {
                                    Autodesk.Revit.DB.Element el =
                                        CollectorUtils.GetElement(this._currentDoc, familyType.FSymbolId);

                                    if (el is not null && el != null)
                                    {
                                        Autodesk.Revit.DB.Document loadedDoc = null;

                                        Autodesk.Revit.DB.FamilySymbol fSymbol = el as Autodesk.Revit.DB.FamilySymbol;

                                        Progress.SetComment(
                                            string.Format("Loading {0}/{1}, {2}", max, count, fSymbol.Name));
                                        max++;
                                        try
                                        {
                                            // Each type opens its whole family and loads it into
                                            // the active document, so several types of one family
                                            // load that family once per type.
                                            loadedDoc =
                                                this._currentDoc.EditFamily(fSymbol.Family);
                                            loadedDoc.LoadFamily(this._uiApp.ActiveUIDocument.Document);
                                            loadedDoc.Close(false);
                                            // The family document is closed on success and on
                                            // failure, so none stays open between iterations.
                                            continue;
                                        }
                                        catch (Exception exc)
                                        {
                                            // Failures are collected rather than shown at once,
                                            // one line each in the form family : type - message.
                                            errorTypes.Add(fSymbol.Family.Name + " : " +
                                                           fSymbol.Name + " - " +
                                                           exc.Message);
                                            if (loadedDoc != null)
                                            {
                                                loadedDoc.Close(false);
                                            }
                                            continue;
                                        }
                                    }
                                    else
                                    {
                                        Progress.SetComment(string.Format("Loading {0}/{1}, {2}", max,
                                            count, ""));
                                        max++;
                                    }
                                }
                            }

                            if (Progress.IsShown)
                            {
                                Progress.Hide();
                            }

                            // All collected failures appear in one dialog after the progress
                            // window is hidden, appended one per line to the localized header.
                            if (errorTypes != null && errorTypes.Count > 0)
                            {
                                string mNotLoadedTypes = Ac.Mui.Localization.GetString("messageNotLoadedTypes");
                                foreach (string notLoadType in errorTypes)
                                {
                                    mNotLoadedTypes += notLoadType + "\n";
                                }

                                _messageDialogService.ShowOkDialog(LanmeNo.Utilities.AppDomainUtils.ConfigAppDomain.GetComponentName(),
                                    mNotLoadedTypes,
                                    CommonControls.UI.DialogService.MessageDialogResult.Error, null);
                            }
                        }
                    }
                }
                catch
                {
                    // Reached by exceptions thrown outside the per-type try, for instance when an
                    // element is not a FamilySymbol; only the progress window is hidden and no
                    // message is shown.
                    if (Progress.IsShown)
                    {
                        Progress.Hide();
                    }
                }
            }
        }

        /// <summary>
        /// Repeats the constructor's document-dependent steps for the current _currentDoc: clears
        /// both selections, recollects categories, recomputes the family ids, resets the callback
        /// and reruns the default search. FillDataTable is not rerun, so Categories keeps the first
        /// document's tree. If the default search finds nothing, FilteredCategories keeps its
        /// previous contents and SelectFirstNode checks their first category.
        /// </summary>
        public void RefreshBrowserWithNewDocument()
        {
            this.SelectedNodes.Clear();
            // Clearing SelectedTypes disables the open and load commands until a new selection
            // arrives, since both CanExecute checks need a non-empty list.
            this.SelectedTypes.Clear();
            FillCategories();
            FormatFamilyHashFromCategoryHash(_familyHash);
            _familyIdHash = FormatFamilyHashFromCategoryHash(_familyHash);
            FoundFamilies foundFamilies = new FoundFamilies(
                FoundFamiliesCallBack);
            SetSearchCallback(foundFamilies);
            DeserializeAndSetSearchRequest();
            SelectFirstNode();
        }

        /// <summary>
        /// Lets a view or helper raise a change for any property name.
        /// </summary>
        public void ChangeProperty(string name)
        {
            OnPropertyChanged(name);
        }

        /// <summary>
        /// Subscribes with Prism's default options, which hold the handler by weak reference, so
        /// the subscription does not keep this view model alive.
        /// </summary>
        private void SubscribeEvents()
        {
            _eventAggregator.GetEvent<FamilyCollectionChangedEvent>().Subscribe(ChangeFamilies);
        }

        /// <summary>
        /// Dropping runs the same load as the load command, with the current SelectedTypes, and
        /// marks the event handled so it goes no further.
        /// </summary>
        public void OnDragDrop(MouseEventArgs e)
        {
            this.LoadFamilies();
            e.Handled = true;
        }

        /// <summary>
        /// Exposes the dictionary itself, not a copy, so changes made through it alter the widths
        /// the layout commands' CanExecute checks compare against.
        /// </summary>
        public Dictionary<CommonControls.UI.ViewLayout, int> ViewLayoutSize
        {
            get => _viewLayoutSize;
        }

        /// <summary>
        /// Changing the width can re-enable a layout command: at Thumbnails, moving from 110 to 120
        /// makes ThumbnailsViewCommand executable again the next time its state is evaluated.
        /// </summary>
        public int ZoomValueWidth
        {
            get => _zoomValueWidth;
            set { SetProperty(ref _zoomValueWidth, value, nameof(ZoomValueWidth)); }
        }

        public int ZoomValueHeight
        {
            get => _zoomValueHeight;
            set { SetProperty(ref _zoomValueHeight, value, nameof(ZoomValueHeight)); }
        }
    }
}
