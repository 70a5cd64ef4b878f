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
            foreach (Element e in new Element[] { run.Pipe1, run.Union, run.Pipe2 })
                e.AddParameter(new Parameter(new InternalDefinition("System Type", SpecTypeId.String.Text, BuiltInParameter.RBS_DUCT_PIPE_SYSTEM_TYPE_PARAM), StorageType.String)).Set("Sprinkler");
            Flow(At(run.Pipe1, P(10)), At(run.Union, P(10)));
            Flow(At(run.Union, P(11)), At(run.Pipe2, P(11)));
            return run;
        }

        private static void Flow(Connector from, Connector to)
        {
            from.Domain = to.Domain = Domain.DomainPiping;
            from.Direction = FlowDirectionType.Out;
            to.Direction = FlowDirectionType.In;
        }

        [Fact]
        public void A_supply_walk_follows_the_flow_from_element_to_element_and_a_return_walk_against_it_stops()
        {
            var run = SupplyRun();

            var root = new SystemManager().BuildLineTree(run.Pipe1, TreeWalkDirection.Direction.Supply, true);
            var union = Assert.Single(root.Childs);
            Assert.Same(run.Union, union.Element);
            Assert.Same(run.Pipe2, Assert.Single(union.Childs).Element);
            Assert.Same(union, union.Childs[0].Parent);

            Assert.Empty(new SystemManager().BuildLineTree(run.Pipe1, TreeWalkDirection.Direction.Return, true).Childs);
            Assert.Same(run.Pipe1, Assert.Single(new SystemManager().BuildLineTree(run.Pipe2, TreeWalkDirection.Direction.Return, true).Childs[0].Childs).Element);
        }

        [Fact]
        public void A_supply_walk_with_invisible_points_follows_a_piping_run()
        {
            var run = SupplyRun();
            run.Union.AddParameter(new Parameter(new InternalDefinition("System Type", null, BuiltInParameter.RBS_PIPING_SYSTEM_TYPE_PARAM), StorageType.ElementId)).Set(ElementId.InvalidElementId);

            var root = new SystemManager().BuildLineTreeWithInvisiblePoints(run.Pipe1, null, P(5), TreeWalkDirection.Direction.Supply);
            var union = Assert.Single(root.Childs);
            Assert.Same(run.Union, union.Element);
            Assert.Same(run.Pipe2, Assert.Single(union.Childs).Element);
        }
    }
}
