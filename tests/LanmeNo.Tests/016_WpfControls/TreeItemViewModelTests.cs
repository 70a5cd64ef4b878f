/*
 * Tests the tree view model's selection helpers and its ancestor and descendant walks on a small
 * tree built by Tree.
 */
using System.Collections.Generic;
using LanmeNo.Wpf.Controls.CustomControls.TreeViews;
using Xunit;

namespace LanmeNo.Tests.WpfControls
{
    public class TreeItemViewModelTests
    {
        // R > (A > D), B
        private static (TreeItemViewModel<string> r, TreeItemViewModel<string> a, TreeItemViewModel<string> b, TreeItemViewModel<string> d) Tree()
        {
            // Each node takes its parent in its constructor, so parents are built first and the
            // Children lists are filled afterwards.
            var r = new TreeItemViewModel<string>("R", "R", null);
            var a = new TreeItemViewModel<string>("A", "A", r);
            var b = new TreeItemViewModel<string>("B", "B", r);
            var d = new TreeItemViewModel<string>("D", "D", a);
            r.Children = [a, b];
            a.Children = [d];
            b.Children = [];
            d.Children = [];
            return (r, a, b, d);
        }

        [Fact]
        public void Distinct_top_nodes_keep_only_the_highest_selected_node_of_each_branch()
        {
            var (r, a, b, d) = Tree();
            // R is selected along with A and B, both under it, so only R is kept.
            r.IsSelected = a.IsSelected = b.IsSelected = true;
            Assert.Equal([r], TreeItemViewModel<string>.CollectDistinctTopNodes([a, b, r]));

            (r, a, b, d) = Tree();
            // D lies under selected A and is dropped. A and B have no selected ancestor, so both
            // stay in the order given.
            a.IsSelected = b.IsSelected = d.IsSelected = true;
            Assert.Equal([a, b], TreeItemViewModel<string>.CollectDistinctTopNodes([d, a, b]));

            // A null input yields an empty result rather than an exception.
            Assert.Empty(TreeItemViewModel<string>.CollectDistinctTopNodes(null));
        }

        [Fact]
        public void Ancestors_run_nearest_first_and_descendants_in_pre_order()
        {
            var (r, a, b, d) = Tree();
            // Ancestors go from D's parent up to the root, and descendants visit A's child D
            // before B. Neither list includes the node itself.
            Assert.Equal([a, r], d.AllParentsNodes);
            Assert.Equal([a, d, b], r.AllChildrenNodes);
        }
    }
}
