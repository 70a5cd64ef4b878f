/*
 * Builds the rule tree shown in the configuration window's list box. On
 * MeasureConfigurationChangeEvent, the rules are grouped by category and group id, and each group
 * becomes one node whose tabs come from the tab provider factory; the flattened rule order is then
 * published. The list box's selected item is bound to SelectedRule. Choosing a node publishes
 * MeasureRuleChangeEvent and rewires MeasureSettingChanged handlers on nested tabs.
 * MeasureDetailsOrderChangeEvent rebuilds the selected node's tabs from index 1 on, and adding a
 * node to the tree republishes the rule order.
 */
using LanmeNo.CommonControls.UI.TreeConfiguration.Classes;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.CommonControls.UI.TreeConfiguration;
using LanmeNo.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using LanmeNo.Revit.FramingDimensioning.UI.ModelWrappers;
using LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Events;
using LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Factories.TreeViewFactories;
using LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;
using LanmeNo.Wpf.Extensions.ObservableCollections;
using Prism.Events;
using System;
using System.Windows;
using System.Windows.Controls;
using static LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Factories.TreeViewFactories.TreeViewTabProviderFactory;
using MeasureConfigurationWrapper = LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers.MeasureConfigurationWrapper;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TreeViewModels
{
    public class TreeViewModel : ViewModelFirstBase<TreeConfigMainWindow>
    {

        private readonly TreeViewTabProviderFactory _treeViewTabProviderFactory;
        private readonly IEventAggregator _eventAggregator;
        private TreeViewNodeProvider _selectedRule;
        private readonly IValueProvider<MeasureRule, string> _imagePathProvider;
        private readonly bool _displayFullTextNoteSettings;
        /// <summary>
        /// All fields must be assigned before Initialize runs, because it subscribes through
        /// _eventAggregator and the handlers use the factory and image provider.
        /// </summary>
        public TreeViewModel(TreeConfigMainWindow view,
            TreeViewTabProviderFactory treeViewTabProviderFactory,
            IValueProvider<MeasureRule, string> imagePathProvider,
            IEventAggregator eventAggregator,
            bool displayFullTextNoteSettings
            )
            : base(view)
        {
            this._displayFullTextNoteSettings = displayFullTextNoteSettings;
            this._treeViewTabProviderFactory = treeViewTabProviderFactory;
            _eventAggregator = eventAggregator;
            _imagePathProvider = imagePathProvider;
            Initialize();
        }
        public TreeViewNodeProvider SelectedRule
        {
            get { return _selectedRule; }
            set
            {
                // A null value is ignored, so SelectedRule keeps pointing at the last chosen node
                // instead of being cleared.
                if (value != null)
                {
                    _selectedRule = value;
                    // Raising this also triggers the handler added in InitializeHandlers, which
                    // publishes MeasureRuleChangeEvent with the selected wrapper.
                    OnPropertyChanged("SelectedRule");
                    RebindNestedTabColor(_selectedRule);
                }
            }
        }

        /// <summary>
        /// Acts only when the node's first tab holds a NestedTreeViewTabModel. For each such tab it
        /// calls MeasureSettingChanged once, then attaches that method to the MeasureSettingChanged
        /// event of every inner MeasureDetailsViewModel or NearestMeasureDetailsViewModel. Any
        /// exception is swallowed.
        /// </summary>
        public void RebindNestedTabColor(TreeViewNodeProvider selectedRule = null)
        {
            try
            {
                selectedRule = selectedRule ?? SelectedRule;
                // If the node, its tabs or the first tab's Data is null, the expression is null
                // and no case matches, so nothing happens.
                switch (selectedRule?.TabsProvider?.FirstOrDefault()?.Data)
                {
                    case NestedTreeViewTabModel nestedModelView:
                        foreach (var tabModel in selectedRule.TabsProvider)
                        {
                            if (!(tabModel.Data is NestedTreeViewTabModel tabModelView)) { continue; }
                            tabModelView.MeasureSettingChanged();
                            foreach (var modelCollection in tabModelView)
                            {
                                if (modelCollection.Data is MeasureDetailsViewModel measureModelView)
                                {
                                    // Unsubscribing first keeps a single registration per handler
                                    // when the same node is selected again.
                                    measureModelView.MeasureDetails.EventAggregator.GetEvent<MeasureSettingChanged>().Unsubscribe(tabModelView.MeasureSettingChanged);
                                    measureModelView.MeasureDetails.EventAggregator.GetEvent<MeasureSettingChanged>().Subscribe(tabModelView.MeasureSettingChanged);
                                }
                                if (modelCollection.Data is NearestMeasureDetailsViewModel nearestModelView)
                                {
                                    nearestModelView.MeasureDetails.EventAggregator.GetEvent<MeasureSettingChanged>().Unsubscribe(tabModelView.MeasureSettingChanged);
                                    nearestModelView.MeasureDetails.EventAggregator.GetEvent<MeasureSettingChanged>().Subscribe(tabModelView.MeasureSettingChanged);
                                }
                            }
                        }
                        break;
                }
            }
            catch { }
        }

        /// <summary>
        /// The cast throws if SelectedRule is null or its Data is not a MeasureRuleWrapper.
        /// </summary>
        public MeasureRuleWrapper SelectedMeasureRule => (MeasureRuleWrapper)SelectedRule.Data;
        public TreeWindowVM TreeNodeViewModel { get; private set; }

        /// <summary>
        /// Rebuilds the nodes from the new configuration and announces the change. It then
        /// publishes every rule in tree order; a failure while publishing is ignored.
        /// </summary>
        private void ChangeMeasureRule(MeasureConfigurationWrapper measureConfiguration)
        {
            UpdateTreeNodes(config: measureConfiguration.Model);
            _eventAggregator.GetEvent<TreeNodesChangeEvent>().Publish();

            try
            {
                // Flattens the nodes in order; for nodes A holding r1 and r2 and B holding r3, the
                // published sequence is r1, r2, r3.
                _eventAggregator.GetEvent<MeasureRulesOrderChangeEvent>().Publish(
                    TreeNodeViewModel.TreeNodes.SelectMany(node => ((MeasureRuleWrapper)node.Data).GetRules())
                    );
            }
            catch { }

        }

        /// <summary>
        /// The order handler is detached from the old collection before it is replaced and attached
        /// to the new one. Without this, the discarded collection would keep the handler and the
        /// new one would have none.
        /// </summary>
        private void UpdateTreeNodes(MeasureConfiguration config)
        {
            TreeNodeViewModel.TreeNodes.CollectionChanged -= TreeNodeOrderChanged;
            List<TreeViewNodeProvider> nodeProviders = new List<TreeViewNodeProvider>();
            // The key joins the category text and the group id text, so a category "Beam" with
            // group 2 gives "Beam2". GroupBy keeps groups in the order their first rule appears.
            foreach (var measureGroup in config.Rules.GroupBy(x => x.Category.ToString() + x.GroupId.ToString()))
            {
                nodeProviders.Add(CreateTabProvider(measureGroup));
            }
            TreeNodeViewModel.TreeNodes = new ObservableCollectionEx<TreeViewNodeProvider>(collection: nodeProviders);
            TreeNodeViewModel.TreeNodes.CollectionChanged += TreeNodeOrderChanged;
        }
        /// <summary>
        /// Builds a node for a single rule, named and imaged after that rule.
        /// </summary>
        private TreeViewNodeProvider CreateTabProvider(MeasureRule rule)
        {
            ObservableCollectionEx<ITreeViewTabProvider> tabProviders 
                = new ObservableCollectionEx<ITreeViewTabProvider>(
                    collection: _treeViewTabProviderFactory.Create(rule)
                    );
            return new TreeViewNodeProvider(rule.Name, tabProviders)
            {
                Data = new MeasureRuleWrapper(rule, _displayFullTextNoteSettings),
                ImageResourceName = _imagePathProvider.Provide(rule)
            };
        }

        /// <summary>
        /// The node is named and imaged after the group's first rule. GroupBy never yields an empty
        /// group, so FirstOrDefault returns a rule here.
        /// </summary>
        private TreeViewNodeProvider CreateTabProvider(IEnumerable<MeasureRule> rules)
        {
            ObservableCollectionEx<ITreeViewTabProvider> tabProviders 
                = new ObservableCollectionEx<ITreeViewTabProvider>(
                    collection:_treeViewTabProviderFactory.CreateTabProviders(rules)
                    );
            return new TreeViewNodeProvider(rules.FirstOrDefault().Name, tabProviders)
            {
                Data = new MeasureRuleWrapper(rules.ToList(),_displayFullTextNoteSettings),
                ImageResourceName = _imagePathProvider.Provide(rules.FirstOrDefault())
            };
        }

        /// <summary>
        /// Forwards with startFrom 1, so the tab at index 0 is left as it is.
        /// </summary>
        public void ReorderTabProviders() { ReorderTabProviders(startFrom: 1); }
        /// <summary>
        /// Recreates the tabs from the selected node's rules. Existing positions from startFrom on
        /// are replaced, extra tabs are appended and surplus ones are trimmed. With 4 current tabs,
        /// 3 new ones and startFrom 1, indexes 1 and 2 are replaced, index 3 is removed and tab 0
        /// stays the same instance.
        /// </summary>
        public void ReorderTabProviders(int startFrom = 1)
        {
            ObservableCollectionEx<ITreeViewTabProvider> ReOrderedUiTabs = new ObservableCollectionEx<ITreeViewTabProvider>(
                    collection: _treeViewTabProviderFactory.Create(SelectedMeasureRule.GetRules())
                    );

            for (int i = startFrom; i < ReOrderedUiTabs.Count; i++)
            {
                if (SelectedRule.TabsProvider.Count > i) { SelectedRule.TabsProvider[i] = ReOrderedUiTabs[i]; }
                else { SelectedRule.TabsProvider.Add(ReOrderedUiTabs[i]); }
            }

            if(ReOrderedUiTabs.Count < SelectedRule.TabsProvider.Count)
            {
                // Removing from the end backwards keeps the remaining indexes valid during the
                // loop.
                for (int i = SelectedRule.TabsProvider.Count -1; i >= ReOrderedUiTabs.Count; i--)
                {
                    SelectedRule.TabsProvider.RemoveAt(i);
                }
            }

        }


        private void TreeNodeOrderChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Add actions republish the rule order; Remove, Move, Replace and Reset are
            // ignored here.
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                _eventAggregator.GetEvent<MeasureRulesOrderChangeEvent>().Publish(
                    TreeNodeViewModel.TreeNodes.SelectMany(node => ((MeasureRuleWrapper)node.Data).GetRules())
                    );
            }
        }

        /// <summary>
        /// The view bindings are set up last, so the list box is bound only after the tree
        /// collection and the selection handler exist.
        /// </summary>
        private void Initialize()
        {
            SubscribeEvents();
            InitializeHandlers();
            InitializeTreeNodes();
            InitializeView();
        }
        private void InitializeTreeNodes()
        {
            TreeNodeViewModel = new TreeWindowVM();
            TreeNodeViewModel.TreeNodes = new ObservableCollectionEx<TreeViewNodeProvider>();
        }
        private void InitializeHandlers()
        {
            // Listens to this object's own property changes, so every accepted SelectedRule
            // assignment leads to a MeasureRuleChangeEvent.
            PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(SelectedRule) && SelectedRule != null)
                {
                    _eventAggregator.GetEvent<MeasureRuleChangeEvent>().Publish(SelectedMeasureRule);
                }
            };
        }
        private void SubscribeEvents()
        {
            _eventAggregator.GetEvent<MeasureConfigurationChangeEvent>().Subscribe(ChangeMeasureRule);
            _eventAggregator.GetEvent<MeasureDetailsOrderChangeEvent>().Subscribe(ReorderTabProviders);
        }
        private void InitializeView()
        {
            InitializeBindings();
        }
        private void InitializeBindings()
        {
            // WPF binds ListBox.SelectedItem two-way by default, so clicking an item writes to
            // SelectedRule, and setting SelectedRule in code moves the list box selection.
            var selectedItemBinding = new System.Windows.Data.Binding
            {
                Source = this,
                Path = new PropertyPath(nameof(SelectedRule))
            };

            ListBox listBox = this.View.listBox;
            System.Windows.Data.BindingOperations.SetBinding(listBox, ListBox.SelectedItemProperty, selectedItemBinding);

        }
    }
}
