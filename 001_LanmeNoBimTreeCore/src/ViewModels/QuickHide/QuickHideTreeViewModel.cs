/*
 * Builds a tree of TreeNodeVM items for one Revit view with a single root node, and expands or
 * collapses it by level. InitTree looks the view up by id and creates a root node whose only
 * filter is an EmptyFilter. When parameters are selected, it adds one placeholder child built from
 * the first of them, then expands the tree to the remembered level. The expand methods walk the
 * top-level nodes and let each node handle its own subtree. InitTree has to run first, because
 * TreeNodes stays null until it or a caller assigns it.
 */
using LanmeNo.ElementExtentions;
using LanmeNo.Common.Excecutors.Interfaces;
using LanmeNo.Wpf.Extensions.Base;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LanmeNo.BimCore.Models.Parameters;
using LanmeNo.BimTreeCore.Models.Tree;
using LanmeNo.ElementUtils;
using Autodesk.Revit.DB;
using Prism.Events;
using View = Autodesk.Revit.DB.View;
using System.Xml.Serialization;
using LanmeNo.CollectionExtensions;

namespace LanmeNo.BimTreeCore.ViewModels.QuickHide
{
    public class QuickHideTreeViewModel : ViewModelBase
    {
        private DocumentContainer _docH;
        private IExecutor<System.Action> _taskExecutor;
        private IEventAggregator _eventAggregator;
        /// <summary>
        /// This field is static, so every instance shares it: ExpandToLevel overwrites it and
        /// InitTree reads it. For example, calling ExpandToLevel(3) on one tree makes the next
        /// InitTree on any tree expand to level 3.
        /// </summary>
        private static int LevelToExpand = 1;
        private List<IParamInfo> _selectedParameters;
        private ElementId _viewId;
        private ObservableCollection<TreeNodeVM> _treeNodes;

        [XmlIgnore]
        public List<IParamInfo> SelectedParameters
        {
            get => _selectedParameters;
            set => SetProperty(ref _selectedParameters, value);
        }

        public ObservableCollection<TreeNodeVM> TreeNodes
        {
            get => _treeNodes;
            set => SetProperty(ref _treeNodes, value);
        }

        /// <summary>
        /// Leaves the document, view id, executor and aggregator unset, while InitTree reads all
        /// four, so building a tree needs the four-argument constructor.
        /// </summary>
        public QuickHideTreeViewModel()
        {
        }

        public QuickHideTreeViewModel(DocumentContainer docH, ElementId viewId, IExecutor<System.Action> taskExecutor,
            IEventAggregator eventAggregator)
        {
            _docH = docH;
            _viewId = viewId;
            _taskExecutor = taskExecutor;
            _eventAggregator = eventAggregator;
        }

        public void InitTree()
        {
            var treeNodes = new List<TreeNodeVM>();
            // The root is named after the view title, falling back to the document title and then
            // to an empty string.
            var view = CollectorUtils.GetElement(_docH.Doc, _viewId) as View;
            var docNode = new TreeNodeVM(_docH, _taskExecutor, _eventAggregator)
            {
                Name = view.Title ?? _docH.Doc.Title ?? string.Empty,
                Guid = "94E141A7-5A46-487E-8FDE-F7C3690E9B8C",
                Filters = new List<Common.Filtering.Interfaces.IFilter<BimCore.Models.BimElement.IBimElement>>()
                {
                    new Common.Filtering.Implementations.EmptyFilter<BimCore.Models.BimElement.IBimElement>()
                }
            };
            // Only the first selected parameter is used here, to build a single level-0
            // placeholder under the root. With no selected parameters the root gets no children.
            if (SelectedParameters?.Any() == true)
            {
                var dummyNode = TreeNodeVM.CreateDummyNode(
                    level: 0,
                    p: SelectedParameters.ElementAt(0),
                    docH: _docH,
                    taskExecutor: _taskExecutor,
                    eventAggregator: _eventAggregator);
                docNode.TreeNodes.Add(dummyNode);
            }

            treeNodes.Add(docNode);

            // The new collection is assigned through the property so bindings are notified.
            // Expansion is applied afterwards so the remembered level reaches the new nodes.
            this.TreeNodes = new ObservableCollection<TreeNodeVM>(treeNodes);
            this.ExpandToLevel(LevelToExpand);
        }

        public void ExpandAll() => this._treeNodes.ToList().ForEach(node =>
        {
            if (!node.IsExpanded)
                node.IsExpanded = true;
            node.ExpandAll();
        });

        /// <summary>
        /// A top-level node whose Level is below the requested level is expanded, and every other
        /// node is collapsed. For example, with level 1 a node at Level 0 opens and a node at Level
        /// 1 closes. Each node then applies the same level to its own subtree.
        /// </summary>
        public void ExpandToLevel(int level)
        {
            LevelToExpand = level;

            this._treeNodes.ToList().ForEach(node =>
            {
                if (node.Level < level)
                {
                    if (!node.IsExpanded)
                        node.IsExpanded = true;
                }
                else if (node.IsExpanded)
                {
                    node.IsExpanded = false;
                }

                node.ExpandToLevel(level);
            });
        }
    }

    public static class QuickHideTreeViewModelExtension
    {
        public static IEnumerable<TreeNodeVM> GetTreeNodes(
            this QuickHideTreeViewModel quickHideTreeViewModel)
        {
            // Returns null, not an empty list, for a null view model; otherwise it returns a list
            // that flattens the nodes under every top-level node.
            if (quickHideTreeViewModel == null) return null;
        
            return quickHideTreeViewModel.TreeNodes.SelectMany(s => s.GetTreeNodes()).ToList();
        }

        public static IEnumerable<TreeNodeVM> GetCheckedTreeNodes(
            this QuickHideTreeViewModel quickHideTreeViewModel, bool isChecked)
        {
            // Returns null for a null view model; otherwise it returns one list that collects,
            // across every top-level node, the nodes matching isChecked.
            if (quickHideTreeViewModel == null) return null;
        
            return quickHideTreeViewModel.TreeNodes.SelectMany(s => s.GetCheckedTreeNodes(isChecked)).ToList();
        }

    }
}
