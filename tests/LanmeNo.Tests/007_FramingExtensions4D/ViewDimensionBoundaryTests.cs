/*
 * Checks ViewDimensionBoundary.Apply on plain planes. Each boundary leaves some of its four edge
 * planes unset, and Apply fills the receiver's gaps from the argument.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement;
using Xunit;

namespace LanmeNo.Tests.FramingExtensions4D
{
    /// <summary>Merging the visible edges of a view with the edges another boundary (e.g. of its dimensions) gives.</summary>
    public class ViewDimensionBoundaryTests
    {
        [Fact]
        public void An_edge_this_boundary_lacks_is_taken_from_the_other_one()
        {
            var view = new ViewPlan();
            var own = new ViewDimensionBoundary
            {
                BottomPlane = Plane.CreateByNormalAndOrigin(XYZ.BasisY.Negate(), XYZ.Zero),
                RightPlane = Plane.CreateByNormalAndOrigin(XYZ.BasisX, new XYZ(10, 0, 0))
            };
            var other = new ViewDimensionBoundary
            {
                TopPlane = Plane.CreateByNormalAndOrigin(XYZ.BasisY, new XYZ(0, 5, 0)),
                LeftPlane = Plane.CreateByNormalAndOrigin(XYZ.BasisX.Negate(), new XYZ(-2, 0, 0))
            };

            // own sets bottom and right and other sets top and left, so no edge is set on both.
            // The asserts expect the gaps filled with the same Plane objects and the set edges
            // left alone: bottom still at y 0 and right still at x 10.
            own.Apply(other, view);

            Assert.Same(other.TopPlane, own.TopPlane);
            Assert.Same(other.LeftPlane, own.LeftPlane);
            Assert.Equal(0, own.BottomPlane.Origin.Y);
            Assert.Equal(10, own.RightPlane.Origin.X);
        }
    }
}
