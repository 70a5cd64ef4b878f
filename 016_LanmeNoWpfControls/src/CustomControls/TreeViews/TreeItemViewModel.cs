/*
 * Models one node of a tree of items of type T for data binding. It raises PropertyChanged when
 * expansion, selection or the wrapped item changes, and links each node to its parent and
 * children. Ancestor and descendant lists are built from those links on first use and kept in
 * private fields. CollectDistinctTopNodes uses those lists and each node's GUID to shrink a
 * selection so that no returned node is the same as, above or below another.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using LanmeNo.Utilities;

namespace LanmeNo.Wpf.Controls.CustomControls.TreeViews
{
    public class TreeItemViewModel<T> : INotifyPropertyChanged
    {
        #region Fields
        /// <summary>
        /// Cached results of the ancestor and descendant walks. They start empty so that the first
        /// read of the matching property fills them.
        /// </summary>
        private List<TreeItemViewModel<T>> _allParentsNodes = [];
        private List<TreeItemViewModel<T>> _allChildrenNodes = [];
        private bool _isExpanded;
        private bool _isSelected;
        private T _nodeItem;
        #endregion Fields

        #region Properties
        public TreeItemViewModel(string displayName, T nodeItem, TreeItemViewModel<T> parent)
        {
            DisplayName = displayName;
            NodeItem = nodeItem;
            Parent = parent;
        }
        public string DisplayName { get; set; }

        public bool IsExpanded
        {
            get => _isExpanded;
            set
            {
                _isExpanded = value;
                OnPropertyChanged(() => IsExpanded);
            }
        }

        public virtual bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                OnPropertyChanged(() => IsSelected);
            }
        }

        public TreeItemViewModel<T> Parent { get; set; }

        /// <summary>
        /// The constructor does not set this, so it must be assigned before AllChildrenNodes is
        /// first read for its nodes to be counted.
        /// </summary>
        public List<TreeItemViewModel<T>> Children { get; set; }

        /// <summary>
        /// Lists the nearest ancestor first and the root last: for root R &gt; A &gt; B, node B
        /// yields [A, R]. The walk runs again on a read only while the cached list is empty, which
        /// is always so for a root.
        /// </summary>
        public List<TreeItemViewModel<T>> AllParentsNodes
        {
            get
            {
                if (_allParentsNodes.IsNullOrEmptyIList())
                {
                    _allParentsNodes = CollectAllParentNodes();
                }

                return _allParentsNodes;
            }
        }

        /// <summary>
        /// The list is filled in place by a depth-first walk on first read and then reused, so once
        /// it holds entries, later changes to Children below this node are not picked up.
        /// </summary>
        public List<TreeItemViewModel<T>> AllChildrenNodes
        {
            get
            {
                if (_allChildrenNodes.IsNullOrEmptyIList())
                {
                    CollectChildrenNodes(this, ref _allChildrenNodes);
                }

                return _allChildrenNodes;
            }
        }

        public T NodeItem
        {
            get => _nodeItem;
            set 
            {
                _nodeItem = value;
                OnPropertyChanged("NodeItem");
            }
        }

        /// <summary>
        /// Set once per instance. It is the identity that CollectDistinctTopNodes uses to compare
        /// nodes.
        /// </summary>
        public string GUID { get; private set; } = Guid.NewGuid().ToString();
        #endregion Properties

        #region Event Handlers

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion Event Handlers

        #region Methods

        protected virtual void OnPropertyChanged(string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Takes the property name from a lambda such as () =&gt; IsExpanded, which raises
        /// PropertyChanged with "IsExpanded". The lambda's body must be a plain member access.
        /// </summary>
        public void OnPropertyChanged<TNodeItem>(Expression<Func<TNodeItem>> propertyExpression)
        {
            var memberExpression = propertyExpression.Body as MemberExpression;

            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(memberExpression.Member.Name));
        }

        /// <summary>
        /// Maps each selected node to its highest selected ancestor, or to itself if no ancestor is
        /// selected. It keeps that node only if it is not the same as, an ancestor of or a
        /// descendant of a node already kept. With R selected and its children A and B selected
        /// too, A and B both map to R, so the result is [R]. With only A and B selected, the result
        /// is [A, B].
        /// </summary>
        public static List<TreeItemViewModel<T>> CollectDistinctTopNodes(List<TreeItemViewModel<T>> selectedNodes)
        {
            List<TreeItemViewModel<T>> distinctTopNodes = [];
            // Any exception ends the loop and the nodes kept so far are returned, so a null list
            // yields an empty one.
            try
            {
                foreach (var node in selectedNodes)
                {
                    // AllParentsNodes runs nearest first, so the last selected entry is the
                    // topmost selected ancestor.
                    if (node == null)
                    {
                        continue;
                    }
                    var parent = node.AllParentsNodes.LastOrDefault(x => x.IsSelected) ?? node;
                    if (!distinctTopNodes.Any(x => x.GUID == parent.GUID ||
                                                   x.AllParentsNodes.Any(p => p.GUID == parent.GUID) ||
                                                   x.AllChildrenNodes.Any(c => c.GUID == parent.GUID)))
                    {
                        distinctTopNodes.Add(parent);
                    }
                }
            }
            catch
            {
                // do nothing
            }
            return distinctTopNodes;
        }

        private List<TreeItemViewModel<T>> CollectAllParentNodes()
        {
            List<TreeItemViewModel<T>> parents = [];
            try
            {
                var currentParent = Parent;
                while (currentParent != null)
                {
                    parents.Add(currentParent);
                    currentParent = currentParent.Parent;
                }
            }
            catch
            {
            }
            return parents;
        }

        /// <summary>
        /// Walks in pre-order, adding each child before its own subtree: A with children [B, C],
        /// where B has child D, gives [B, D, C].
        /// </summary>
        private void CollectChildrenNodes(TreeItemViewModel<T> node, ref List<TreeItemViewModel<T>> childrenNodes)
        {
            try
            {
                if (!node.Children.IsNullOrEmptyIList())
                {
                    foreach (var childNode in node.Children)
                    {
                        childrenNodes.Add(childNode);
                        if (!childNode.Children.IsNullOrEmptyIList())
                        {
                            CollectChildrenNodes(childNode, ref childrenNodes);
                        }
                    }
                }
            }
            catch
            {

            }
        }

        #endregion Methods
    }
}
