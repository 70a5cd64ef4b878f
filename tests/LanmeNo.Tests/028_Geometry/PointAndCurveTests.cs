/*
 * Checks the point and curve helpers in LanmeNo.Geometry: tolerant point comparison, line
 * building, midpoints and chord vectors, splitting and lengthening, sorting, angles, transforms,
 * projections, loop containment, comparers, chain joining and extrusion. Each case uses small
 * shapes whose expected values can be worked by hand, usually along the segment AlongX from the
 * origin to (4,0,0). One test changes the static ProceedLinesData.RevitShortCurveTolerance and
 * restores it in a finally block, so other tests still see the original value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Geometry.Extensions;
using Xunit;

namespace LanmeNo.Tests.Geometry
{
    public class PointAndCurveTests
    {
        /// <summary>
        /// A segment of length 4 along +X, shared by several tests.
        /// </summary>
        private static readonly Line AlongX = LineUtils.NewLineBound(XYZ.Zero, new XYZ(4, 0, 0));

        private static void Near(XYZ expected, XYZ actual) => Assert.True(actual != null && expected.IsAlmostEqualTo(actual, 1e-6), $"{expected} != {actual}");

        [Fact]
        public void Points_are_equal_within_the_tolerance_on_each_axis()
        {
            XYZ p = new XYZ(1, 2, 3);

            // Each axis may differ by 0.00005 under the default tolerance, but a 0.0002 difference
            // fails. The default therefore lies between these two values, and passing 0.001 admits
            // the larger gap.
            Assert.True(p.IsTwoPointsEqualByDoubleComparison(new XYZ(1.00005, 2, 2.99995)));
            Assert.False(p.IsTwoPointsEqualByDoubleComparison(new XYZ(1.0002, 2, 3)));
            Assert.True(p.IsTwoPointsEqualByDoubleComparison(new XYZ(1.0002, 2, 3), 0.001));
        }

        [Fact]
        public void Line_shorter_than_the_short_curve_tolerance_is_not_made()
        {
            Assert.NotNull(LineUtils.NewLineBound(XYZ.Zero, new XYZ(0.01, 0, 0)));
            // A length of 0.01 still gives a line, but 0.001 is too short and gives null. A
            // zero-length line also gives null.
            Assert.Null(LineUtils.NewLineBound(XYZ.Zero, new XYZ(0.001, 0, 0)));
            Assert.Null(LineUtils.NewLineBound(XYZ.BasisX, XYZ.BasisX));
            // Passing false makes an unbound line.
            Assert.False(LineUtils.NewLine(XYZ.Zero, XYZ.BasisX, false).IsBound);
        }

        [Fact]
        public void Middle_point_lies_halfway_along_the_curve()
        {
            Arc halfCircle = Arc.Create(new XYZ(2, 0, 0), new XYZ(-2, 0, 0), new XYZ(0, 2, 0));

            Near(new XYZ(2, 0, 0), AlongX.GetMiddlePointOfCurve());
            // Halfway along the half circle of radius 2 is its top, (0,2,0).
            Near(new XYZ(0, 2, 0), halfCircle.GetMiddlePointOfCurve());
        }

        [Fact]
        public void Vector_of_curve_runs_from_start_to_end()
        {
            Arc quarter = Arc.Create(new XYZ(2, 0, 0), new XYZ(0, 2, 0), new XYZ(Math.Sqrt(2), Math.Sqrt(2), 0));

            Near(XYZ.BasisX, AlongX.GetVectorOfCurve());
            // For an arc, the vector is the normalised chord from start to end, not the tangent.
            // Here that chord runs from (2,0) to (0,2).
            Near(new XYZ(-1, 1, 0).Normalize(), quarter.GetVectorOfCurve());
            // An unbound line has no end, and its direction is returned instead.
            Near(XYZ.BasisY, LineUtils.NewLineUnbound(XYZ.Zero, XYZ.BasisY).GetVectorOfCurve());
        }

        [Fact]
        public void Curve_splits_at_an_inner_point_but_not_next_to_an_end()
        {
            List<Curve> parts = CurveUtils.SplitCurve(AlongX, new XYZ(1, 0, 0));

            Assert.Equal(2, parts.Count);
            Near(new XYZ(1, 0, 0), parts[0].GetEndPoint(1));
            Near(new XYZ(1, 0, 0), parts[1].GetEndPoint(0));
            // A split 0.001 from the start gives null, as does a point off the curve, such as
            // (1,1,0).
            Assert.Null(CurveUtils.SplitCurve(AlongX, new XYZ(0.001, 0, 0)));
            Assert.Null(CurveUtils.SplitCurve(AlongX, new XYZ(1, 1, 0)));
        }

        [Fact]
        public void Curve_lengthens_at_each_end_by_its_own_amount()
        {
            // The start moves back 1 unit, to x=-1, and the end moves forward 2 units, to x=6.
            Curve longer = CurveUtils.LenthenCurve(AlongX, 1, 2);

            Near(new XYZ(-1, 0, 0), longer.GetEndPoint(0));
            Near(new XYZ(6, 0, 0), longer.GetEndPoint(1));
        }

        [Fact]
        public void Points_sort_along_a_direction_and_level_points_tie()
        {
            var comparer = new XYZ_ByDirectionComparer(XYZ.BasisX);
            var points = new List<XYZ> { new XYZ(3, 0, 0), new XYZ(-1, 5, 0), new XYZ(1, 0, 0) };

            points.Sort(comparer);

            // The comparer orders points by their component along the given direction, so Y is
            // ignored.
            Assert.Equal(new[] { -1.0, 1, 3 }, points.Select(p => p.X));
            // The X values 2 and 2.00001 differ by less than the comparer's tolerance, so the
            // points tie even though their Y values are far apart.
            Assert.Equal(0, comparer.Compare(new XYZ(2, 0, 0), new XYZ(2.00001, 9, 0)));
        }

        [Fact]
        public void Angle_on_plane_turns_counter_clockwise_unless_the_smaller_is_asked()
        {
            XYZ up = XYZ.BasisZ;

            // Turning counter-clockwise about +Z from +X to -Y takes 3π/2.
            Assert.Equal(3 * Math.PI / 2, XYZ.BasisX.GetAngleOnPlane(XYZ.BasisY.Negate(), up), 6);
            // returnMin gives the smaller of the two turns, here π/2.
            Assert.Equal(Math.PI / 2, XYZ.BasisX.GetAngleOnPlane(XYZ.BasisY.Negate(), up, returnMin: true), 6);
            Assert.Equal(Math.PI, XYZ.BasisX.GetAngleOnPlane(XYZ.BasisX.Negate(), up), 6);
            // return0if180 reports opposite vectors as 0 instead of π.
            Assert.Equal(0, XYZ.BasisX.GetAngleOnPlane(XYZ.BasisX.Negate(), up, return0if180: true), 6);
            // A vector along the plane's normal has no part in the plane, and the result is 0.
            Assert.Equal(0, XYZ.BasisZ.GetAngleOnPlane(XYZ.BasisX, up), 6);
        }

        [Fact]
        public void Angle_just_below_a_multiple_of_ninety_degrees_counts_as_perpendicular_as_zero_does()
        {
            Assert.True((Math.PI / 2 - 0.0005).IsAnglePerpendicular());
            Assert.True((3 * Math.PI / 2 - 0.0005).IsAnglePerpendicular());
            Assert.True(0d.IsAnglePerpendicular());
            Assert.True(Math.PI.IsAnglePerpendicular());
            Assert.False(0.3.IsAnglePerpendicular());
        }

        [Fact]
        public void Level_line_crossing_an_upright_plane_makes_an_angle_with_it()
        {
            Line level = LineUtils.NewLineBound(XYZ.Zero, new XYZ(1, 1, 0));

            // The segment runs at 45° in plan, so it makes π/4 with the plane x=0. It lies in the
            // plane z=0, so its angle with that plane is 0.
            Assert.Equal(Math.PI / 4, AngleUtils.GetAngleWithPlain(level, PlaneUtils.NewPlane(XYZ.BasisX, XYZ.Zero)), 6);
            Assert.Equal(0, AngleUtils.GetAngleWithPlain(level, PlaneUtils.NewPlane(XYZ.BasisZ, XYZ.Zero)), 6);
        }

        [Fact]
        public void Horizontal_angle_of_a_line_rising_one_foot_is_measured()
        {
            // The rise in Z is ignored, so only the plan direction +X is measured against +Y,
            // which gives π/2.
            Assert.Equal(Math.PI / 2, AngleUtils.HorAngleOnPlane(new XYZ(1, 0, 1), XYZ.BasisY, XYZ.BasisZ), 6);
        }

        [Fact]
        public void Frames_facing_back_along_x_or_y_are_turned_onto_the_positive_axes()
        {
            // This frame has both axes reversed. The upsideDown frame keeps X and reverses only Y.
            Transform backwards = TransformUtils.GetTransformToXYPlane(XYZ.BasisX.Negate(), XYZ.BasisY.Negate());
            Transform upsideDown = TransformUtils.GetTransformToXYPlane(XYZ.BasisX, XYZ.BasisY.Negate());

            Near(XYZ.BasisX, backwards.OfVector(XYZ.BasisX.Negate()));
            Near(XYZ.BasisY, backwards.OfVector(XYZ.BasisY.Negate()));
            Near(XYZ.BasisX, upsideDown.OfVector(XYZ.BasisX));
            Near(XYZ.BasisY, upsideDown.OfVector(XYZ.BasisY.Negate()));
        }

        [Fact]
        public void Vector_between_points_one_above_the_other_in_plan_points_to_positive_y()
        {
            // The expected result is the unit +Y vector.
            Near(XYZ.BasisY, VectorUtils.GetVectorOfCurveByToPositiveDirection(new XYZ(1, 0, 0), new XYZ(1 - 1e-9, 5, 0)));
        }

        [Fact]
        public void Common_point_at_the_end_of_the_main_curve_is_found()
        {
            Line upright = LineUtils.NewLineBound(new XYZ(4, 0, 0), new XYZ(4, 3, 0));

            // The upright segment starts at the end of AlongX, so their common point is (4,0,0).
            Near(new XYZ(4, 0, 0), PointUtils.GetCommonPointFirst(AlongX, upright, 4));
        }

        [Fact]
        public void Points_on_one_ray_from_their_centroid_are_all_kept_in_order()
        {
            var points = new List<XYZ> { XYZ.Zero, new XYZ(1, 0, 0), new XYZ(3, 0, 0) };

            List<XYZ> ordered = points.OrderPointsByCentroid(XYZ.BasisZ, XYZ.BasisX);

            // The centroid is (4/3,0,0). Seen from it, x=3 lies along +X at angle 0, while x=0 and
            // x=1 both lie at π and keep their input order. The result is 3, 0, 1.
            Assert.Equal(new[] { 3.0, 0, 1 }, ordered.Select(p => p.X));
        }

        [Fact]
        public void Lines_joined_by_a_too_short_line_meet_and_stay_one_chain()
        {
            double tolerance = ProceedLinesData.RevitShortCurveTolerance;
            // The tolerance is static, so it is changed here and restored in the finally block to
            // keep other tests unaffected.
            ProceedLinesData.RevitShortCurveTolerance = 0.01;
            try
            {
                var lines = new List<Line>
                {
                    LineUtils.NewLineBound(XYZ.Zero, new XYZ(10, 0, 0)),
                    LineUtils.NewLineBound(new XYZ(10, 0, 0), new XYZ(10.004, 0.004, 0)),
                    LineUtils.NewLineBound(new XYZ(10.004, 0.004, 0), new XYZ(10.004, 5, 0)),
                };

                List<List<Curve>> chains = new ProceedLinesData(lines).GetLinesContinuos();

                // The short link is dropped and its neighbours meet, so one chain of two curves
                // remains.
                Assert.Single(chains);
                Assert.Equal(2, chains[0].Count);
                Near(XYZ.Zero, chains[0][0].GetEndPoint(0));
                // The second line's start is moved down to y=0, onto the first line, which now
                // ends at x=10.004.
                Near(new XYZ(10.004, 0, 0), chains[0][1].GetEndPoint(0));
                Near(new XYZ(10.004, 5, 0), chains[0][1].GetEndPoint(1));
            }
            finally
            {
                ProceedLinesData.RevitShortCurveTolerance = tolerance;
            }
        }

        [Fact]
        public void Curves_projected_on_a_plane_keep_their_shape_and_direction()
        {
            Plane ground = PlaneUtils.NewPlane(XYZ.BasisZ, XYZ.Zero);
            var bow = new CurveArray();
            // A half circle at height 3, from (2,0) through (0,2) to (-2,0).
            bow.Append(Arc.Create(new XYZ(2, 0, 3), new XYZ(-2, 0, 3), new XYZ(0, 2, 3)));

            Curve flatBow = ProjectionUtils.CurveArrayProjectionOnPlane(ground, bow).get_Item(0);
            // Projecting along (1,0,-1) moves each point 2 in X while it drops 2 in Z. So (0,0,2)
            // goes to (2,0,0) and (4,0,2) goes to (6,0,0).
            Line slanted = ProjectionUtils.LineProjectationOnPlane(ground, LineUtils.NewLineBound(new XYZ(0, 0, 2), new XYZ(4, 0, 2)), new XYZ(1, 0, -1));

            Assert.IsType<Arc>(flatBow);
            // The projected curve is still an arc, and its midpoint is the flattened top (0,2,0).
            Near(new XYZ(0, 2, 0), flatBow.Evaluate(0.5, true));
            Near(new XYZ(2, 0, 0), slanted.GetEndPoint(0));
            Near(new XYZ(6, 0, 0), slanted.GetEndPoint(1));
        }

        [Fact]
        public void Point_is_in_front_of_a_plane_on_the_side_of_its_normal()
        {
            Plane floor = PlaneUtils.NewPlane(XYZ.BasisZ, XYZ.Zero);

            Assert.True(new XYZ(1, 1, 2).IsPointInFrontOfPlaneByNormal(floor));
            Assert.False(new XYZ(1, 1, -2).IsPointInFrontOfPlaneByNormal(floor));
            // With checkIfPointIsOnPlane set, a point 0.01 above the plane counts as on it, so it
            // is not in front.
            Assert.False(new XYZ(1, 1, 0.01).IsPointInFrontOfPlaneByNormal(floor, checkIfPointIsOnPlane: true));
        }

        [Fact]
        public void Curve_is_inside_a_loop_by_an_odd_count_of_crossings()
        {
            List<Curve> square = IntersectionTests.Square(0, 0, 4);

            // The segment from (1,1) to (2,1) lies inside the 4 by 4 square, while the one from
            // (5,1) to (6,1) lies outside it.
            Assert.True(CurveArrayUtils.IsCurveInsideLoop(LineUtils.NewLineBound(new XYZ(1, 1, 0), new XYZ(2, 1, 0)), square));
            Assert.False(CurveArrayUtils.IsCurveInsideLoop(LineUtils.NewLineBound(new XYZ(5, 1, 0), new XYZ(6, 1, 0)), square));
        }

        [Fact]
        public void Curves_equal_within_the_tolerance_count_once_in_a_hashed_set()
        {
            Line almostAlongX = LineUtils.NewLineBound(new XYZ(0.00001, 0, 0), new XYZ(4, 0.00002, 0));

            // The endpoints differ by 0.00001 and 0.00002. The comparer's hash and equality must
            // both treat such curves as one for the set to keep a single entry.
            Assert.Single(new HashSet<Curve>(new CurveComparer()) { AlongX, almostAlongX });
        }

        [Fact]
        public void Spline_projects_onto_a_raised_plane()
        {
            HermiteSpline spline = HermiteSpline.Create(new List<XYZ> { XYZ.Zero, new XYZ(1, 1, 1), new XYZ(2, 0, 3) }, false);

            var projected = (HermiteSpline)CurveUtils.CurveProjectionOnPlane(spline, PlaneUtils.NewPlane(XYZ.BasisZ, new XYZ(0, 0, 5)));

            // Every control point is moved onto the plane z=5.
            Assert.All(projected.ControlPoints, p => Assert.Equal(5, p.Z, 6));
        }

        [Fact]
        public void Closed_outline_extrudes_to_a_solid_of_its_area_times_depth()
        {
            Solid solid = IntersectionTests.Square(0, 0, 2).GetSolid(3, XYZ.BasisZ);

            // A 2 by 2 square extruded by 3 gives 12 cubic units, with its centroid at half
            // height.
            Assert.Equal(12, solid.Volume, 6);
            Near(new XYZ(1, 1, 1.5), solid.ComputeCentroid());
            // A single open line cannot form a profile, so no solid is made and the result is
            // null.
            Assert.Null(new List<Curve> { AlongX }.GetSolid(3, XYZ.BasisZ));
        }
    }
}
