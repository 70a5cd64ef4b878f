/*
 * Checks FramedHostObjectNotInGroupFilter on one framed wall from the shared ExportModel helpers,
 * before and after the wall is made a member of a group.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Frame.Groups.Selection;
using LanmeNo.Tests.CncWood;
using Xunit;

namespace LanmeNo.Tests.FramingExtensions4D
{
    /// <summary>Picking framed hosts for the group commands by whether they stand in a group.</summary>
    [Collection("Core saw type")]
    public class FrameGroupSelectionTests
    {
        [Fact]
        public void A_framed_wall_outside_any_group_is_picked_and_one_in_a_group_is_not()
        {
            var doc = ExportModel.Project();
            var (wall, _, _) = ExportModel.FramedWall(doc);
            var filter = new FramedHostObjectNotInGroupFilter();

            Assert.True(filter.AllowElement(wall));

            // The same wall instance is reused, so the only change between the two asserts is its
            // group membership.
            doc.AddElement(new Group()).AddMember(wall);
            Assert.False(filter.AllowElement(wall));
        }
    }
}
