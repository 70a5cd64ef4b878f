/*
 * Drives a Revit quick-hide panel. It loads the elements of a chosen set of built-in categories
 * for one view, derives their parameters, and feeds a grouping tree and a properties grid. The
 * fields form one chain: CurrentCategories decides what CollectElements loads, AllElements feeds
 * CollectParameters and tree-node membership, and the grouping parameters held by
 * ModelPropertiesVM go into the saved QuickHideSettings. Tree, grid and repository manager talk to
 * this class through Prism events subscribed in the constructor. Checking tree nodes is debounced
 * and then hides the matching elements, with their dependents, temporarily in the active view
 * inside one transaction.
 */
using LanmeNo.BimCore.Comparers;
using LanmeNo.BimCore.Models.BimElement;
using LanmeNo.BimCore.Models.Parameters;
using LanmeNo.BimCore.Services.ElementFilterProviders;
using LanmeNo.BimCore.Services.ElementIdProviders;
using LanmeNo.BimCore.Services.ElementProviders;
using LanmeNo.BimCore.Services.Parameters;
using LanmeNo.BimCore.Services.Parameters.ParameterValues;
using LanmeNo.BimTreeCore.Models.Categories;
using LanmeNo.BimTreeCore.Models.Tree;
using LanmeNo.BimTreeCore.Persistance.QuickHide;
using LanmeNo.BimTreeCore.Resources;
using LanmeNo.BimTreeCore.Services.CategoryProviders;
using LanmeNo.BimTreeCore.UI.Categories;
using LanmeNo.BimTreeCore.UI.Events;
using LanmeNo.BimTreeCore.UI.Grouping;
using LanmeNo.BimTreeCore.UI.TreeOrganizerViews;
using LanmeNo.BimTreeCore.ViewModels.ModelPropertiesViewModels;
using LanmeNo.BimTreeCore.ViewModels.QuickHide;
using LanmeNo.Common.Excecutors.Debouncers;
using LanmeNo.Common.Excecutors.Interfaces;
using LanmeNo.Common.Model;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.CommonControls.UI.RepositoriesUI.RepositoryManager.Events;
using LanmeNo.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Repository.Data.Factory.Interfaces;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Comparers;
using LanmeNo.Wpf.Extensions.Base;
using LanmeNo.Wpf.Preload;
using Ac.Mui;
using Autodesk.Revit.DB;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LanmeNo.BimTreeCore.ViewModels.BIM
{
    public partial class QuickHideRepresenterModel : ViewModelBaseWithUIValidation
    {
        /// <summary>
        /// Supplies the main Doc, the ActiveUiDocument used for hiding, and AllDocumentsInfo, which
        /// is passed to the element providers.
        /// </summary>
        private DocumentContainer _docH;
        /// <summary>
        /// The view that scopes element collection and that visibility checks are made against when
        /// selecting.
        /// </summary>
        private ElementId _viewId;
        //
        private IExecutor<Action> _taskExecutor;
        /// <summary>
        /// Carries all messages to and from the tree, the properties grid and the repository
        /// manager.
        /// </summary>
        private IEventAggregator _eventAggregator;
        /// <summary>
        /// Builds a repository manager for a category list; InitializeRepositoryManager calls it
        /// with a copy of CurrentCategories.
        /// </summary>
        private IFactory<RepositoryManager<QuickHideSettings>, List<BuiltInCategory>> _repositoryManagerProvider;

        #region -- Services --
        /// <summary>
        /// Returns the non-type elements of the given categories for _viewId; CollectElements is
        /// its only caller here.
        /// </summary>
        private IIBimElementsByCategoriesProvider _elementsProviderByCategories;
        /// <summary>
        /// Gives the key CollectParameters dedupes elements by, so parameters are read from one
        /// element per key value instead of from every element.
        /// </summary>
        private IIBimElementUniqueGuidProvider _elementUniqueGuidProvider;
        #endregion

        #region -- Properties --
        #region -- Objects --

        public Page ParentView { get; set; }

        /// <summary>
        /// Replaced by each InitializeRepositoryManager call; the config commands call its
        /// ExecuteSaveCommand after changing grouping or categories.
        /// </summary>
        public RepositoryManager<QuickHideSettings> Repository
        {
            get { return _repository; }

            set
            {
                SetProperty(ref _repository, value);
            }
        }

        /// <summary>
        /// Created in ViewLoaded; the event handlers null-check it because events can arrive before
        /// that.
        /// </summary>
        public QuickHideTreeViewModel NavigationTreeVM
        {
            get { return _navigationTreeVM; }
            set
            {
                SetProperty(ref _navigationTreeVM, value);
            }
        }

        /// <summary>
        /// Created in ViewLoaded; its GroupingParameters are the source of the grouping Uids
        /// written into a saved configuration.
        /// </summary>
        public ModelPropertiesViewModel ModelPropertiesVM
        {
            get { return _modelPropertiesVM; }
            set
            {
                SetProperty(ref _modelPropertiesVM, value);
            }
        }

        /// <summary>
        /// Candidate categories for the category dialog; when null or empty the dialog gets a null
        /// candidate list.
        /// </summary>
        public IEnumerable<Category> AvailableCategories { get; set; }
        /// <summary>
        /// Input to CollectElements; BindActiveConfig and the category dialog replace it through
        /// the backing field.
        /// </summary>
        public List<BuiltInCategory> CurrentCategories
        {
            get { return _currentCategories; }

            set
            {
                SetProperty(ref _currentCategories, value);
            }
        }

        /// <summary>
        /// Filled by CollectElements; tree nodes test membership against it with Belongs.
        /// </summary>
        public IEnumerable<IBimElement> AllElements
        {
            get { return _allElements; }
            set
            {
                SetProperty(ref _allElements, value);
            }
        }

        /// <summary>
        /// Parameters of the collected elements, distinct by Uid and ordered by Source and then by
        /// Name using an alphanumeric comparer.
        /// </summary>
        public IEnumerable<IParamInfo> AllParameters
        {
            get { return _allParameters; }
            set
            {
                SetProperty(ref _allParameters, value);
            }
        }
        #endregion

        #region -- Commands --
        public ICommand ConfigureTreeCommand { get; private set; }
        public ICommand SelectCategoriesCommand { get; private set; }
        public ICommand AddRemoveColumnsCommand { get; private set; }
        #endregion
        #endregion

        #region -- Fields --
        private RepositoryManager<QuickHideSettings> _repository;



        private QuickHideTreeViewModel _navigationTreeVM;
        private ModelPropertiesViewModel _modelPropertiesVM;

        private List<BuiltInCategory> _currentCategories;
        private IEnumerable<IBimElement> _allElements;
        private IEnumerable<IParamInfo> _allParameters;
        /// <summary>
        /// The configuration last received from the repository, or a default built on demand;
        /// GetCurrentTreeAndSelectedParamsConfiguration updates and returns this same instance.
        /// </summary>
        private QuickHideSettings _currentConfiguration;

        /// <summary>
        /// Collapses a burst of after-checked notifications into one hide pass instead of one
        /// transaction per node.
        /// </summary>
        private Debouncer _treeNodeAfterCheckedEventDebouncer = new Debouncer(400);
        #endregion

        #region -- Methods --
        #region -- Constructors --
        /// <summary>
        /// Only stores dependencies and wires events and commands; the child view models and the
        /// data are created later, in ViewLoaded.
        /// </summary>
        public QuickHideRepresenterModel(
            DocumentContainer docH,
            ElementId viewId,
            IExecutor<Action> taskExecutor,
            IEventAggregator eventAggregator,
            IFactory<RepositoryManager<QuickHideSettings>, List<BuiltInCategory>> repositoryManagerProvider)
        {
            _docH = docH;
            _viewId = viewId;

            // Init services
            _elementsProviderByCategories = new ElementsProviderByCategories(
               _docH.AllDocumentsInfo,
               _viewId,
               new CategoryNotTypeElementsFilterProvider(),
               true);
            // Key provider that CollectParameters uses when it dedupes elements.
            _elementUniqueGuidProvider = new CategoryFamilyAssemblyGroupGuidProvider();

            _taskExecutor = taskExecutor;
            _eventAggregator = eventAggregator;
            _repositoryManagerProvider = repositoryManagerProvider;

            //Hendle events
            SubscibeEvents();

            //Init commands
            InitCommands();
        }

        /// <summary>
        /// Each handler below runs when another component publishes the matching event; none of
        /// them are unsubscribed in this class.
        /// </summary>
        private void SubscibeEvents()
        {
            _eventAggregator.GetEvent<TreeNodeSelectedEvent<TreeNodeVM>>().Subscribe(TreeNodeChanged);
            _eventAggregator.GetEvent<TreeNodeExpandedEvent<TreeNodeVM>>().Subscribe(TreeNodeExpanded);
            _eventAggregator.GetEvent<TreeNodeCheckedEvent<TreeNodeVM>>().Subscribe(TreeNodeChecked);
            _eventAggregator.GetEvent<TreeNodeAfterCheckedEvent>().Subscribe(TreeNodeAfterCheckedChanged);
            // The repository manager announces the active configuration here, and it may be null.
            _eventAggregator.GetEvent<RepositoryChangedEvent<QuickHideSettings>>().Subscribe(BindActiveConfig);
            _eventAggregator.GetEvent<TreeNodeExpandToLevelEvent<TreeNodeVM>>().Subscribe(TreeNodeExpandToLevel);
        }

        /// <summary>
        /// All three commands report they can always execute.
        /// </summary>
        private void InitCommands()
        {
            // Configure tree comand.
            ConfigureTreeCommand = new RelayCommand(
                ExecuteConfigureTreeCommand,
                CanExecuteConfigureTreeCommand);

            SelectCategoriesCommand = new RelayCommand(
                ExecuteSelectCategoriesCommand,
                CanExecuteSelectCategoriesCommand);

            AddRemoveColumnsCommand = new RelayCommand(
                ExecuteAddRemoveColumnsCommand,
                CanExecuteAddRemoveColumnsCommand);
        }

        /// <summary>
        /// Applies a configuration by copying its categories, reloading elements and parameters,
        /// and resolving its grouping Uids against AllParameters. Uids with no match are dropped
        /// silently, so with guids [A, B] where only A is found, the tree groups by [A] alone. A
        /// null configuration keeps the current categories and shows every parameter as a column.
        /// </summary>
        private void BindActiveConfig(QuickHideSettings obj)
        {
            if (obj != null)
            {
                _currentConfiguration = obj;
                // Copied into new lists so the settings object and this view model don't share a
                // category list.
                var categories = new List<BuiltInCategory>();
                if (!CollectionUtils.IsNullOrEmptyIList(obj.BuiltInCategories))
                {
                    categories.AddRange(obj.BuiltInCategories);
                }

                _currentCategories = new List<BuiltInCategory>();
                _currentCategories.AddRange(categories);

                // Elements must be loaded before parameters, because CollectParameters reads
                // _allElements; parameters must exist before the Uid lookup below.
                CollectElements();
                CollectParameters();

                var selectedParameters = new List<IParamInfo>();
                if (!CollectionUtils.IsNullOrEmptyIList(obj.GroupingParameterGuids))
                {
                    foreach (var guid in obj.GroupingParameterGuids)
                    {
                        var pi = AllParameters.FirstOrDefault(x => x.Uid == guid);
                        if (pi != null)
                        {
                            selectedParameters.Add(pi);
                        }
                    }
                }
                // Set before InitTree so the tree is rebuilt with the new grouping levels.
                _navigationTreeVM.SelectedParameters = selectedParameters;
                _navigationTreeVM.InitTree();

                // Go in config menu
                ModelPropertiesVM.ManageColumnsEnabled = false;
                // Assigned while ManageColumnsEnabled is false, and left true afterwards.
                ModelPropertiesVM.GroupingParameters = selectedParameters;
                ModelPropertiesVM.ManageColumnsEnabled = true;
            }
            else
            {
                // No configuration: the tree is rebuilt with its existing SelectedParameters.
                _navigationTreeVM.InitTree();
                ModelPropertiesVM.SelectedParameters = AllParameters?.ToList();
            }
        }

        /// <summary>
        /// Creates the child view models before loading data and building the repository, because
        /// BindActiveConfig and the tree handlers dereference them. Requires CurrentCategories to
        /// be set, since InitializeRepositoryManager calls ToList on it.
        /// </summary>
        public override void ViewLoaded()
        {
            NavigationTreeVM = new QuickHideTreeViewModel(
                _docH,
                _viewId,
                _taskExecutor,
                _eventAggregator);

            ModelPropertiesVM = new ModelPropertiesViewModel(
                _docH,
                _taskExecutor,
                _eventAggregator,
                new LanmeNo.BimTreeCore.Factories.ModelPropertiesColumns.ColumnProviderFactory(
                    _docH,
                    _taskExecutor).Construct());

            CollectElements();
            CollectParameters();
            InitializeRepositoryManager();
        }

        private void InitializeRepositoryManager()
        {
            // Removing the previous subscriptions first keeps repeated calls from registering the
            // save, save-as and rename handlers twice.
            UnsubscribeRepositoryManagerEvents();
            this.Repository = _repositoryManagerProvider.Construct(CurrentCategories.ToList());
            // Hide default buttons
            this.Repository.SetSaveButtonVisibility(Visibility.Collapsed);
            // Init runs after the save button is hidden and before this class subscribes to the
            // manager's events.
            this.Repository.Init();
            this.SubscribeRepositoryManagerEvents();
        }

        /// <summary>
        /// Publishes a snapshot of the current grouping and categories for the repository to save;
        /// the same is done for save-as and rename below.
        /// </summary>
        private void SaveConfig()
        {
            _eventAggregator.GetEvent<RepositorySaveEvent<QuickHideSettings>>().Publish(
                GetCurrentTreeAndSelectedParamsConfiguration());
        }

        private void SaveAsConfig()
        {
            _eventAggregator.GetEvent<RepositorySaveAsEvent<QuickHideSettings>>().Publish(
                GetCurrentTreeAndSelectedParamsConfiguration());
        }
        private void RenameConfig()
        {
            _eventAggregator.GetEvent<RepositoryRenameEvent<QuickHideSettings>>().Publish(
                GetCurrentTreeAndSelectedParamsConfiguration());
        }

        /// <summary>
        /// Creates the configuration lazily from the first default the factory yields for
        /// CurrentCategories, then writes the grouping Uids and categories into it. Any exception
        /// is swallowed and the object is returned as far as it was updated. If the factory yields
        /// nothing, the write throws on null and the method returns null.
        /// </summary>
        public QuickHideSettings GetCurrentTreeAndSelectedParamsConfiguration()
        {
            if (_currentConfiguration == null)
            {
                _currentConfiguration = new LanmeNo.BimTreeCore.Persistance.QuickHide.DefaultQuickHideSettingsFactory(CurrentCategories)
                .Construct().FirstOrDefault();
            }

            try
            {
                // Grouping order is kept, so the saved Uids reproduce the tree levels in the same
                // order.
                _currentConfiguration.GroupingParameterGuids = ModelPropertiesVM.GroupingParameters
                .Select(group => group.Uid)
                .ToList();

                // The list reference itself is stored, so later changes to _currentCategories are
                // visible through the saved object.
                _currentConfiguration.BuiltInCategories = _currentCategories;
            }
            catch
            {
            }

            return _currentConfiguration;
        }

        /// <summary>
        /// Routes the manager's save, save-as and rename requests back here so the current state is
        /// published with them.
        /// </summary>
        private void SubscribeRepositoryManagerEvents()
        {
            _eventAggregator.GetEvent<RepositorySaveInvokedEvent>().Subscribe(SaveConfig);
            _eventAggregator.GetEvent<RepositorySaveAsInvokedEvent>().Subscribe(SaveAsConfig);
            _eventAggregator.GetEvent<RepositoryRenameInvokedEvent>().Subscribe(RenameConfig);
        }

        /// <summary>
        /// Errors while unsubscribing are ignored; this also runs on the first call, when nothing
        /// has been subscribed yet.
        /// </summary>
        private void UnsubscribeRepositoryManagerEvents()
        {
            try
            {
                _eventAggregator.GetEvent<RepositorySaveInvokedEvent>().Unsubscribe(SaveConfig);
                _eventAggregator.GetEvent<RepositorySaveAsInvokedEvent>().Unsubscribe(SaveAsConfig);
                _eventAggregator.GetEvent<RepositoryRenameInvokedEvent>().Unsubscribe(RenameConfig);
            }
            catch { }
        }

        /// <summary>
        /// Materialises the elements once so later Belongs filters don't query the model again.
        /// </summary>
        private void CollectElements()
        {
            _allElements = _elementsProviderByCategories.Provide(CurrentCategories).ToList();
        }

        /// <summary>
        /// Picks one element per key, and prefers hosted elements by swapping in their own per-key
        /// representatives. Replacement matches on element UID, not key. For example, if key K has
        /// the unhosted representative e1 and the hosted representative e2, e1 stays and e2 is
        /// added, so both are read. Parameters are then deduped by Uid and sorted.
        /// </summary>
        private void CollectParameters()
        {
            var distinct = _allElements?.DistinctByExt(x => _elementUniqueGuidProvider.Provide(x));
            var distinctList = distinct?.ToList();

            // Collect also host elements of certain categories because not all of them 
            // are present in element hierarhy by category. Ex. Walls
            var distinctWithHost = _allElements?
                .Where(e => e.E.GetHost() != null)
                .DistinctByExt(x => _elementUniqueGuidProvider.Provide(x))?
                .ToList();

            if (!CollectionUtils.IsNullOrEmptyIList(distinctWithHost))
            {
                // Removes any entry that is itself a hosted representative before the hosted list
                // is added, so it isn't listed twice.
                distinctList.RemoveAll(x => distinctWithHost.Any(y => y.UID == x.UID));
                distinctList.AddRange(distinctWithHost);
            }

            var valueProvider = new ParamInfoProvider(
                _docH.Doc,
                new ParameterValueProviderFactory(),
                new ParameterValueEqaulityComparerFactory());

            //Get parameters of elements
            IElementParametersProvider instanceParameterProvider = new ElementInstanceParametersProvider();
            IElementParametersProvider typeParameterProvider = new ElementTypeParametersProvider();
            IElementParametersProvider familyParameterProvider = new FamilyParametersProvider();
            // Reads instance, type and family parameters for each representative element through
            // the shared value provider.
            var parametersOfElementsProvider = new ElementsParametersInfoProviderLazy(
                valueProvider,
                instanceParameterProvider,
                typeParameterProvider,
                familyParameterProvider,
                true,
                false);

            // Source is compared as an int, so the enum's numeric order decides the group order;
            // names within a group sort alphanumerically.
            AllParameters = parametersOfElementsProvider
                .Provide(distinctList)
                .DistinctByExt(x => x.Uid)
                .OrderBy(x => (int)x.Source)
                .ThenBy(x => x.Name, new AlphanumComparatorIvariantCultureInfo<string>())
                .ToList();
        }

        #endregion

        #region -- Tree Node --
        // Updates parameters that are visible to the view.
        private void TreeNodeChanged(TreeNodeVM treeNode)
        {
            // A lazy query: subscribers that enumerate it filter AllElements again each time they
            // enumerate.
            var elementsToDisplay = AllElements.Where(x => treeNode.Belongs(x)).Select(x => x);
            _eventAggregator.GetEvent<LanmeNo.BimTreeCore.UI.Events.TreeNodeSelectedEvent<IEnumerable<IBimElement>>>().Publish(elementsToDisplay);

            // The Revit selection work runs through the executor. Only elements visible in _viewId
            // get selected; if none of the node's elements are visible, an information box is
            // shown and nothing changes.
            _taskExecutor.Execute(() =>
            {
                var elements = AllElements
                .Where(x => treeNode.Belongs(x))
                .Select(x => x.E).ToList();


                if (elements.Any())
                {
                    var elementsVisibleInView = ViewUtils.GetElementsVisibleInView(
                        _docH.Doc,
                        _viewId,
                        elements);

                    if (!elementsVisibleInView.Any())
                    {
                        System.Windows.Forms.MessageBox.Show(
                            Localization.GetString("messageElementsHiddenInActiveViewCanNotBeSelected", "Elements hidden in active view can not be selected"),
                            _docH.Doc.ActiveView.Name,
                            System.Windows.Forms.MessageBoxButtons.OK,
                            System.Windows.Forms.MessageBoxIcon.Information);
                        return;
                    }
                    ViewUtils.ShowAndSelectElements(elementsVisibleInView);
                }
            });
        }

        /// <summary>
        /// Finds the nodes whose direct children include the checked node's Guid, and has each
        /// recompute its own checked state so parents follow their children.
        /// </summary>
        private void TreeNodeChecked(TreeNodeVM treeNode)
        {
            if (treeNode != null && _navigationTreeVM != null)
            {
                var sync = _navigationTreeVM.GetTreeNodes().Where(w => w.TreeNodes.Select(s => s.Guid).ToList().Contains(treeNode.Guid)).ToList();
                sync.ForEach(node => node.VerifyCheckedState());
            }
        }

        /// <summary>
        /// Expands the whole tree to the depth of the given node rather than only its branch;
        /// treeNode is not null-checked.
        /// </summary>
        private void TreeNodeExpandToLevel(TreeNodeVM treeNode)
        {
            if (_navigationTreeVM != null)
            {
                _navigationTreeVM.ExpandToLevel(treeNode.Level);
            }
        }

        /// <summary>
        /// After the debounce, hides the elements of every checked node, plus each element's
        /// dependents, in the active view. It returns early when there is no active UI document.
        /// The hide runs in one transaction, and any exception rolls the whole batch back.
        /// </summary>
        private void TreeNodeAfterCheckedChanged()
        {
            _treeNodeAfterCheckedEventDebouncer.Debounce(() =>
            {
                if (_navigationTreeVM != null)
                {
                    _taskExecutor.Execute(() =>
                    {
                        if (_docH.ActiveUiDocument == null)
                            return;

                        var checkedNodes = _navigationTreeVM.GetCheckedTreeNodes(true).ToList();
                        var elementsInThatWillBeHidden = new List<Element>();
                        foreach (var node in checkedNodes)
                        {
                            // Deferred query, enumerated twice below; the same element can be
                            // added more than once when nodes or dependents overlap.
                            var directElementsToHide = AllElements
                            .Where(node.Belongs)
                            .Select(s => s.E);

                            elementsInThatWillBeHidden.AddRange(directElementsToHide);

                            foreach (var element in directElementsToHide)
                            {
                                // Passing a null filter to Revit's GetDependentElements returns
                                // all dependents.
                                var dependentElements = element.GetDependentElements(null);
                                elementsInThatWillBeHidden.AddRange(dependentElements
                                    .Select(elementId => _docH.ActiveUiDocument.Document.GetElement(elementId)));
                            }
                        }

                        //Handle checking.
                        Transaction tranHide = new Transaction(_docH.ActiveUiDocument.Document);
                        tranHide.Start($"{nameof(TreeNodeAfterCheckedChanged)}");
                        try
                        {
                            ViewUtils.HideElementsTemporary(_docH.ActiveUiDocument.ActiveView, elementsInThatWillBeHidden);
                            tranHide.Commit();
                        }
                        catch
                        {
                            tranHide.RollBack();
                        }
                    });
                }
            });
        }

        /// <summary>
        /// Lazy expansion: a node whose children are all dummy placeholders gets its real children
        /// built from the parameter stored on the first dummy. The Count check is needed because
        /// All is true for an empty list. The node's elements are cached on first expansion and
        /// reused later.
        /// </summary>
        private void TreeNodeExpanded(TreeNodeVM treeNode)
        {
            if (treeNode != null)
            {
                if (treeNode.TreeNodes.All(x => x.IsDummy) && treeNode.TreeNodes.Count > 0)
                {
                    //Add real treenodes visible in tree by parameter
                    if (treeNode.TreeNodes[0]?.P != null)
                    {
                        if (treeNode.NodeElements == null)
                        {
                            treeNode.NodeElements = _allElements.Where(treeNode.Belongs).ToList();
                        }

                        AddChildTreeNodes(
                            treeNode,
                            treeNode.TreeNodes[0].P,
                            treeNode.NodeElements.Where(treeNode.Belongs).ToList());
                    }
                }
            }
        }
        #endregion

        #region -- Commands --
        #region -- Config tree --
        /// <summary>
        /// Lists the current grouping parameters first, pre-selected, then the rest of
        /// AllParameters, and opens the tree organizer. On Save, items still selected among the
        /// initial ones but absent from the available selection come first, followed by the
        /// available selection. For example, initial [A, B] and available [B, C] give [A, B, C].
        /// The result is saved before the tree is rebuilt.
        /// </summary>
        private void ExecuteConfigureTreeCommand(object obj)
        {
            var expressionParameters = new List<DisplayModel<IParamInfo>>();

            if (!CollectionUtils.IsNullOrEmptyIList(ModelPropertiesVM.GroupingParameters))
            {
                foreach (var group in ModelPropertiesVM.GroupingParameters)
                {
                    expressionParameters.Add(new DisplayModel<IParamInfo>(group.Uid, group.NameSource, group)
                    {
                        IsSelected = true
                    });
                }

                expressionParameters.AddRange(AllParameters?.Where(x => !ModelPropertiesVM.GroupingParameters.Any(x.Equals))
                    .Select(x => new DisplayModel<IParamInfo>(x.Uid, x.NameSource, x))
                ?? new List<DisplayModel<IParamInfo>>());
            }
            else
            {
                expressionParameters.AddRange(AllParameters?.Select(x => new DisplayModel<IParamInfo>(x.Uid, x.NameSource, x))
                    ?? new List<DisplayModel<IParamInfo>>());
            }

            var itemsVM = new SelectItemWithOrderingViewModel<IParamInfo>(
                expressionParameters,
                true,
                OrderParameters);

            var treeConfigureMainView = new TreeOrganizerMainView();
            treeConfigureMainView.DataContext = itemsVM;
            itemsVM.Close += treeConfigureMainView.CloseView;
            treeConfigureMainView.OkButton.Content = Localization.GetString("buttonSave", "Save");
            var config = treeConfigureMainView.ShowDialog();
            if (config == true)
            {
                // The null-coalescing fallbacks turn a missing list into an empty one, so the set
                // operations below don't throw.
                var initialSelected = itemsVM.AvailableInitialItems?.FindAllExt(x => x.IsSelected)?.Select(x => x.Value)?.ToList()
                    ?? new List<IParamInfo>();
                //Union with parameters selected in combobox
                var combineSelected = itemsVM.AvailableItems?.FindAllExt(x => x.IsSelected)?.Select(x => x.Value)?.ToList()
                    ?? new List<IParamInfo>();
                var initial = initialSelected.Except(combineSelected, new ParamInfoComaparer());
                var selected = itemsVM.AvailableItems?.FindAllExt(x => x.IsSelected)?.Select(x => x.Value)?.ToList()
                   ?? new List<IParamInfo>();
                ModelPropertiesVM.GroupingParameters = initial.Union(selected, new ParamInfoComaparer()).ToList();
                NavigationTreeVM.SelectedParameters = ModelPropertiesVM.GroupingParameters;
                // Saves through the repository manager's own save command, which should lead back
                // to SaveConfig and publish the new grouping.
                _repository.ExecuteSaveCommand(new object());
                _navigationTreeVM.InitTree();
            }
        }

        /// <summary>
        /// Sorts dialog items the same way AllParameters is sorted; a null or empty input, or any
        /// exception, gives an empty list.
        /// </summary>
        private List<DisplayModel<IParamInfo>> OrderParameters(List<DisplayModel<IParamInfo>> parameters)
        {
            try
            {
                if (!CollectionUtils.IsNullOrEmptyIList(parameters))
                {
                    return parameters.OrderBy(x => (int)x.Value.Source)
                        .ThenBy(x => x.Value.Name, new AlphanumComparatorIvariantCultureInfo<string>()).ToList();
                }
            }
            catch
            {
            }
            return new List<DisplayModel<IParamInfo>>();
        }
        #endregion

        /// <summary>
        /// Clear all treeview selections.
        /// </summary>
        public void ClearTreeViewSelection()
        {
            // Only the nodes returned by GetTreeNodes are cleared.
            foreach (var node in NavigationTreeVM.GetTreeNodes())
            {
                if (node.IsSelected)
                {
                    node.IsSelected = false;
                }
            }
        }

        private bool CanExecuteConfigureTreeCommand(object obj)
        {
            return true;
        }

        #region -- Columns --
        /// <summary>
        /// Offers AllParameters minus the grouping parameters as columns, with the current columns
        /// pre-selected. The columns change only when the dialog returns a non-null list.
        /// </summary>
        private void ExecuteAddRemoveColumnsCommand(object obj)
        {
            var elementListToShow = AllParameters?.OrderBy(x => (int)x.Source)
                .ThenBy(x => x.Name, new AlphanumComparatorIvariantCultureInfo<string>()).ToList();
            if (!CollectionUtils.IsNullOrEmptyIList(ModelPropertiesVM.GroupingParameters))
            {
                // Grouping parameters are left out because they already appear as tree levels.
                elementListToShow = elementListToShow?.FindAll(x => !ModelPropertiesVM.GroupingParameters.Any(pi => pi.Equals(x)));
            }

            var viewModel = ParametersSelectItemsShower.Init(
                elementListToShow,
                ModelPropertiesVM.SelectedParameters?.ToList())
            .Set(TranslationUtils.GetString("buttonAddRemoveColumns", "Add//Remove Columns"))
            .Show();

            if (viewModel != null)
            {
                ModelPropertiesVM.SelectedParameters = viewModel;
            }
        }

        private bool CanExecuteAddRemoveColumnsCommand(object obj)
        {
            return true;
        }

        #endregion

        #region -- Categories --

        /// <summary>
        /// Lets the user pick categories from AvailableCategories, each paired with a shared
        /// element provider. On Save, it reloads elements and parameters for the new selection,
        /// saves the configuration and rebuilds the tree; the repository manager is not rebuilt
        /// here.
        /// </summary>
        private void ExecuteSelectCategoriesCommand(object obj)
        {
            List<CategoryVM> availableCategoriesVM = null;
            if (AvailableCategories?.Any() == true)
            {
                ElementsProviderByCategories elementsProviderByCategories = new ElementsProviderByCategories(
                    _docH.AllDocumentsInfo,
                    _viewId,
                    new CategoryNotTypeElementsFilterProvider(),
                    true);

                availableCategoriesVM = AvailableCategories.Select(c => new CategoryVM
                {
                    Cat = c,
                    ElementsByCategoriesProvider = elementsProviderByCategories
                }).ToList();
            }

            // BuiltInCategory values are passed as long ids; this is null when no categories are
            // set yet.
            var selectedCategoriesIds = _currentCategories?.Select(bic => (long)bic).ToList();

            var catEnaleDisableVm = CategoriesSelectionWithGroupingViewModel
                .InitFull(
                    _docH,
                    new CategoriesVMProvider(
                        _docH,
                        new LanmeNo.BimCore.Services.CategoryProviders.ActiveViewCategoriesProvider(_docH)),
                    selectedCategoriesIds,
                    availableCategoriesVM);

            CategoriesWithGroupingSelectMainView categoriesMainView = new CategoriesWithGroupingSelectMainView(catEnaleDisableVm);
            categoriesMainView.OkButton.Content = Localization.GetString("buttonSave", "Save");

            var result = categoriesMainView.ShowDialog();
            if (result.HasValue && result.Value)
            {
                // The selection is read from the dialog's DataContext rather than from the local
                // variable.
                catEnaleDisableVm = (categoriesMainView as FrameworkElement)?.DataContext as CategoriesSelectionWithGroupingViewModel;
                _currentCategories = catEnaleDisableVm.SelectedBuiltInCategories;

                categoriesMainView = null;

                // Same order as in BindActiveConfig: elements, then parameters, then save, then
                // tree, so the saved snapshot and the tree both reflect the new categories.
                CollectElements();
                CollectParameters();
                _repository.ExecuteSaveCommand(new object());
                _navigationTreeVM.InitTree();
            }
        }


        private bool CanExecuteSelectCategoriesCommand(object obj)
        {
            return true;
        }

        #endregion
        #endregion
        #endregion
    }
}
