/*
 * Exercises LConnectionChecker.HasConnection against a fixed header line from the origin to
 * (5,0,0), always checked at its end point (5,0,0) with BasisZ as the last argument. It also tests
 * StudBounds.IsPointBetweenBounds with two facing planes at x = 0 and x = 4.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.Bounds;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using Xunit;

namespace LanmeNo.Tests.FramingExtensions4D
{
    /// <summary>How framing members meet: L or T connections at a member's end, and the stud bounds that limit a bay.</summary>
    public class FrameJoinRulesTests
    {
        private static readonly Line Header = Line.CreateBound(XYZ.Zero, new XYZ(5, 0, 0));

        [Fact]
        public void A_member_ending_where_the_other_ends_is_an_L_connection_even_when_it_lies_deeper_in_the_frame()
        {
            // The trimmer starts at (5,0,1), one unit off the header's end along Z, yet still
            // counts as an L connection.
            var trimmer = Line.CreateBound(new XYZ(5, 0, 1), new XYZ(5, 5, 1));

            Assert.True(LConnectionChecker.HasConnection(Header, trimmer, Header.GetEndPoint(1), XYZ.BasisZ));
        }

        [Fact]
        public void A_member_ending_along_the_other_is_a_T_connection_and_one_ending_apart_is_none()
        {
            // This member runs through x = 5 from y = -5 to y = 5, so the header's end meets its
            // middle rather than one of its ends.
            var runningThrough = Line.CreateBound(new XYZ(5, -5, 0), new XYZ(5, 5, 0));
            // This member lies at x = 7, two units past the header's end.
            var apart = Line.CreateBound(new XYZ(7, 0, 0), new XYZ(7, 5, 0));

            Assert.False(LConnectionChecker.HasConnection(Header, runningThrough, Header.GetEndPoint(1), XYZ.BasisZ));
            Assert.False(LConnectionChecker.HasConnection(Header, apart, Header.GetEndPoint(1), XYZ.BasisZ));
        }

        [Fact]
        public void A_point_on_a_stud_bound_is_inside_the_bay_unless_the_caller_asks_for_strictly_between()
        {
            // The left plane at x = 0 faces +X and the right plane at x = 4 faces -X, so both
            // normals point into the bay between them.
            var bounds = new StudBounds(
                new StudBound(Plane.CreateByNormalAndOrigin(XYZ.BasisX, XYZ.Zero), StudType.WallEndStud, FrameSide.Left),
                new StudBound(Plane.CreateByNormalAndOrigin(XYZ.BasisX.Negate(), new XYZ(4, 0, 0)), StudType.WallEndStud, FrameSide.Right));

            Assert.True(bounds.IsPointBetweenBounds(new XYZ(2, 3, 1)));
            // (4,0,0) lies on the right plane, so it counts as inside by default and as outside
            // when the second argument is false. (5,0,0) is one unit past that plane.
            Assert.True(bounds.IsPointBetweenBounds(new XYZ(4, 0, 0)));
            Assert.False(bounds.IsPointBetweenBounds(new XYZ(4, 0, 0), false));
            Assert.False(bounds.IsPointBetweenBounds(new XYZ(5, 0, 0)));
        }
    }
}
