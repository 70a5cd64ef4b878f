/*
 * Checks IntersectionUtils and ProjectionUtils against cases whose answers can be worked by hand:
 * a line or arc against a plane, two planes, pairs of curves, a line against an arc, and a ray
 * against a square loop. Most cases use the plane z = 2. The Near helper compares points to 1e-6
 * and treats a null result as a failure. The Square helper builds a closed four-line loop, and
 * PointAndCurveTests also uses it.
 */
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using Xunit;

namespace LanmeNo.Tests.Geometry
{
    public class IntersectionTests
    {
        /// <summary>The horizontal plane at height 2.</summary>
        private static readonly Plane Level2 = PlaneUtils.NewPlane(XYZ.BasisZ, new XYZ(0, 0, 2));

        /// <summary>
        /// Fails when the result is null instead of throwing, and prints both points in the
        /// message.
        /// </summary>
        private static void Near(XYZ expected, XYZ actual) => Assert.True(actual != null && expected.IsAlmostEqualTo(actual, 1e-6), $"{expected} != {actual}");

        [Fact]
        public void Line_meets_plane_on_its_extension_only_with_projection()
        {
            // The segment runs from z=5 down to z=3, so it stops one unit short of the plane z=2.
            Line above = LineUtils.NewLineBound(new XYZ(1, 1, 5), new XYZ(1, 1, 3));

            // With projection on (the third argument true), the segment's extension meets z=2 at
            // (1,1,2). With projection off, the segment itself never reaches the plane, so the
            // result is null.
            Near(new XYZ(1, 1, 2), IntersectionUtils.CurvePlaneIntersection(above, Level2, true));
            Assert.Null(IntersectionUtils.CurvePlaneIntersection(above, Level2, false));
            // A horizontal line at z=5 is parallel to the plane, so the expected result is null.
            Assert.Null(IntersectionUtils.LinePlaneIntersection(Level2, LineUtils.NewLineBound(new XYZ(0, 0, 5), new XYZ(3, 0, 5))));
        }

        [Fact]
        public void Arc_meets_plane_nearest_its_start()
        {
            // Half circle of radius 4 standing in the XZ plane, from +X over the top to -X.
            Arc arc = Arc.Create(new XYZ(4, 0, 0), new XYZ(-4, 0, 0), new XYZ(0, 0, 4));

            // The circle x² + z² = 16 meets z=2 at x = ±√12. The test expects +√12, the crossing
            // nearer the arc's start at (4,0,0).
            Near(new XYZ(System.Math.Sqrt(12), 0, 2), IntersectionUtils.CurvePlaneIntersection(arc, Level2, false));
        }

        [Fact]
        public void Two_planes_meet_in_a_line_lying_on_both()
        {
            Plane wall = PlaneUtils.NewPlane(XYZ.BasisX, new XYZ(3, 0, 0));

            // The planes x=3 and z=2 meet along the line x=3, z=2, which runs in Y.
            Line line = IntersectionUtils.PlanePlaneIntersection(wall, Level2);

            Near(new XYZ(3, 0, 2), line.Origin);
            // A zero cross product with BasisY allows the direction to point either way along Y.
            Assert.True(line.Direction.CrossProduct(XYZ.BasisY).IsZeroLength());
            // Two horizontal planes are parallel and never meet, so the expected result is null.
            Assert.Null(IntersectionUtils.PlanePlaneIntersection(Level2, PlaneUtils.NewPlane(XYZ.BasisZ, XYZ.Zero)));
        }

        [Fact]
        public void Curves_meet_where_they_cross_and_a_known_joint_can_be_left_out()
        {
            Line a = LineUtils.NewLineBound(XYZ.Zero, new XYZ(4, 0, 0));
            Line crossing = LineUtils.NewLineBound(new XYZ(2, -1, 0), new XYZ(2, 3, 0));
            Line joined = LineUtils.NewLineBound(new XYZ(4, 0, 0), new XYZ(4, 2, 0));

            Near(new XYZ(2, 0, 0), IntersectionUtils.GetCurvesIntersectionPoint(a, crossing));
            // The curves share only the endpoint (4,0,0), and that shared endpoint counts as an
            // intersection.
            Near(new XYZ(4, 0, 0), IntersectionUtils.GetCurvesIntersectionPoint(a, joined));
            // Passing the known joint as the third argument leaves it out, so nothing remains.
            Assert.Null(IntersectionUtils.GetCurvesIntersectionPoint(a, joined, new XYZ(4, 0, 0)));
            // The line y=1 is parallel to the x-axis segment, so the expected result is null.
            Assert.Null(IntersectionUtils.GetCurvesIntersectionPoint(a, LineUtils.NewLineBound(new XYZ(0, 1, 0), new XYZ(4, 1, 0))));
        }

        [Fact]
        public void Line_meets_arc_where_it_crosses_the_circle()
        {
            Arc arc = Arc.Create(new XYZ(2, 0, 0), new XYZ(-2, 0, 0), new XYZ(0, 2, 0));
            // The unbound line x=1 reaches the arc even though its origin at y=-5 is far below it.
            Line vertical = LineUtils.NewLineUnbound(new XYZ(1, -5, 0), XYZ.BasisY);

            // On the circle x² + y² = 4 at x=1, y = √3, which lies on the upper half that the arc
            // covers.
            Near(new XYZ(1, System.Math.Sqrt(3), 0), IntersectionUtils.GetIntersectPointFirst(vertical, arc));
        }

        [Fact]
        public void Point_projects_onto_plane_along_its_normal()
        {
            // The plane's normal is Z, so the point keeps x and y and only z drops to 2.
            Near(new XYZ(5, 6, 2), ProjectionUtils.PointProjectionOnPlane(Level2, new XYZ(5, 6, 9)));
            // The foot of the perpendicular from (2,3,0) onto the x-axis segment is (2,0,0).
            Near(new XYZ(2, 0, 0), ProjectionUtils.GetPointProjected(LineUtils.NewLineBound(XYZ.Zero, new XYZ(4, 0, 0)), new XYZ(2, 3, 0)));
        }

        [Fact]
        public void Loop_crossings_count_a_corner_once()
        {
            var square = Square(0, 0, 4);
            // The diagonal runs from (-1,-1) to (5,5) and passes exactly through the corners (0,0)
            // and (4,4).
            Line ray = LineUtils.NewLineBound(new XYZ(-1, -1, 0), new XYZ(5, 5, 0));

            var hits = IntersectionUtils.GetAllIntersectionPointsAndCurvesWithCurve(square, ray);

            // Each corner is reported once, not once for each of the two sides that touch it.
            Assert.Equal(2, hits.Count);
            // Each hit carries both sides that meet at that corner.
            Assert.All(hits, h => Assert.Equal(2, h.Item2.Count));
        }

        /// <summary>
        /// The sides run counter-clockwise from (x, y), and each side ends where the next one
        /// starts.
        /// </summary>
        internal static System.Collections.Generic.List<Curve> Square(double x, double y, double size) => new System.Collections.Generic.List<Curve>
        {
            LineUtils.NewLineBound(new XYZ(x, y, 0), new XYZ(x + size, y, 0)),
            LineUtils.NewLineBound(new XYZ(x + size, y, 0), new XYZ(x + size, y + size, 0)),
            LineUtils.NewLineBound(new XYZ(x + size, y + size, 0), new XYZ(x, y + size, 0)),
            LineUtils.NewLineBound(new XYZ(x, y + size, 0), new XYZ(x, y, 0)),
        };
    }
}
