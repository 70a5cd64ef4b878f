/*
 * Checks intersection of curves with OrientedXYZBox, a box given by two diagonals plus facing and
 * along directions, and with PolygonBoxXYZ, which narrows such a box to a planar outline. The
 * second argument of IsIntersecting chooses a full 3D test (true) or a footprint-only test
 * (false). The third argument decides whether mere contact with the box counts.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Revit.Extentions.Calculate.Intersections;
using Xunit;

namespace LanmeNo.Tests.RevitExtentions
{
    public class OrientedXYZBoxTests
    {
        // A wall along X facing Y: the box of its end studs, 1 ft along the wall, 1 ft deep and 3 ft high,
        // spanned by two diagonals as the wall-end boxes are.
        private static OrientedXYZBox WallEndBox() =>
            new OrientedXYZBox(new XYZ(0, 0.5, 0), new XYZ(1, -0.5, 3), new XYZ(0, -0.5, 0), new XYZ(1, 0.5, 3), XYZ.BasisY, XYZ.BasisX, false);

        [Fact]
        public void A_curve_crosses_the_box_in_3D_or_over_its_footprint_and_touching_counts_only_on_edges()
        {
            var box = WallEndBox();
            var inside = Line.CreateBound(new XYZ(0.5, 0, 1), new XYZ(0.5, 0, 2));
            var above = Line.CreateBound(new XYZ(0.5, 0, 5), new XYZ(0.5, 0, 6));
            var touching = Line.CreateBound(new XYZ(1, 0, 1), new XYZ(2, 0, 1));
            var crossing = Line.CreateBound(new XYZ(-1, 0, 1), new XYZ(2, 0, 1));

            Assert.True(box.IsIntersecting(inside));
            // This line sits over the box's footprint at heights 5 to 6, above its 3 ft top. The
            // 3D test misses it, while the footprint test finds it.
            Assert.False(box.IsIntersecting(above, true));
            Assert.True(box.IsIntersecting(above, false));
            // The touching line starts on the box's x = 1 face and runs outward, so the third
            // argument alone decides whether that contact counts. The crossing line passes right
            // through and counts even without it.
            Assert.True(box.IsIntersecting(touching, true, true));
            Assert.False(box.IsIntersecting(touching, true, false));
            Assert.True(box.IsIntersecting(crossing, true, false));
        }

        [Fact]
        public void A_sloped_openings_box_holds_only_what_its_outline_holds()
        {
            // A triangle in the wall plane: 2 ft wide at the bottom, 2 ft high on the left.
            var outline = new List<Curve>
            {
                Line.CreateBound(new XYZ(0, 0, 0), new XYZ(2, 0, 0)),
                Line.CreateBound(new XYZ(2, 0, 0), new XYZ(0, 0, 2)),
                Line.CreateBound(new XYZ(0, 0, 2), new XYZ(0, 0, 0)),
            };
            var box = new PolygonBoxXYZ(outline, XYZ.BasisX, XYZ.BasisZ, new XYZ(0, 0, 0), new XYZ(2, 0, 2), new XYZ(0, 0, 0), new XYZ(2, 0, 2), XYZ.BasisY, XYZ.BasisX, false);

            Assert.True(box.IsIntersecting(Line.CreateBound(new XYZ(0.5, -1, 0.5), new XYZ(0.5, 1, 0.5))));
            // In the wall plane the triangle's slanted side is x + z = 2. The point at (0.5, 0.5)
            // sums to 1 and lies inside. The point at (1.8, 1.8) sums to 3.6 and lies outside the
            // triangle but inside its 2 by 2 rectangle, so only the plain box below reports a hit.
            Assert.False(box.IsIntersecting(Line.CreateBound(new XYZ(1.8, -1, 1.8), new XYZ(1.8, 1, 1.8))));
            Assert.True(new OrientedXYZBox(new XYZ(0, 0, 0), new XYZ(2, 0, 2), new XYZ(0, 0, 0), new XYZ(2, 0, 2), XYZ.BasisY, XYZ.BasisX)
                .IsIntersecting(Line.CreateBound(new XYZ(1.8, -1, 1.8), new XYZ(1.8, 1, 1.8))));
        }
    }
}
