/*
 * Checks that setting design points over a system tree still marks an invisible-point tap as a
 * design point when it has siblings of two other kinds. One sibling is a sprinkler pipe and the
 * other is a leaf that has no additional info.
 */
using System.Collections.Generic;
using LanmeNo.Revit.Extentions.MEP.CompleteSystemElementsWalker;
using Xunit;

namespace LanmeNo.Tests.RevitExtentions
{
    public class AdditionalDataManagerTests
    {
        [Fact]
        public void A_sprinkler_pipe_or_a_leaf_without_data_beside_a_tap_does_not_keep_the_tap_from_its_design_point()
        {
            var root = new SystemTreeElement();
            root.AddChild(new SystemTreeElement { SystemTreeElementAdditionalInfo = new SystemTreeElementAdditionalInfo { PipeAssignedType = PipeAssignedType.Sprinkler } });
            root.AddChild(new SystemTreeElement());
            // The tap carries its fixture information and an empty additional info object, and the
            // test expects it to end up as a design point.
            var tap = new SystemTreeElement { InvisiblePoint = true, PipeFixtureInformation = new PipeFixtureInformation { SK = 2 }, SystemTreeElementAdditionalInfo = new SystemTreeElementAdditionalInfo() };
            root.AddChild(tap);

            var visited = new List<string>();
            // The visited list goes in by reference and starts empty. The second constructor
            // argument is null, so this path must not need it.
            new AdditionalDataManager(root, null).SetDesignPointsForTreeWithInvisiblePoints(root, ref visited);

            Assert.True(tap.DesignPoint);
        }
    }
}
