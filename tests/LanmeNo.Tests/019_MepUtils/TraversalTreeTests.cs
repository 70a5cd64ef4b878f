/*
 * Tests TraversalTree, which walks connected MEP elements into a tree of IMepTreeNode, and
 * LengthOfMepTreeCalculator, which measures a path through that tree. A tree is built either from
 * a PipingSystem, where Traverse picks its own start and returns whether it found one, or from a
 * Document, where Traverse is given a start element. The tests then read the root's first-child
 * chain, the measured length, a JSON dump, or the children left after a filtering predicate.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using LanmeNo.MepUtils.TraverseMep;
using LanmeNo.MepUtils.TraverseMep.Calculation;
using Xunit;
using static LanmeNo.Tests.MepUtils.MepRun;

namespace LanmeNo.Tests.MepUtils
{
    public class TraversalTreeTests
    {
        /// <summary>
        /// Follows only the first child at each level, so on a branching tree it records a single
        /// path from the root down to a leaf.
        /// </summary>
        private static List<Element> Chain(IMepTreeNode root, Document doc)
        {
            var chain = new List<Element>();
            for (IMepTreeNode node = root; node != null; node = node.ChildNodes.FirstOrDefault())
                chain.Add(node.GetNodeElement(doc));
            return chain;
        }

        /// <summary>
        /// Adds each given element's connectors to a new PipingSystem; elements that are not passed
        /// in stay outside the system.
        /// </summary>
        private static PipingSystem SystemOf(Document doc, params Element[] elements)
        {
            var system = doc.AddElement(new PipingSystem());
            foreach (var element in elements)
                system.Add(LanmeNo.MepUtils.ConnectorUtils.GetConnectorManager(element).Connectors);
            return system;
        }

        [Fact]
        public void System_is_walked_from_its_base_equipment_and_the_run_measured()
        {
            var run = new MepRun();
            var system = SystemOf(run.Doc, run.Pipe1, run.Union, run.Pipe2);
            // With BaseEquipment set, the walk starts at the equipment rather than at a pipe, so
            // the equipment becomes the root even though it was not added to the system.
            system.BaseEquipment = run.Equipment;

            var tree = new TraversalTree(system);

            Assert.True(tree.Traverse());
            var root = tree.GetRootNode();
            Assert.Equal(new Element[] { run.Equipment, run.Pipe1, run.Union, run.Pipe2 }, Chain(root, run.Doc));
            // 10 + the union's gap of 1 + 9
            Assert.Equal(20.0, new LengthOfMepTreeCalculator(root, run.Doc).CalculateLength(), 9);
        }

        [Fact]
        public void Two_adjacent_fittings_add_the_gap_between_their_pipes_once()
        {
            var doc = new Document();
            var first = NewPipe(doc, P(0), P(10));
            var union1 = Instance(doc, PartType.Union, (P(10), XYZ.BasisX.Negate()), (P(11), XYZ.BasisX));
            // union2 starts where union1 ends, so the two fittings touch and the pipes end at 10
            // and start at 12.
            var union2 = Instance(doc, PartType.Union, (P(11), XYZ.BasisX.Negate()), (P(12), XYZ.BasisX));
            var second = NewPipe(doc, P(12), P(20));
            At(first, P(10)).ConnectTo(At(union1, P(10)));
            At(union1, P(11)).ConnectTo(At(union2, P(11)));
            At(union2, P(12)).ConnectTo(At(second, P(12)));
            var tree = new TraversalTree(doc);
            tree.Traverse(first);

            // 10 + the gap of 2 between the pipes + 8
            Assert.Equal(20.0, new LengthOfMepTreeCalculator(tree.GetRootNode(), doc).CalculateLength(), 9);
        }

        [Fact]
        public void A_closed_loop_without_base_equipment_gives_no_root()
        {
            var doc = new Document();
            var a = NewPipe(doc, P(0), P(10));
            var b = NewPipe(doc, P(10), P(10, 10));
            var c = NewPipe(doc, P(10, 10), P(0));
            At(a, P(10)).ConnectTo(At(b, P(10)));
            At(b, P(10, 10)).ConnectTo(At(c, P(10, 10)));
            At(c, P(0)).ConnectTo(At(a, P(0)));
            var system = SystemOf(doc, a, b, c);

            // Every pipe in the loop is connected at both ends and there is no base equipment, so
            // there is no place to start and Traverse returns false.
            Assert.False(new TraversalTree(system).Traverse());
        }

        [Fact]
        public void Bottom_up_dump_names_each_nodes_parent()
        {
            var run = new MepRun();
            var tree = new TraversalTree(run.Doc);
            // Starting at Pipe1 makes it the root; the equipment and the union, both connected to
            // Pipe1, become its children, and Pipe2 hangs under the union.
            tree.Traverse(run.Pipe1);

            // Each dumped node becomes an id<parent string; the root's parent is written as #, and
            // the expected order lists Pipe1, then its two children, then Pipe2.
            var nodes = System.Text.Json.JsonDocument.Parse(tree.DumpToJsonBottomUp()).RootElement.EnumerateArray()
                .Select(n => n.GetProperty("id").GetString() + "<" + n.GetProperty("parent").GetString()).ToList();

            var (p1, eq, u, p2) = (run.Pipe1.Id, run.Equipment.Id, run.Union.Id, run.Pipe2.Id);
            Assert.Equal(new[] { $"{p1}<#", $"{eq}<{p1}", $"{u}<{p1}", $"{p2}<{u}" }, nodes);
        }

        [Fact]
        public void Without_base_equipment_the_walk_starts_at_an_open_end()
        {
            var run = new MepRun(withEquipment: false);
            // Union is added first, yet Pipe1 becomes the root, although Pipe1's start at 0 and
            // Pipe2's end at 20 are both open ends.
            var system = SystemOf(run.Doc, run.Union, run.Pipe2, run.Pipe1);

            var tree = new TraversalTree(system);

            Assert.True(tree.Traverse());
            Assert.Equal(new Element[] { run.Pipe1, run.Union, run.Pipe2 }, Chain(tree.GetRootNode(), run.Doc));
        }

        [Fact]
        public void A_rejected_element_cuts_off_what_lies_behind_it()
        {
            var run = new MepRun();
            // The predicate rejects every FamilyInstance, so the equipment and the union are left
            // out, and Pipe2, which is reached only through the union, is never reached either.
            var tree = new TraversalTree(run.Doc) { IsAllowedElementPredicate = e => !(e is FamilyInstance) };

            tree.Traverse(run.Pipe1);

            Assert.Empty(tree.GetRootNode().ChildNodes);
        }

        [Fact]
        public void Only_the_first_branch_of_a_tee_is_measured()
        {
            var doc = new Document();
            var main = NewPipe(doc, P(0), P(10));
            // The tee's third connector at (10.5, 0.5) faces +Y and leads to a branch 99.5 long,
            // so any length that counted it would be far above 15.
            var tee = Instance(doc, PartType.Tee, (P(10), XYZ.BasisX.Negate()), (P(11), XYZ.BasisX), (P(10.5, 0.5), XYZ.BasisY));
            var straight = NewPipe(doc, P(11), P(15));
            var branch = NewPipe(doc, P(10.5, 0.5), P(10.5, 100));
            At(main, P(10)).ConnectTo(At(tee, P(10)));
            At(tee, P(11)).ConnectTo(At(straight, P(11)));
            At(tee, P(10.5, 0.5)).ConnectTo(At(branch, P(10.5, 0.5)));
            var tree = new TraversalTree(doc);
            tree.Traverse(main);

            // children go by ascending id, so the straight pipe (made first) is followed: 10 + 1 + 4
            Assert.Equal(2, tree.GetRootNode().ChildNodes.Single().ChildNodes.Count);
            // Both outlets of the tee stay in the tree, but the calculator measures only one path:
            // 10 + 1 + 4 = 15.
            Assert.Equal(15.0, new LengthOfMepTreeCalculator(tree.GetRootNode(), doc).CalculateLength(), 9);
        }
    }
}
