/*
 * Drives the rule configuration window. The constructor stores its collaborators and loads the
 * saved proficiency level through the repository property setter, then subscribes to events,
 * builds the commands and sets up the view. Add and remove callbacks are attached to every tab in
 * the tree, and they are attached again whenever a TreeNodesChangeEvent or MeasureOrderChangeEvent
 * arrives. Adding or removing a tab edits both the selected configuration's rule list and the
 * selected rule wrapper, then publishes MeasureRuleChangeEvent, which TreeNodeSelectionChanged
 * handles to restyle the tab control. The Setup methods must run after construction and before
 * ShowView, because they replace the default button bindings and because _applyAction decides
 * whether the window opens modal or modeless.
 */
using LanmeNo.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using LanmeNo.CommonControls.UI.TreeConfiguration.Classes;
using LanmeNo.CollectionExtensions;
using LanmeNo.CommonControls.UI.TreeConfiguration;
using LanmeNo.CommonControls.UI.UserProficiencySettings;
using LanmeNo.CommonControls.UI.UserProficiencySettings.Model;
using LanmeNo.CommonControls.UI.UserProficiencySettings.View;
using LanmeNo.CommonControls.UI.UserProficiencySettings.ViewModel;
using LanmeNo.Common.UI.ViewInitialization;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingDimensioning.UI.ModelWrappers;
using LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Events;
using LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;
using Ac;
using Ac.Mui;
using LanmeNo.Repository.Repositories.Implementations;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LanmeNo.Common.UI;
using LanmeNo.Wpf.Extensions.Base;
using LanmeNo.Wpf.Extensions.EventsHandlers.WeakAction;
using GongSolutions.Wpf.DragDrop;
using System.Xml.Serialization;
using LanmeNo.Revit.FramingExtensions4D;
using DragDrop = GongSolutions.Wpf.DragDrop.DragDrop;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TreeViewModels
{
    public class MainTreeViewModel : ViewModelFirstBase<TreeConfigMainWindow>
    {
        /// <summary>
        /// AddTab refuses to add once 15 rules share the new rule's Category and GroupId.
        /// </summary>
        public const int MaxNumberOfTabs = 15;
        public const int MinNumberOfTabs = 1;
        private TreeViewModel _treeViewModel;
        private IEventAggregator _eventAggregator;
        private IViewInitializer _viewInitializer;
        private DimTabsDragDrip _tabsDragDrop;
        private Action _applyAction;
        /// <summary>
        /// Optional: when it is null, Apply and Update never run an action, and Update only closes
        /// the window.
        /// </summary>
        private Common.Excecutors.Implementations.ActionExecutor _applyActionExecutor;
        private Action _modifyDimensionsAction;

        public MainTreeViewModel(TreeConfigMainWindow treeView, TreeViewModel treeViewModel, TreeConfigurationSelectionViewModel configurationSelectionViewModel, IViewInitializer viewInitializer, IEventAggregator eventAggregator, XmlFileRepository<UserProficiencySettingsModel> userProficiencyRepository, Common.Excecutors.Implementations.ActionExecutor applyActionExecutor = null) : base(treeView)
        {
            _treeViewModel = treeViewModel;

            ConfigurationSelectionViewModel = configurationSelectionViewModel;
            _eventAggregator = eventAggregator;
            _viewInitializer = viewInitializer;
            // Created before Initialize, because TreeNodeSelectionChanged installs this handler on
            // the tab control.
            _tabsDragDrop = new DimTabsDragDrip(_treeViewModel, _eventAggregator);

            // Assigning through the property runs its setter, which loads the stored settings.
            // This has to happen before Initialize, so that CreateUserProficiencyButton sees the
            // loaded level.
            _userProfciencyRepository =  userProficiencyRepository;
            _applyActionExecutor = applyActionExecutor;
            

            Initialize();
        }

        public TreeConfigurationSelectionViewModel ConfigurationSelectionViewModel { get; private set; }
        public RelayCommand OkCommand { get; private set; }
        public RelayCommand SaveAndCloseCommand { get; private set; }
        public RelayCommand ApplyCommand { get; private set; }
        public RelayCommand ExitViewCommand { get; private set; }

        /// <summary>
        /// A null action leaves the default layout in place. Otherwise the Close button is
        /// relabelled "Update" and bound to OkCommand, and the Save button is hidden.
        /// </summary>
        public void SetupModifyDimensions(Action action)
        {
            if (action == null)
            {
                return;
            }

            _modifyDimensionsAction = action;
            View.buttonCancel.Command = OkCommand;
            View.buttonCancel.Content = Localization.GetString("buttonUpdate");

            View.buttonOk.Visibility = Visibility.Collapsed;
            View.buttonCancel.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Shows the extra button bound to ApplyCommand, and its non-null action makes ShowView
        /// open the window modelessly.
        /// </summary>
        public void SetupApplyAction(Action action)
        {
            if (action == null)
            {
                return;
            }

            _applyAction = action;
            View.buttonActionByConfig.Visibility = Visibility.Visible;
            View.buttonActionByConfig.Content = Localization.GetString("buttonApply");
            View.buttonActionByConfig.Command = ApplyCommand;
        }

        private void ExecuteInsertDimensionCommand(object parameter)
        {
            // The view is closed before the update runs, with a result of true. If the action or
            // the executor is missing, the window only closes.
            CloseView(true);
            if (_modifyDimensionsAction != null && _applyActionExecutor != null)
            {
                _applyActionExecutor.Execute(_modifyDimensionsAction);
            }
        }

        /// <summary>
        /// Runs nothing unless both an apply action and an executor exist. When an update action is
        /// also set, it takes precedence over the apply action, and the window stays open either
        /// way.
        /// </summary>
        private void ExecuteApplyCommand(object parameter)
        {
            if (_applyAction != null && _applyActionExecutor != null)
            {
                if (_modifyDimensionsAction != null)
                {
                    _applyActionExecutor.Execute(_modifyDimensionsAction);
                }
                else
                {
                    _applyActionExecutor.Execute(_applyAction);
                }
            }
        }


        private void ExecuteSaveAndCloseCommand(object parameter)
        {
            // If saving fails, the error is shown and the window stays open.
            CloseWindow(true, saveConfig: true);
        }

        private void ExecuteExitViewCommand(object obj)
        {
            CloseView(false);
        }

        public override bool ShowView()
        {
            // Attaches the tab callbacks and binds the current tree before the window is shown.
            UpdateNodes();

            RevitOwnerWindowHandler.SetOwner(View);

            new Ac.WpfControls.CheckComboBox();

            // Modeless path: ShowResult is true at once, and closing the window later reports a
            // result of true through View_Closed. The modal path keeps a true result set while
            // closing, or a true result from ShowDialog.
            if (_applyAction != null)
            {
                View.Show();
                View.Closed += View_Closed;
                ShowResult = true;
            }
            else
            {
                ShowResult = false;
                ShowResult = View.ShowDialog() == true || ShowResult;
            }

            return ShowResult;
        }

        private void View_Closed(object sender, EventArgs e)
        {
            CloseView(true);
        }

        private void UpdateNodes()
        {
            AssignTabAddRemoveActions();
            // Also runs on every TreeNodesChangeEvent, so a replaced tree is rebound and its tabs
            // get callbacks.
            View.BindCurrentConfig(_treeViewModel.TreeNodeViewModel);
        }

        /// <summary>
        /// Walks every node's TabsProvider and casts each item to TreeViewTabViewModel. Any
        /// exception, including a failed cast, ends the walk silently, and the remaining tabs keep
        /// whatever actions they had.
        /// </summary>
        private void AssignTabAddRemoveActions()
        {
            try
            {
                foreach (var item in _treeViewModel.TreeNodeViewModel.TreeNodes)
                {
                    foreach (TreeViewTabViewModel tab in item.TabsProvider)
                    {
                        if (tab != null)
                        {
                            tab.AddTabAction = new WeakAction<MeasureRule>(AddTab);
                            tab.RemoveTabAction = new WeakAction<MeasureRule>(RemoveTab);
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Subscribed to the Close event in InitializeView, so that path never saves the
        /// configuration.
        /// </summary>
        private void CloseWindow(bool result)
        {
            CloseWindow(result, saveConfig: false);
        }

        /// <summary>
        /// With saveConfig set, the configuration selection view model's SaveConfigCommand runs
        /// first; if it throws, the error is shown and the view stays open. ShowResult is then set
        /// before the view is closed.
        /// </summary>
        private void CloseWindow(bool result, bool saveConfig)
        {
            if (saveConfig)
            {
                try 
                { 
                    ConfigurationSelectionViewModel.SaveConfigCommand.Execute(null); 
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show(ex.Message);
                    return;
                }
            }
            ShowResult = result;
            View.Close();
        }

        private void Initialize()
        {
            // The order matters: InitializeView binds buttons to the commands, so
            // InitializeCommands must create them first.
            SubscribeEvents();
            InitializeCommands();
            InitializeView();
        }

        private void SubscribeEvents()
        {
            _eventAggregator.GetEvent<TreeNodesChangeEvent>().Subscribe(UpdateNodes);
        }

        private void InitializeCommands()
        {
            SaveAndCloseCommand = new RelayCommand(ExecuteSaveAndCloseCommand);
            OkCommand = new RelayCommand(ExecuteInsertDimensionCommand);
            ApplyCommand = new RelayCommand(ExecuteApplyCommand);
            ExitViewCommand = new RelayCommand(ExecuteExitViewCommand);
        }

        private void InitializeView()
        {
            // Drag and drop is enabled on the list box without a custom drop handler. The window
            // title is a fixed string and is not localized.
            Close += CloseWindow;
            _viewInitializer.InitializeView(View);

            // Enable drag & drop on the list box
            DragDrop.SetIsDragSource(View.listBox, true);
            DragDrop.SetIsDropTarget(View.listBox, true);

            View.listboxHeader.Text = Localization.GetString("labelDimensionLinesByPriority", "Dimension Lines by Priority");
            View.listboxHeader.Visibility = Visibility.Visible;

            View.Title = "Smart Dimensions Configurations";


            //Setup commands.
            InitializeViewCommands();
            // MeasureRuleChangeEvent restyles the tab control for the newly selected rule.
            // MeasureOrderChangeEvent is published by DimTabsDragDrip after a reorder, so the
            // moved tabs get their callbacks again.
            _eventAggregator.GetEvent<MeasureRuleChangeEvent>().Subscribe(TreeNodeSelectionChanged);
            _eventAggregator.GetEvent<MeasureOrderChangeEvent>().Subscribe(AssignTabAddRemoveActions);

            CreateUserProficiencyButton();
        }

        private void InitializeViewCommands()
        {
            // Default layout: Save saves and closes, Close exits with a result of false, and the
            // apply button is hidden. The Setup methods may later override this.
            View.buttonOk.Command = SaveAndCloseCommand;
            View.buttonCancel.Command = ExitViewCommand;
            View.buttonCancel.Content = Localization.GetString("buttonClose");

            View.buttonCancel.Visibility = Visibility.Visible;
            View.buttonActionByConfig.Visibility = Visibility.Collapsed;
            View.buttonOk.Content = Localization.GetString("buttonSave");

        }

        public void AddTab(MeasureRule rule)
        {
            try
            {

                // Counts the rules in the selected configuration that share this rule's Category
                // and GroupId. For example, with 14 such rules a copy is added, making 15, and at
                // 15 nothing happens.
                if (ConfigurationSelectionViewModel.SelectedMeasureConfiguration.Model.Rules.Count(x => x.Category == rule.Category && x.GroupId == rule.GroupId) < MaxNumberOfTabs)
                {
                    // The copy starts with the source's display name, and FindNewRuleDisplayName
                    // then adjusts it against the existing rules and the tab limit.
                    var ruleCopy = rule.CloneXML();
                    if (ruleCopy != null)
                    {
                        ruleCopy.DisplayName = rule.DisplayName;
                        RuleTaggingMeasureHelper.FindNewRuleDisplayName(ruleCopy, ConfigurationSelectionViewModel.SelectedMeasureConfiguration.Model.Rules, MaxNumberOfTabs);

                        // The copy goes into both the configuration model and the selected rule
                        // wrapper. Republishing MeasureRuleChangeEvent lets
                        // TreeNodeSelectionChanged restyle the tab control.
                        ConfigurationSelectionViewModel.SelectedMeasureConfiguration.Model.Rules.Add(ruleCopy);

                        _treeViewModel.SelectedMeasureRule.AddRule(ruleCopy, true);

                        _treeViewModel.ReorderTabProviders();
                        _eventAggregator.GetEvent<MeasureRuleChangeEvent>().Publish(_treeViewModel.SelectedMeasureRule);
                        _treeViewModel.RebindNestedTabColor();

                        // The new tab needs its add and remove callbacks attached as well.
                        AssignTabAddRemoveActions();
                    } 
                }
            }
            catch { }
        }

        public void RemoveTab(MeasureRule rule)
        {
            try
            {
               // Keeps at least one rule per Category and GroupId. For example, two matching rules
               // become one, while a single rule is left in place.
               if ( ConfigurationSelectionViewModel.SelectedMeasureConfiguration.Model.Rules.Count(x => x.Category == rule.Category && x.GroupId == rule.GroupId) > 1)
                {
                    ConfigurationSelectionViewModel.SelectedMeasureConfiguration.Model.Rules.Remove(rule);

                    _treeViewModel.SelectedMeasureRule.RemoveRule(rule);
                    _eventAggregator.GetEvent<MeasureRuleChangeEvent>().Publish(_treeViewModel.SelectedMeasureRule);

                    _treeViewModel.ReorderTabProviders();
                    _treeViewModel.RebindNestedTabColor();

                    AssignTabAddRemoveActions();
                }
            }
            catch { }
        }

        /// <summary>
        /// A wrapper with inner rules gets the add/delete tab style, editable headers and
        /// DimTabsDragDrip as its drop handler. A null wrapper, or one without inner rules, clears
        /// the style and turns drag and drop off.
        /// </summary>
        private void TreeNodeSelectionChanged(MeasureRuleWrapper obj)
        {
            try
            {
                if (obj != null)
                {
                    if (obj.InnerMeasureRules?.Any() == true)
                    {
                        var style = _treeViewModel.View.FindResource("TabControlWithAddDeleteButtonsStyle") as Style;
                        _treeViewModel.View.tc.Style = style;

                        _treeViewModel.View.tc.ItemTemplate = _treeViewModel.View.FindResource("EditableTabHeaderDataTemplate") as DataTemplate;

                        DragDrop.SetIsDragSource(_treeViewModel.View.tc, true);
                        DragDrop.SetIsDropTarget(_treeViewModel.View.tc, true);
                        DragDrop.SetDropHandler(_treeViewModel.View.tc, _tabsDragDrop);
                        return;
                    }
                }
                _treeViewModel.View.tc.Style = null;
                DragDrop.SetIsDragSource(_treeViewModel.View.tc, false);
                DragDrop.SetIsDropTarget(_treeViewModel.View.tc, false);
            }
            catch { }
        }


        // pegar el nivel del usuario

        private XmlFileRepository<UserProficiencySettingsModel> userProfciencyRepository;
        /// <summary>
        /// Every assignment reloads the settings from the repository. A null load result is
        /// replaced with the Basic level in CreateUserProficiencyButton.
        /// </summary>
        private XmlFileRepository<UserProficiencySettingsModel> _userProfciencyRepository
        {
            get
            {
                return userProfciencyRepository;
            }
            set
            {
                userProfciencyRepository = value;
                _userProfciencySettings = userProfciencyRepository.Load();
            }
        }
        /// <summary>
        /// Places the button in column 13, row 0 of assViewConfigGrid and binds it to
        /// SelectUserProficiencyCommand.
        /// </summary>
        private void CreateUserProficiencyButton()
        {
            var grid = View.assViewConfigGrid;
            if (_userProfciencySettings == null)
            {
                _userProfciencySettings = new UserProficiencySettingsModel(LanmeNo.CommonControls.UI.UserProficiencyLevel.Basic);
            }

            _btnUserProficiency = UserProficiencyButtonCreator.CreateUserProficiencyButton(_userProfciencySettings, View);
            _btnUserProficiency.Command = SelectUserProficiencyCommand;
            grid.Children.Add(_btnUserProficiency);
            Grid.SetColumn(_btnUserProficiency, 13); 
            Grid.SetRow(_btnUserProficiency, 0);
        }
        private UserProficiencySettingsModel _userProfciencySettings;
        public UserProficiencySettingsModel UserProfciencySettings
        {
            get
            {
                return _userProfciencySettings;
            }
        }


        /// <summary>
        /// Esto es el boton que abre la ventana para especificar la proficiency.
        /// </summary>
        private Button _btnUserProficiency;

        private void UpdateButtonContent()
        {
            // _btnUserProficiency is assigned by CreateUserProficiencyButton, which runs during
            // construction.
            _btnUserProficiency.Content = UserProficiencyButtonCreator.GetButtonContentGrid(_userProfciencySettings);
        }
        private ICommand _selectUserProficiencyCommand { get; set; }
        [XmlIgnore]
        public ICommand SelectUserProficiencyCommand
        {
            // The command is created lazily on first read.
            get => _selectUserProficiencyCommand ??= new RelayCommandWithRS(SelectUserProficiencyButtonClicked);
            set => _selectUserProficiencyCommand = value;
        }
        /// <summary>
        /// Opens the selector modally, starting from the current level. On OK, a new settings model
        /// is built from the chosen level, the button is refreshed, the settings are saved and the
        /// global setting is updated. MeasureRuleChangeEvent is then republished so the tab control
        /// is refreshed for the current rule. Cancelling changes nothing, and errors are swallowed.
        /// </summary>
        private void SelectUserProficiencyButtonClicked(object param)
        {
            /// Abre la ventana del selector para dar el nivel de proficiency.	
            try
            {
                var window = new UserProficiencySelectorWindow();
                if( View.Icon != null )
                {
                    window.Icon = View.Icon;
                }
                var vm = new UserProficiencySettingsViewModel(_userProfciencySettings);
                window.DataContext = vm;
                if (window.ShowDialog() == true)
                {
                    _userProfciencySettings = new UserProficiencySettingsModel(((UserProficiencySettingsViewModel)window.DataContext).SelectedItem.ProficiencyLevel);
                    UpdateButtonContent();
                    _userProfciencyRepository.Save(_userProfciencySettings);
                    LanmeNo.Revit.FramingExtensions4D.GLOBAL_SETTINGS.UserProficiencySmartDimensions = _userProfciencySettings.SelectedLevel;
                    _eventAggregator.GetEvent<MeasureRuleChangeEvent>().Publish(_treeViewModel.SelectedMeasureRule);

                }



            }
            catch 
            { 
            }
        }


    }
}
