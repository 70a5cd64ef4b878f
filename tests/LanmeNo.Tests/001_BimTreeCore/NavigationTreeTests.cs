/*
 * Pins down how the navigation tree's view models behave: building the project root, passing check
 * state down and up, listing checked and all nodes, filtering elements into nodes, and expanding
 * to a level. Every node shares the one Prism EventAggregator in _events, so a test's
 * subscriptions see the events raised by nodes built through Node. Trees are built bottom-up:
 * children are created first and then added to their parent's TreeNodes.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.BimCore.Enums;
using LanmeNo.BimCore.Models.BimElement;
using LanmeNo.BimCore.Models.Parameters;
using LanmeNo.BimTreeCore.Models.Tree;
using LanmeNo.BimTreeCore.UI.Events;
using LanmeNo.Common.Filtering.Interfaces;
using Prism.Events;
using Xunit;

namespace LanmeNo.Tests.BimTreeCore
{
    public class NavigationTreeTests
    {
        /// <summary>
        /// Shared by every node a test builds, and subscribed to by the tests that count check and
        /// expand events. xUnit constructs the class anew for each fact, so each test starts with a
        /// fresh aggregator and no earlier subscriptions.
        /// </summary>
        private readonly EventAggregator _events = new EventAggregator();

        /// <summary>
        /// Adds the children in the order given, which the ordering assertions rely on. The default
        /// level of -1 is what the roots use here; grouping nodes get levels from 0 up.
        /// </summary>
        private TreeNodeVM Node(string name, int level = -1, params TreeNodeVM[] children)
        {
            var node = new TreeNodeVM(null, null, _events) { Name = name, Level = level };
            foreach (var child in children)
                node.TreeNodes.Add(child);
            return node;
        }

        /// <summary>
        /// Filter stub whose Belongs returns the Result field for any element, so a test can make a
        /// filter pass or fail without building real elements.
        /// </summary>
        private class FixedFilter : IFilter<IBimElement>
        {
            public bool Result;
            public string Name { get; set; }
            public string Guid { get; set; }
            public bool Belongs(IBimElement item) => Result;
            public void Reset() { }
        }

        [Fact]
        public void InitTree_builds_the_project_root_with_a_loading_child_for_the_first_grouping_parameter()
        {
            // Two parameters are selected, but only the first one, Level, gets a node at this
            // stage, as a dummy loading child at level 0.
            var level = new ParamInfo("Level", "Level", ParameterSource.Instance);
            var tree = new NavigationTreeViewModel(null, null, _events)
            {
                SelectedParameters = new List<IParamInfo> { level, new ParamInfo("Mark", "Mark", ParameterSource.Instance) }
            };

            tree.InitTree();

            var root = Assert.Single(tree.TreeNodes);
            Assert.Equal("Project", root.Name);
            Assert.Equal("94E141A7-5A46-487E-8FDE-F7C3690E9B8C", root.Guid);
            // The root accepts even a null element.
            Assert.True(root.Belongs(null));
            var loading = Assert.Single(root.TreeNodes);
            Assert.True(loading.IsDummy);
            Assert.Same(level, loading.P);
            Assert.Equal(0, loading.Level);

            // InitTree can be called again after the selection changes; with null parameters the
            // root is still built but gets no loading child.
            tree.SelectedParameters = null;
            tree.InitTree();
            Assert.Empty(tree.TreeNodes[0].TreeNodes);
        }

        [Fact]
        public void Checking_a_node_checks_its_subtree_and_announces_the_node_once()
        {
            var leaf = Node("leaf");
            var child = Node("child", 0, leaf);
            var root = Node("root", -1, child, Node("other"));
            var checkedNodes = new List<TreeNodeVM>();
            int afterChecked = 0;
            _events.GetEvent<TreeNodeCheckedEvent<TreeNodeVM>>().Subscribe(checkedNodes.Add);
            _events.GetEvent<TreeNodeAfterCheckedEvent>().Subscribe(() => afterChecked++);

            // The check cascades to child, leaf and the sibling "other". TreeNodeCheckedEvent is
            // raised only for the node that was set, not for the descendants changed by the
            // cascade.
            root.IsChecked = true;
            // Assigning the same value a second time raises neither event, which is what keeps
            // both counts at one.
            root.IsChecked = true;

            Assert.True(leaf.IsChecked);
            // GetTreeNodes includes the root itself, so this also checks the root.
            Assert.All(root.GetTreeNodes(), n => Assert.True(n.IsChecked));
            Assert.Equal(new[] { root }, checkedNodes);
            Assert.Equal(1, afterChecked);
        }

        [Fact]
        public void A_node_takes_its_childrens_common_state_or_null_when_they_differ()
        {
            var a = Node("a");
            var b = Node("b");
            var root = Node("root", -1, a, b);

            // The parent is recomputed only by the explicit VerifyCheckedState call that follows.
            // With a checked and b not, the mixed children give null.
            a.SetIsChecked(true, false, false);
            root.VerifyCheckedState();
            Assert.Null(root.IsChecked);

            // Once both children are checked, the common state true is taken by the parent.
            b.SetIsChecked(true, false, false);
            root.VerifyCheckedState();
            Assert.True(root.IsChecked);
        }

        [Fact]
        public void Checked_nodes_are_the_topmost_matches_and_all_nodes_list_children_before_parents()
        {
            var a1 = Node("a1");
            var a = Node("a", 0, a1);
            var b = Node("b");
            var root = Node("root", -1, a, b);
            // a is checked together with its subtree flag set. The root is then put into the null
            // state, so it matches neither query below.
            a.SetIsChecked(true, true, false);
            root.SetIsChecked(null, false, false);

            // Only a is returned; a1 below it is not listed, so a match hides its descendants.
            Assert.Equal(new[] { a }, root.GetCheckedTreeNodes(true));
            // Asking for false finds b, the one unchecked node.
            Assert.Equal(new[] { b }, root.GetCheckedTreeNodes(false));
            // All nodes are listed children first: a1, a, then b, and the root last.
            Assert.Equal(new[] { a1, a, b, root }, root.GetTreeNodes());
        }

        [Fact]
        public void An_element_belongs_to_a_node_only_when_every_filter_lets_it_through()
        {
            var pass = new FixedFilter { Result = true };
            var fail = new FixedFilter { Result = false };

            // Belongs is the AND of every filter: one failing filter rejects the element. An empty
            // list passes, but a node whose Filters was never set rejects even here.
            Assert.True(new TreeNodeVM(null, null, _events) { Filters = new List<IFilter<IBimElement>> { pass } }.Belongs(null));
            Assert.False(new TreeNodeVM(null, null, _events) { Filters = new List<IFilter<IBimElement>> { pass, fail } }.Belongs(null));
            Assert.True(new TreeNodeVM(null, null, _events) { Filters = new List<IFilter<IBimElement>>() }.Belongs(null));
            Assert.False(new TreeNodeVM(null, null, _events).Belongs(null));
        }

        [Fact]
        public void ExpandToLevel_opens_grouping_nodes_above_the_level_and_closes_the_rest()
        {
            var deep = Node("deep", 2, Node("leaf", 3));
            var middle = Node("middle", 1, deep);
            var top = Node("top", 0, middle);
            var root = Node("root", -1, top, Node("lone leaf", 0));
            // deep is expanded before the subscription, so that change is not recorded; only the
            // changes made by ExpandToLevel show up below.
            deep.IsExpanded = true;
            var expanded = new List<TreeNodeVM>();
            _events.GetEvent<TreeNodeExpandedEvent<TreeNodeVM>>().Subscribe(expanded.Add);

            // Level 2: top (0) and middle (1) have children and are opened. deep (2) is closed
            // although it was open.
            root.ExpandToLevel(2);

            Assert.True(top.IsExpanded);
            Assert.True(middle.IsExpanded);
            Assert.False(deep.IsExpanded);
            // The event is raised for the closing of deep as well, with parents before children.
            // The root, the lone leaf and the level-3 leaf raise none.
            Assert.Equal(new[] { top, middle, deep }, expanded);
        }
    }
}
