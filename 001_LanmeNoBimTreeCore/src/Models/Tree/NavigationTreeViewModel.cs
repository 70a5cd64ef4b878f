/*
 * Builds and drives a tree of checkable, expandable node view models for navigating building-model
 * elements. InitTree creates one project root node and, when grouping parameters are chosen, gives
 * it one placeholder child that carries the first parameter. Nodes talk to the outside only
 * through the shared event aggregator: expanding, checking and selecting all publish events. A
 * check cascades down to children directly, while the parent side is left to whoever handles the
 * published event. Each node is also a filter that matches an element only when all of its filters
 * match, and extension methods flatten the tree or collect the topmost nodes in a given check
 * state.
 */
using LanmeNo.Common.Excecutors.Interfaces;
using LanmeNo.BimCore.Models.BimElement;
using LanmeNo.ElementExtentions;
using LanmeNo.BimTreeCore.UI.Events;
using LanmeNo.BimCore.Models.Parameters;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Common.Filtering.Implementations;
using LanmeNo.Common.Grouping;
using LanmeNo.Wpf.Extensions.Base;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Ac.Mui;

namespace LanmeNo.BimTreeCore.Models.Tree
{
    //ViewModel Tree
    public class NavigationTreeViewModel : ViewModelBase
        {
        //Fields
        private DocumentContainer _docH;
        private IExecutor<System.Action> _taskExecutor;
        private IEventAggregator _eventAggregator;
        private List<IParamInfo> _selectedParameters;
        private ObservableCollection<TreeNodeVM> _treeNodes;

        /// <summary>
        /// Grouping keys in order; InitTree uses only the first one, for the root's placeholder
        /// child.
        /// </summary>
        public List<IParamInfo> SelectedParameters
        {
            get => _selectedParameters;
            set
            {
                SetProperty(ref _selectedParameters, value);
            }
        }
        //Properties
        public ObservableCollection<TreeNodeVM> TreeNodes 
        { 
            get => _treeNodes; 
            set
            {
                SetProperty(ref _treeNodes, value);
            }
        }
        /// <summary>
        /// Created on first read of FilterElementsCommand; the parameter is cast with as, so a null
        /// or non-node parameter gives null and FilterElementsByTree then publishes nothing.
        /// </summary>
        public ICommand _filterElementsCommand;
        public ICommand FilterElementsCommand
        {
            get
            {
                if (_filterElementsCommand == null)
                {
                    _filterElementsCommand = new RelayCommandWithRS(
                        (param) => FilterElementsByTree(param as TreeNodeVM));
                }

                return _filterElementsCommand;
                    
            }
            set
            {
                _filterElementsCommand = value;
            }
        }

        //Ctor
        public NavigationTreeViewModel(DocumentContainer docH, IExecutor<System.Action> taskExecutor, IEventAggregator eventAggregator)
        {
            _docH = docH;
            _taskExecutor = taskExecutor;
            _eventAggregator = eventAggregator;
        }

        /// <summary>
        /// Rebuilds the whole tree from scratch; assigning TreeNodes raises a change notification,
        /// so a bound view swaps in the new root. The object initializer runs after the TreeNodeVM
        /// constructor, so the fixed Guid replaces the random one the constructor assigns.
        /// </summary>
        public void InitTree()
        {
            List<TreeNodeVM> treeNodes = new List<TreeNodeVM>();

            //Create tree start node
            TreeNodeVM newNode = new TreeNodeVM(_docH, _taskExecutor, _eventAggregator)
            {
                Name = Localization.GetString("labelProject", "Project"),
                Guid = "94E141A7-5A46-487E-8FDE-F7C3690E9B8C",
                Filters = [new EmptyFilter<IBimElement>()]
            };

            // Null or empty SelectedParameters leaves the root without children; otherwise a
            // single Loading placeholder at level 0, holding the first parameter, is added.
            if(SelectedParameters?.Any() == true)
            {
                TreeNodeVM dummyNode = TreeNodeVM.CreateDummyNode(0, SelectedParameters.ElementAt(0), _docH, _taskExecutor, _eventAggregator);
                newNode.TreeNodes.Add(dummyNode);
            }

            treeNodes.Add(newNode);

            TreeNodes = new ObservableCollection<TreeNodeVM>(treeNodes);
        }

        private void FilterElementsByTree(TreeNodeVM treeNode)
        {
            // Selection goes out only as an event; this class does no filtering itself.
            if(treeNode != null)
                _eventAggregator.GetEvent<TreeNodeSelectedEvent<TreeNodeVM>>().Publish(treeNode);
        }
      
    }

    /// <summary>
    /// Node of the navigation tree; it holds the filters that decide which elements fall under it,
    /// plus the tri-state check logic.
    /// </summary>
    public class TreeNodeVM : BindableBase, IFilter<IBimElement>
    {
        //Fields
        protected DocumentContainer _docH;
        protected IExecutor<System.Action> _taskExecutor;
        protected IEventAggregator _eventAggregator;
        private IEnumerable<IBimElement> _nodeElements;

        public TreeNodeVM(DocumentContainer docH, IExecutor<System.Action> taskExecutor, IEventAggregator eventAggregator)
        {
            _docH = docH;
            _taskExecutor = taskExecutor;
            _eventAggregator = eventAggregator;
            // Every node gets a fresh random Guid, which object initializers such as the one in
            // InitTree may overwrite.
            Guid = System.Guid.NewGuid().ToString();
            SubscribeEvents();
        }

        //Properties
        public bool IsDummy { get; set; } = false;

        //Parameter for parametric grouping
        public IParamInfo P { get; set; }
        public string Name { get; set; }
        public string Guid { get; set; }
        public List<IFilter<IBimElement>> Filters { get; set; }
        /// <summary>
        /// Stays -1 unless set, as for the project root built by InitTree; CreateDummyNode sets the
        /// level it is given, and ExpandToLevel compares against it.
        /// </summary>
        public int Level { get; set; } = -1;
        public IEnumerable<IBimElement> NodeElements 
        { 
            get=> _nodeElements; 
            set
            {
                SetProperty(ref _nodeElements, value);
            }
        }
        protected ObservableCollection<TreeNodeVM>  _treeNodes  = new ObservableCollection<TreeNodeVM>();
        public ObservableCollection<TreeNodeVM> TreeNodes 
        { 
            get => _treeNodes; 
            set
            {
                SetProperty(ref _treeNodes, value);
            }
        }

        private bool? _isChecked = false; 
        public bool? IsChecked
        {
            get
            {
                return _isChecked;
            }
            set
            {
                // The old value is captured first because SetIsChecked overwrites the field.
                // Comparing afterwards lets TreeNodeAfterCheckedEvent go out only on a real
                // change, once per user action, while the cascade runs through SetIsChecked and
                // publishes no such event.
                var oldValue = _isChecked; //запомнили
                SetIsChecked(value, updateChildren: true, updateParent: true);
                if (oldValue != value)
                {
                    _eventAggregator.GetEvent<TreeNodeAfterCheckedEvent>().Publish();
                }
            }
        }

        protected bool _isSelected;
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                SetProperty(ref _isSelected, value);
            }
        }

        protected bool _isExpanded;
        public bool IsExpanded
        {
            get
            {
                return _isExpanded;
            }
            set
            {
                SetProperty(ref _isExpanded, value);
                // Published on every assignment, even when the value is unchanged; the expand
                // methods below check IsExpanded first, so they raise it only for nodes that
                // actually flip.
                _eventAggregator.GetEvent<TreeNodeExpandedEvent<TreeNodeVM>>().Publish(this);
            }
        }

        #region Events

        protected void SubscribeEvents()
        {
        }

        #endregion

        #region Public methods

        // свой метод для установки IsChecked, чтобы можно было запретить обновления родительских и дочерних элементов
        public void SetIsChecked(bool? value, bool updateChildren, bool updateParent)
        {
            // Returning early on an unchanged value ends the cascade: when a node is given the
            // value it already has, nothing is pushed down or published again.
            if (value == _isChecked)
                return;

            _isChecked = value;

            // Only a definite true or false is pushed down; a null (mixed) state comes from
            // VerifyCheckedState and must not overwrite the children's own values. Children get
            // updateParent false, so a whole subtree changes with just one TreeNodeCheckedEvent,
            // from the node where the change started.
            if (updateChildren && _isChecked.HasValue)
            {
                TreeNodes.ToList().ForEach(c => c.SetIsChecked(_isChecked, true, false));
            }

            // The parent is not touched directly; the node is published so an event handler can
            // update its ancestors.
            if (updateParent)
            {
                _eventAggregator.GetEvent<TreeNodeCheckedEvent<TreeNodeVM>>().Publish(this);
            }

            // Raised by hand because the field is set directly rather than through SetProperty.
            OnPropertyChanged("IsChecked");
        }

        /// <summary>
        /// Derives this node's state from its children: if all are equal it takes that value, and
        /// any difference gives null. Example: children true, true give true; true, false give
        /// null; true, null give null at the second child. Children are left untouched
        /// (updateChildren false), but the result is published so the change can travel further up.
        /// </summary>
        public void VerifyCheckedState()
        {
            bool? state = null;
            for (int i = 0; i < TreeNodes.Count; ++i)
            {
                bool? current = TreeNodes[i].IsChecked;
                if (i == 0)
                {
                    state = current;
                }
                else if (state != current)
                {
                    state = null;
                    break;
                }
            }
     
            SetIsChecked(state, false, true);
        }


        public void ExpandAll()
        {
            // Only nodes with children are expanded and leaves are skipped; recursion goes through
            // every branch, including branches that were already expanded.
            foreach (var item in _treeNodes.Where(w => w.TreeNodes.Any()))
            {
                if (!item.IsExpanded)
                {
                    item.IsExpanded = true;
                }
                item.ExpandAll();
            }
        }
      
        public void CollapseAll()
        {
            foreach (var item in _treeNodes.Where(w => w.TreeNodes.Any()))
            {
                if (item.IsExpanded)
                {
                    item.IsExpanded = false;
                }
                item.CollapseAll();
            }
        }

        /// <summary>
        /// Expands descendants whose Level is below the given level and collapses the rest. Example
        /// with level 2: nodes at levels 0 and 1 open, while level 2 and deeper close, so two
        /// layers of grouping show under this node. As in ExpandAll, leaves are never touched.
        /// </summary>
        public void ExpandToLevel(int level)
        {
            foreach (var item in _treeNodes.Where(w => w.TreeNodes.Any()))
            {
                if (item.Level < level)
                {
                    if (!item.IsExpanded)
                    {
                        item.IsExpanded = true;
                    }
                }
                else
                {
                    if (item.IsExpanded)
                    {
                        item.IsExpanded = false;
                    }
                }

                item.ExpandToLevel(level);
            }
        }

        public void SelectProjectElements()
        {
            _eventAggregator.GetEvent<TreeNodeSelectedEvent<TreeNodeVM>>().Publish(this);
        }

        /// <summary>
        /// Unlike the overload that takes a level, this does no expanding itself and only asks
        /// event handlers to do it for this node.
        /// </summary>
        public void ExpandToLevel()
        {
            _eventAggregator.GetEvent<TreeNodeExpandToLevelEvent<TreeNodeVM>>().Publish(this);
        }

        /// <summary>
        /// An element belongs only if every filter matches; null Filters gives false, while an
        /// empty list gives true because All on an empty sequence is true.
        /// </summary>
        public bool Belongs(IBimElement item)
        {
            return Filters?.All(f => f.Belongs(item)) ?? false;
        }

        public void Reset()
        {
        }

        /// <summary>
        /// Placeholder shown as a Loading child before real grouping nodes exist, with p as the
        /// parameter this level is grouped by; IsDummy marks it so it can be told apart from real
        /// nodes.
        /// </summary>
        public static TreeNodeVM CreateDummyNode(int level, IParamInfo p, DocumentContainer docH, IExecutor<System.Action> taskExecutor, IEventAggregator eventAggregator)
        {
            return new TreeNodeVM(docH, taskExecutor, eventAggregator)
            {
                IsDummy = true,
                Name = Localization.GetString("labelLoading", "Loading") + "...",
                Level = level,
                P = p
            };
        }

        public static TreeNodeVM CreateDummyNode(int level, DocumentContainer docH, IExecutor<System.Action> taskExecutor, IEventAggregator eventAggregator)
        {
            return new TreeNodeVM(docH, taskExecutor, eventAggregator)
            {
                IsDummy = true,
                Name = Localization.GetString("labelLoading", "Loading") + "...",
                Level = level
            };
        }

        #endregion

    }

    public static class TreeNodeVMExtension
    {
        /// <summary>
        /// Post-order: each node's descendants come before it, and the root comes last.
        /// </summary>
        public static IEnumerable<TreeNodeVM> GetTreeNodes(this TreeNodeVM rootTreeNode)
        {
            return rootTreeNode.TreeNodes.ToList().SelectMany(node => node.GetTreeNodes()).Append(rootTreeNode);
        }

        /// <summary>
        /// Collects the topmost nodes whose IsChecked equals isChecked; a match stops the descent,
        /// so its children are not listed. A null state never equals true or false, so the search
        /// always continues below mixed nodes. Example: root null with children A true and B false,
        /// asked for true, gives just A.
        /// </summary>
        public static IEnumerable<TreeNodeVM> GetCheckedTreeNodes(this TreeNodeVM rootTreeNode, bool isChecked)
        {
            List<TreeNodeVM> isCheckedTreeNodes = new List<TreeNodeVM>();
            if (rootTreeNode.IsChecked == isChecked)
            {
                isCheckedTreeNodes.Add(rootTreeNode);
            }
            else
            {
                isCheckedTreeNodes.AddRange(rootTreeNode.TreeNodes.ToList().SelectMany(node => node.GetCheckedTreeNodes(isChecked)));
            }

            return isCheckedTreeNodes;
        }
    }

}
