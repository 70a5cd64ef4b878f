/*
 * Coordinates a navigation tree and an element properties grid over the Revit elements of the
 * chosen categories, and stores and restores their layouts as saved settings. ViewLoaded creates
 * the tree and properties view models, collects elements and their parameters, and builds a
 * repository manager for the current categories. Tree selection and expansion events are answered
 * with the elements that belong to a node. A repository change maps the stored parameter
 * identifiers back onto AllParameters to restore grouping and columns. Commands open dialogs for
 * grouping order, columns and categories; changing categories repeats the collection and
 * repository setup.
 */
using Autodesk.Revit.DB;

using LanmeNo.BimCore.Models.BimElement;
using LanmeNo.BimCore.Models.Parameters;
using LanmeNo.BimCore.Services.ElementFilterProviders;
using LanmeNo.BimCore.Services.ElementIdProviders;
using LanmeNo.BimCore.Services.ElementProviders;
using LanmeNo.BimCore.Services.Parameters;
using LanmeNo.BimCore.Services.Parameters.ParameterValues;

using LanmeNo.BimTreeCore.ViewModels.MenuManager;
using LanmeNo.BimTreeCore.ViewModels.ModelPropertiesViewModels;
using LanmeNo.BimTreeCore.UI.Events;
using LanmeNo.BimTreeCore.Models.Tree;
using LanmeNo.BimTreeCore.Models.Categories;
using LanmeNo.BimTreeCore.UI.Grouping;
using LanmeNo.BimTreeCore.UI.Categories;
using LanmeNo.BimTreeCore.UI.TreeOrganizerViews;
using LanmeNo.BimTreeCore.UI.Model;

using LanmeNo.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;
using LanmeNo.Common;
using LanmeNo.Common.Excecutors.Interfaces;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Common.Model;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Comparers;
using LanmeNo.BimTreeCore.Factories.ModelPropertiesColumns;
using LanmeNo.Wpf.Extensions.Base;
using LanmeNo.Repository.Data.Factory.Interfaces;
using LanmeNo.CollectionExtensions;
using System.Linq;
using LanmeNo.BimTreeCore.Persistance;
using LanmeNo.BimTreeCore.Services.CategoryProviders;
using LanmeNo.BimTreeCore.Resources;
using LanmeNo.CommonControls.UI.RepositoriesUI.RepositoryManager.Events;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace LanmeNo.BimTreeCore.Models
{
    public partial class BimRepresenterModel : ViewModelBaseWithUIValidation
    {
        /// <summary>
        /// Supplies AllDocumentsInfo for element lookup and Doc for building parameter information.
        /// </summary>
        DocumentContainer _docH;

        public UI.Model.BimRepresenterMainView ParentView { get; set; }

        private IExecutor<Action> _taskExecutor;

        private IEventAggregator _eventAggregator;
        private IBimTreeSettingRepositoryFactory _repositoryManagerProvider;

        /// <summary>
        /// Built in the constructor with a filter provider; CollectElements reads elements for the
        /// current categories through it.
        /// </summary>
        private IIBimElementsByCategoriesProvider _elementsProviderByCategories;

        /// <summary>
        /// Its result is the key by which CollectParameters reduces elements to one representative
        /// per key before reading their parameters.
        /// </summary>
        private IIBimElementUniqueGuidProvider _elementUniqueGuidProvider;

        private RepositoryManager<BimTreeSettings> _repository;
        public RepositoryManager<BimTreeSettings> Repository
        {
            get => _repository;
            set => SetProperty(ref _repository, value);
        }

        private BimTreeMenuViewModel _menuVm;
        public BimTreeMenuViewModel MenuVM
        {
            get { return _menuVm; }
            set { SetProperty(ref _menuVm, value); }
        }

        public ICommand ConfigureTreeCommand { get; private set; }
        public ICommand SelectCategoriesCommand { get; private set; }
        public ICommand AddRemoveColumnsCommand { get; private set; }

        private NavigationTreeViewModel _navigationTreeVM;
        public NavigationTreeViewModel NavigationTreeVM
        {
            get => _navigationTreeVM;
            set => SetProperty(ref _navigationTreeVM, value);
        }

        private ModelPropertiesViewModel _modelPropertiesVM;
        public ModelPropertiesViewModel ModelPropertiesVM
        {
            get => _modelPropertiesVM;
            set => SetProperty(ref _modelPropertiesVM, value);
        }

        /// <summary>
        /// When non-empty at ViewLoaded, these elements are published as the current selection so
        /// the grid shows them at once; the setter raises no change notification.
        /// </summary>
        private IEnumerable<IBimElement> _initialElements;

        public IEnumerable<IBimElement> InitialElements
        {
            get => _initialElements;
            set
            {
                _initialElements = value;
            }
        }
        /// <summary>
        /// When non-empty, each category is wrapped in a CategoryVM for the category dialog;
        /// otherwise the dialog gets a null list.
        /// </summary>
        public IEnumerable<Category> AvailableCategories
        {
            get;
            set;
        }

        /// <summary>
        /// Must hold a list before ViewLoaded, which calls ToList on it for the repository and
        /// menu. The category command writes the backing field directly, so that change raises no
        /// notification.
        /// </summary>
        private List<BuiltInCategory> _currentCategories;
        public List<BuiltInCategory> CurrentCategories
        {
            get => _currentCategories;
            set => SetProperty(ref _currentCategories, value);
        }

        /// <summary>
        /// CollectElements fills the backing field directly, bypassing SetProperty; the tree
        /// handlers filter this list per node.
        /// </summary>
        private IEnumerable<IBimElement> _allElements;
        public IEnumerable<IBimElement> AllElements
        {
            get => _allElements;
            set => SetProperty(ref _allElements, value);
        }

        /// <summary>
        /// Sorted by source, then by name, and deduplicated by Uid; saved settings are resolved
        /// against this list.
        /// </summary>
        private IEnumerable<IParamInfo> _allParameters;
        public IEnumerable<IParamInfo> AllParameters
        {
            get => _allParameters;
            set => SetProperty(ref _allParameters, value);
        }

        /// <summary>
        /// NavigationTreeVM and ModelPropertiesVM are created only in ViewLoaded, yet the event
        /// subscriptions made here use them, so tree and repository events are expected only after
        /// the view has loaded.
        /// </summary>
        public BimRepresenterModel(DocumentContainer docH, IExecutor<Action> taskExecutor, IEventAggregator eventAggregator, IBimTreeSettingRepositoryFactory repositoryManagerProvider)
        {
            _docH = docH;
            _elementsProviderByCategories = new ElementsProviderByCategories(_docH.AllDocumentsInfo, new CategoryNotTypeElementsFilterProvider());

            //GUID для экземпляра уникален в площадке и в будущем
            //TypeName -> CategoryName - > FamilyName  - > AssemblyName - > GroupName
            _elementUniqueGuidProvider = new CategoryFamilyAssemblyGroupGuidProvider();
            _taskExecutor = taskExecutor;
            _eventAggregator = eventAggregator;
            _repositoryManagerProvider = repositoryManagerProvider;

            _menuVm = new BimTreeMenuViewModel(_docH, _taskExecutor, _eventAggregator);

            SubscibeEvents();
            InitCommands();
        }

        /// <summary>
        /// Uses Prism subscriptions on the shared aggregator; the tree and repository controls
        /// publish these events.
        /// </summary>
        private void SubscibeEvents()
        {
            _eventAggregator.GetEvent<TreeNodeSelectedEvent<TreeNodeVM>>().Subscribe(TreeNodeChanged);
            _eventAggregator.GetEvent<TreeNodeExpandedEvent<TreeNodeVM>>().Subscribe(TreeNodeExpanded);
            _eventAggregator.GetEvent<RepositoryChangedEvent<BimTreeSettings>>().Subscribe(BindActiveConfig);
        }

        private void InitCommands()
        {
            ConfigureTreeCommand = new RelayCommand(ExecuteConfigureTreeCommand, CanExecuteConfigureTreeCommand);

            SelectCategoriesCommand = new RelayCommand(ExecuteSelectCategoriesCommand, CanExecuteSelectCategoriesCommand);
            AddRemoveColumnsCommand = new RelayCommand(ExecuteAddRemoveColumnsCommand, CanExecuteAddRemoveColumnsCommand);
        }

        /// <summary>
        /// Each stored identifier is resolved to the first parameter it Contains. Unmatched entries
        /// are dropped and order is kept, so stored [A, X, B] with X absent gives [A, B]. A null
        /// setting instead rebuilds the tree with its current parameters and shows every parameter
        /// as a column.
        /// </summary>
        private void BindActiveConfig(BimTreeSettings obj)
        {
            if (obj != null)
            {
                _currentConfiguration = obj;

                List<IParamInfo> groupingParameters = new();
                List<IParamInfo> columnParameters = new();

                if (!CollectionUtils.IsNullOrEmptyIList(obj.GroupingParameterGuids))
                {
                    foreach (var guid in obj.GroupingParameterGuids)
                    {
                        // Unlike the null branch, this path has no null guard on AllParameters, so
                        // parameters must already be collected.
                        var groupignParam = AllParameters.FirstOrDefault(x => guid.Contains(x));

                        if (groupignParam != null)
                        {
                            groupingParameters.Add(groupignParam);
                        }
                    }
                }
                if (!CollectionUtils.IsNullOrEmptyIList(obj.ColumnParameterGuids))
                {
                    foreach (var guid in obj.ColumnParameterGuids)
                    {
                        var columnParam = AllParameters.FirstOrDefault(x => guid.Contains(x));

                        if (columnParam != null)
                        {
                            columnParameters.Add(columnParam);
                        }
                    }
                }
                // The tree gets its grouping levels before InitTree rebuilds it.
                NavigationTreeVM.SelectedParameters = groupingParameters;

                NavigationTreeVM.InitTree();

                // Column management is off while the grouping parameters are assigned and back on
                // before the column list is set.
                ModelPropertiesVM.ManageColumnsEnabled = false;
                ModelPropertiesVM.GroupingParameters = groupingParameters;
                ModelPropertiesVM.ManageColumnsEnabled = true;

                ModelPropertiesVM.SelectedParameters = columnParameters;
            }
            else
            {
                NavigationTreeVM.InitTree();
                ModelPropertiesVM.SelectedParameters = AllParameters?.ToList();
            }
        }

        /// <summary>
        /// ParentView must be set beforehand, since its list view is handed to the grid. Elements
        /// are collected before parameters because CollectParameters reads them. Both come before
        /// the repository setup, so a settings binding that follows can resolve its identifiers
        /// against AllParameters.
        /// </summary>
        public override void ViewLoaded()
        {
            NavigationTreeVM = new NavigationTreeViewModel(_docH, _taskExecutor, _eventAggregator);
            ModelPropertiesVM = new ModelPropertiesViewModel(_docH, _taskExecutor, _eventAggregator, new ColumnProviderFactory(_docH, _taskExecutor).Construct());

            ModelPropertiesVM.ParentView = ParentView.ElementsParametersListView;

            CollectElements();
            CollectParameters();

            InitializeRepositoryManager();

            ManageMenuItemsByCategories();

            if (_initialElements != null && _initialElements.Any())
            {
                _eventAggregator.GetEvent<TreeNodeSelectedElementsChangedEvent<IEnumerable<IBimElement>>>().Publish(_initialElements);
            }
        }

        /// <summary>
        /// Removes the previous handlers before subscribing, so that later calls after a category
        /// change do not register the save, save-as and rename handlers twice. Each call replaces
        /// Repository with one built for the current categories.
        /// </summary>
        private void InitializeRepositoryManager()
        {
            UnsubscribeRepositoryManagerEvents();

            Repository = _repositoryManagerProvider.Construct(CurrentCategories.ToList());
            Repository.Init();

            SubscribeRepositoryManagerEvents();
        }

        private void ManageMenuItemsByCategories()
        {
            _menuVm.ManageMenuItemsVisibilityByCategories(CurrentCategories.ToList());
        }

        /// <summary>
        /// Save, save-as and rename all publish the same settings object, refreshed from the grid's
        /// current grouping and columns.
        /// </summary>
        private void SaveConfig()
        {
            _eventAggregator.GetEvent<RepositorySaveEvent<BimTreeSettings>>().Publish(GetCurrentTreeAndSelectedParamsConfiguration());

        }
        private void SaveAsConfig()
        {
            _eventAggregator.GetEvent<RepositorySaveAsEvent<BimTreeSettings>>().Publish(GetCurrentTreeAndSelectedParamsConfiguration());
        }

        private void RenameConfig()
        {
            _eventAggregator.GetEvent<RepositoryRenameEvent<BimTreeSettings>>().Publish(GetCurrentTreeAndSelectedParamsConfiguration());
        }

        BimTreeSettings _currentConfiguration;
        /// <summary>
        /// Creates the first default settings for the current categories on first use. The same
        /// instance is then updated and returned on every call, so receivers of the events share
        /// _currentConfiguration. If the conversion throws, the earlier identifier lists stay. The
        /// grouping list may already be updated while the column list is not.
        /// </summary>
        public BimTreeSettings GetCurrentTreeAndSelectedParamsConfiguration()
        {
            if (_currentConfiguration == null)
            {
                _currentConfiguration = new DefaultBimTreeSettingsFactory(CurrentCategories).Construct().First();
            }

            try
            {
                _currentConfiguration.GroupingParameterGuids = ModelPropertiesVM.GroupingParameters.Select(ParamInfoUidDto.Create).ToList();
                _currentConfiguration.ColumnParameterGuids = ModelPropertiesVM.SelectedParameters.Select(ParamInfoUidDto.Create).ToList();
            }
            catch
            {
                /* преоразование производится на этапе серриализации в модели настроек (контроль робастности)
                 * но настройки могут быть произвольно изменены пользователем - поэтому будет исключение
                 */
            }
            return _currentConfiguration;
        }

        private void SubscribeRepositoryManagerEvents()
        {
            _eventAggregator.GetEvent<RepositorySaveInvokedEvent>().Subscribe(SaveConfig);
            _eventAggregator.GetEvent<RepositorySaveAsInvokedEvent>().Subscribe(SaveAsConfig);
            _eventAggregator.GetEvent<RepositoryRenameInvokedEvent>().Subscribe(RenameConfig);
        }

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
        /// Materialized once so the tree handlers and parameter collection do not query the
        /// documents again.
        /// </summary>
        private void CollectElements()
        {
            _allElements = _elementsProviderByCategories.Provide(CurrentCategories).ToList();
        }

        /// <summary>
        /// Сбор параметров всех элементов модели, предоставленной библиотекой из "_allElements"
        /// </summary>
        private void CollectParameters()
        {
            // Keeps the first element per unique key, then adds the first hosted element per key.
            // Group K = [a unhosted, b hosted] yields [a, b]. Group K = [b hosted, a] yields only
            // [b], because b is removed by UID and added back once. A key that has hosted elements
            // thus always contributes a hosted one.
            var elements = _allElements?.DistinctByExt(x => _elementUniqueGuidProvider.Provide(x))?.ToList();

            var distinctWithHost =
                _allElements
                ?.Where(e => e.E.GetHost() != null)
                .DistinctByExt(x => _elementUniqueGuidProvider.Provide(x))
                ?.ToList();

            if (!CollectionUtils.IsNullOrEmptyIList(distinctWithHost))
            {
                elements.RemoveAll(
                    x => distinctWithHost.Any(y => y.UID == x.UID)
                    );
                elements.AddRange(distinctWithHost);
            }

            // Reads parameter information against the main document, using value provider and
            // equality comparer factories.
            var paramInfoProvider = new ParamInfoProvider(
                _docH.Doc,
                new ParameterValueProviderFactory(),
                new ParameterValueEqaulityComparerFactory());

            IElementParametersProvider instanceParamProvider = new ElementInstanceParametersProvider();
            IElementParametersProvider typeParamProvider = new ElementTypeParametersProvider();
            IElementParametersProvider familyParamsProvider = new FamilyParametersProvider();
            IPredefinedParametersProvider hostParamsProvider = new ElementHostPredefinedParametersProvider();

            // Instance, type and family parameters are gathered for the representative elements;
            // storage type checking is enabled.
            var parametersProviderLazy = new ElementsParametersInfoProviderLazy(
                paramInfoProvider,
                instanceParamProvider,
                typeParamProvider,
                familyParamsProvider,
                checkStorageType: true);

            // Duplicates by Uid keep their first occurrence. The rest are ordered by the numeric
            // value of Source, then by name with the alphanumeric invariant-culture comparer.
            var inputParams = parametersProviderLazy.Provide(elements)
                                                    .DistinctByExt(x => x.Uid)
                                                    .OrderBy(x => (int)x.Source)
                                                    .ThenBy(x => x.Name, new AlphanumComparatorIvariantCultureInfo());

            AllParameters = inputParams.ToList();
        }

        /// <summary>
        /// Publishes a deferred query, so the node's Belongs test runs over AllElements when the
        /// subscriber enumerates it.
        /// </summary>
        private void TreeNodeChanged(TreeNodeVM treeNode)
        {
            _eventAggregator.GetEvent<TreeNodeSelectedElementsChangedEvent<IEnumerable<IBimElement>>>().Publish(
                AllElements.Where(x => treeNode.Belongs(x)));
        }

        /// <summary>
        /// Children that are all placeholders mark a node whose real children have not been built
        /// yet. They are built from the elements belonging to the node, using the first
        /// placeholder's P.
        /// </summary>
        private void TreeNodeExpanded(TreeNodeVM treeNode)
        {
            if (treeNode != null)
            {
                if (treeNode.TreeNodes.All(x => x.IsDummy))
                {
                    AddChildTreeNodes(treeNode, treeNode.TreeNodes[0].P, AllElements.Where(treeNode.Belongs));
                }
            }
        }

        /// <summary>
        /// The current grouping parameters are listed first, selected and in their order, followed
        /// by the rest unselected. Grouping [Level] with all [Level, Mark, Type] gives Level
        /// selected, then Mark and Type. On OK, the selected items in dialog order become the
        /// grouping for both the grid and the rebuilt tree.
        /// </summary>
        private void ExecuteConfigureTreeCommand(object obj)
        {
            List<DisplayModel<IParamInfo>> displayModelsParamInfo = new();

            if (!CollectionUtils.IsNullOrEmptyIList(ModelPropertiesVM.GroupingParameters))
            {
                foreach (var param in ModelPropertiesVM.GroupingParameters)
                {
                    displayModelsParamInfo.Add(new DisplayModel<IParamInfo>(param.Uid, param.NameSource, param) { IsSelected = true });
                }

                displayModelsParamInfo.AddRange(
                    AllParameters?.Where(x => !ModelPropertiesVM.GroupingParameters.Any(x.Equals)).Select(x => new DisplayModel<IParamInfo>(x.Uid, x.NameSource, x)) ?? new List<DisplayModel<IParamInfo>>());
            }
            else
            {
                displayModelsParamInfo.AddRange(
                    AllParameters?.Select(x => new DisplayModel<IParamInfo>(x.Uid, x.NameSource, x)) ?? new List<DisplayModel<IParamInfo>>());
            }

            // OrderParameters is handed to the dialog as its ordering callback.
            var viewModel = new SelectItemWithOrderingViewModel<IParamInfo>(displayModelsParamInfo, true, OrderParameters);

            TreeOrganizerMainView treeOrganizerMainView = new();
            treeOrganizerMainView.DataContext = viewModel;
            viewModel.Close += treeOrganizerMainView.CloseView;

            if (treeOrganizerMainView.ShowDialog() == true)
            {
                ModelPropertiesVM.GroupingParameters = viewModel
                    .AvailableItems
                    .FindAllExt(x => x.IsSelected)
                    ?.Select(x => x.Value).ToList() ?? new List<IParamInfo>();

                NavigationTreeVM.SelectedParameters = ModelPropertiesVM.GroupingParameters;
                NavigationTreeVM.InitTree();
            }
        }

        /// <summary>
        /// Orders by the numeric value of Source, then by name. A null or empty list, or any
        /// exception during ordering, yields a new empty list.
        /// </summary>
        private List<DisplayModel<IParamInfo>> OrderParameters(List<DisplayModel<IParamInfo>> parameters)
        {
            try
            {
                if (!CollectionUtils.IsNullOrEmptyIList(parameters))
                {
                    return parameters
                        .OrderBy(x => (int)x.Value.Source)
                        .ThenBy(x => x.Value.Name, new AlphanumComparatorIvariantCultureInfo()).ToList();
                }
            }
            catch { }
            return new();
        }

        private bool CanExecuteConfigureTreeCommand(object obj)
        {
            return true;
        }

        /// <summary>
        /// Offers every parameter in source-then-name order except the current grouping ones, so a
        /// parameter cannot be both a grouping level and a column.
        /// </summary>
        private void ExecuteAddRemoveColumnsCommand(object obj)
        {
            var parameters =
                AllParameters
                ?.OrderBy(x => (int)x.Source)
                .ThenBy(x => x.Name, new AlphanumComparatorIvariantCultureInfo())
                .ToList();

            if (!CollectionUtils.IsNullOrEmptyIList(ModelPropertiesVM.GroupingParameters))
            {
                parameters = parameters?.FindAll(x => !ModelPropertiesVM.GroupingParameters.Any(pi => pi.Equals(x)));
            }

            var newSelectedParams = ParametersSelectItemsShower.Init(parameters, ModelPropertiesVM.SelectedParameters?.ToList())
                    .Set(TranslationUtils.GetString("buttonAddRemoveColumns", "Add//Remove Columns"))
                    .Show();

            // A null result leaves the current columns unchanged.
            if (newSelectedParams != null)
            {
                ModelPropertiesVM.SelectedParameters = newSelectedParams;
            }
        }

        private bool CanExecuteAddRemoveColumnsCommand(object obj)
        {
            return true;
        }

        /// <summary>
        /// All category entries share one element provider. The current categories are passed as
        /// long values of BuiltInCategory.
        /// </summary>
        private void ExecuteSelectCategoriesCommand(object obj)
        {
            List<CategoryVM> categoriesVMs = null;
            if (AvailableCategories is not null && AvailableCategories.Any())
            {
                ElementsProviderByCategories elementsByCategoriesProvider = new ElementsProviderByCategories(_docH.AllDocumentsInfo, new CategoryNotTypeElementsFilterProvider());
                categoriesVMs = AvailableCategories.Select(c => new CategoryVM() { Cat = c, ElementsByCategoriesProvider = elementsByCategoriesProvider }).ToList();
            }

            var currentBuiltInCategories = _currentCategories?.Select(bic => (long)bic)?.ToList();

            var viewModel = CategoriesSelectionWithGroupingViewModel.InitFull(_docH, new CategoriesVMProvider(_docH, new CategoriesByModelElementsProvider(_docH)), currentBuiltInCategories, categoriesVMs);

            CategoriesWithGroupingSelectMainView view = new CategoriesWithGroupingSelectMainView(viewModel);

            var result = view.ShowDialog();

            // On OK, the selected categories replace the current ones. Elements, parameters, the
            // repository manager and menu visibility are then rebuilt in the same order as
            // ViewLoaded.
            if (result.HasValue && result.Value)
            {
                viewModel = view?.DataContext as CategoriesSelectionWithGroupingViewModel;
                _currentCategories = viewModel.SelectedBuiltInCategories;
                view = null;

                CollectElements();
                CollectParameters();

                InitializeRepositoryManager();
                ManageMenuItemsByCategories();
            }
        }

        private bool CanExecuteSelectCategoriesCommand(object obj)
        {
            return true;
        }
    }
}
