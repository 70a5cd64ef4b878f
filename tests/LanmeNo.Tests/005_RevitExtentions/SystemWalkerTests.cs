/*
 * Exercises SystemManager walks over the MepRun fixture, a straight pipe, union, pipe run. The
 * walks build trees of SystemTreeElement nodes linked through Childs and Parent. Flow direction is
 * set on connectors so that a supply walk follows it and a return walk goes against it. The last
 * test reaches the private BalanceSystem step by reflection. Before calling it, the test seeds the
 * manager's private supply and return leaf dictionaries with hand-built trees.
 */
using System.Collections.Generic;
using System.Reflection;
using Autodesk.Revit.DB;
using LanmeNo.Revit.Extentions.MEP.CompleteSystemElementsWalker;
using LanmeNo.Tests.MepUtils;
using Xunit;
using static LanmeNo.Tests.MepUtils.MepRun;

namespace LanmeNo.Tests.RevitExtentions
{
    public class SystemWalkerTests
    {
        // pipe 1 -> union -> pipe 2, the flow leaving each element by its out connector
        private static MepRun SupplyRun()
        {
            var run = new MepRun(withEquipment: false);
            // Each of the three elements gets a "System Type" text parameter bound to
            // RBS_DUCT_PIPE_SYSTEM_TYPE_PARAM with the same value, so the walk treats them as one
            // system.
            foreach (Element e in new Element[] { run.Pipe1, run.Union, run.Pipe2 })
                e.AddParameter(new Parameter(new InternalDefinition("System Type", SpecTypeId.String.Text, BuiltInParameter.RBS_DUCT_PIPE_SYSTEM_TYPE_PARAM), StorageType.String)).Set("Sprinkler");
            // Each joint is described by the connectors of the two elements at the same point:
            // pipe 1 meets the union at P(10), and the union meets pipe 2 at P(11).
            Flow(At(run.Pipe1, P(10)), At(run.Union, P(10)));
            Flow(At(run.Union, P(11)), At(run.Pipe2, P(11)));
            return run;
        }

        private static void Flow(Connector from, Connector to)
        {
            // Both connectors get the piping domain. The upstream side is marked Out and the
            // downstream side In.
            from.Domain = to.Domain = Domain.DomainPiping;
            from.Direction = FlowDirectionType.Out;
            to.Direction = FlowDirectionType.In;
        }

        [Fact]
        public void A_supply_walk_follows_the_flow_from_element_to_element_and_a_return_walk_against_it_stops()
        {
            var run = SupplyRun();

            // Walking the supply from pipe 1 gives the chain pipe 1, union, pipe 2, with each
            // child pointing back to its parent.
            var root = new SystemManager().BuildLineTree(run.Pipe1, TreeWalkDirection.Direction.Supply, true);
            var union = Assert.Single(root.Childs);
            Assert.Same(run.Union, union.Element);
            Assert.Same(run.Pipe2, Assert.Single(union.Childs).Element);
            Assert.Same(union, union.Childs[0].Parent);

            // Pipe 1 has nothing upstream, so a return walk from it has no children. A return walk
            // from pipe 2 reaches the union and then pipe 1, the reverse of the flow.
            Assert.Empty(new SystemManager().BuildLineTree(run.Pipe1, TreeWalkDirection.Direction.Return, true).Childs);
            Assert.Same(run.Pipe1, Assert.Single(new SystemManager().BuildLineTree(run.Pipe2, TreeWalkDirection.Direction.Return, true).Childs[0].Childs).Element);
        }

        [Fact]
        public void A_supply_walk_with_invisible_points_follows_a_piping_run()
        {
            var run = SupplyRun();
            // Gives the union a piping system type parameter that holds InvalidElementId.
            run.Union.AddParameter(new Parameter(new InternalDefinition("System Type", null, BuiltInParameter.RBS_PIPING_SYSTEM_TYPE_PARAM), StorageType.ElementId)).Set(ElementId.InvalidElementId);

            var root = new SystemManager().BuildLineTreeWithInvisiblePoints(run.Pipe1, null, P(5), TreeWalkDirection.Direction.Supply);
            var union = Assert.Single(root.Childs);
            Assert.Same(run.Union, union.Element);
            Assert.Same(run.Pipe2, Assert.Single(union.Childs).Element);
        }

        /// <summary>
        /// Builds a tree node for a valve: Balanced is a yes/no value stored as 1 or 0,
        /// PressureDropB starts at 0.0, and the node's PressureDrop is set directly.
        /// </summary>
        private static SystemTreeElement Valve(Document doc, double pressureDrop, bool balanced)
        {
            var e = doc.AddElement(new FamilyInstance());
            e.AddParameter(new Parameter(new InternalDefinition(SystemGlobalParameters.Balanced_ParameterName, SpecTypeId.Boolean.YesNo), StorageType.Integer)).Set(balanced ? 1 : 0);
            e.AddParameter(new Parameter(new InternalDefinition(SystemGlobalParameters.PressureDropB_ParameterName, SpecTypeId.Number), StorageType.Double)).Set(0.0);
            return new SystemTreeElement(e) { PressureDrop = pressureDrop };
        }

        [Fact]
        public void Balancing_a_branch_whose_first_valve_is_already_balanced_still_balances_the_others()
        {
            var doc = new Document();
            var supply = new SystemTreeElement(doc.AddElement(new FamilyInstance()));
            var returnRoot = new SystemTreeElement(doc.AddElement(new FamilyInstance()));
            // The first valve has a drop of 5 and is already balanced. The second has a drop of 2
            // and is not.
            SystemTreeElement first = Valve(doc, 5, true), second = Valve(doc, 2, false);
            supply.AddChild(first);
            supply.AddChild(second);
            var returnLeaves = new Dictionary<ElementId, SystemTreeElement>();
            // The return tree mirrors each supply leaf with a new node on the same element, keyed
            // by the leaf's Id.
            foreach (var leaf in new[] { first, second })
            {
                var back = new SystemTreeElement(leaf.Element);
                returnRoot.AddChild(back);
                returnLeaves.Add(leaf.Id, back);
            }
            var manager = new SystemManager();
            // The private fields are set by their names, so renaming leavesSupply or leavesReturn
            // breaks these calls.
            typeof(SystemManager).GetField("leavesSupply", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(manager, new Dictionary<ElementId, SystemTreeElement> { { first.Id, first }, { second.Id, second } });
            typeof(SystemManager).GetField("leavesReturn", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(manager, returnLeaves);

            // The parameter types pick the overload of BalanceSystem that takes a node and a walk
            // direction.
            typeof(SystemManager).GetMethod("BalanceSystem", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(SystemTreeElement), typeof(TreeWalkDirection) }, null)
                .Invoke(manager, new object[] { supply, new TreeWalkDirection(TreeWalkDirection.Direction.Supply) });

            Assert.True(second.Balanced);
            // 3 is 5 minus 2, the drop the second valve lacks against the first. It is checked to
            // 6 decimal places.
            Assert.Equal(3.0, second.Element.LookupParameter(SystemGlobalParameters.PressureDropB_ParameterName).AsDouble(), 6);
        }
    }
}
