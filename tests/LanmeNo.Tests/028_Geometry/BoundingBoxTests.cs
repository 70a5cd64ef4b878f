/*
 * Checks that BoundingBoxUtils.Expand3 scales a box about its centre: the box from the origin to
 * (2, 4, 4) has a diagonal of 6, so a factor of 2 gives 12 with the centre still at (1, 2, 2).
 */
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using Xunit;

namespace LanmeNo.Tests.Geometry
{
    public class BoundingBoxTests
    {
        [Fact]
        public void Box_expanded_two_times_has_twice_its_diagonal_about_the_same_centre()
        {
            var box = new BoundingBoxXYZ { Min = XYZ.Zero, Max = new XYZ(2, 4, 4) };

            BoundingBoxUtils.Expand3(box, 2);

            Assert.Equal(12, box.Min.DistanceTo(box.Max), 6);
            Assert.True(new XYZ(1, 2, 2).IsAlmostEqualTo((box.Min + box.Max) / 2, 1e-6));
        }
    }
}
