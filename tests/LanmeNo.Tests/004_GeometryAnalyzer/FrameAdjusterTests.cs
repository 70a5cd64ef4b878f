/*
 * Checks how two frame adjusters turn a plate's parsed position vectors to match a wall frame.
 * Adjust hands each adjuster the same wall frame, empty bounding planes, a null argument and the
 * plate's vectors, and each test asserts the right, front and top that Provide returns.
 */
using Autodesk.Revit.DB;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.PositionVectorsCalculators.PositionVectorsByFrameCorrection;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using Xunit;

namespace LanmeNo.Tests.GeometryAnalyzer
{
    /// <summary>
    /// A plate of a wall frame whose left-to-right runs along +X, up along +Z and normal along -Y,
    /// parsed with its length pointing to the frame's left and its front facing into the wall.
    /// </summary>
    public class FrameAdjusterTests
    {
        private static readonly FrameVectorBase Wall = new FrameVectorBase
        {
            LeftToRight = XYZ.BasisX, BottomToTop = XYZ.BasisZ, Normal = XYZ.BasisY.Negate()
        };

        /// <summary>
        /// A new instance on each call, so every test starts from the same vectors: right points
        /// against the frame's left-to-right and front points against the wall normal.
        /// </summary>
        private static PositionVectors PlateAgainstTheFrame() => new PositionVectors
        {
            Right = XYZ.BasisX.Negate(), Left = XYZ.BasisX,
            Top = XYZ.BasisZ, Bottom = XYZ.BasisZ.Negate(),
            Front = XYZ.BasisY, Back = XYZ.BasisY.Negate()
        };

        private static PositionVectors Adjust(IPositionVectorsByFrameAdjuster adjuster) =>
            adjuster.Provide(new PositionVectorsByFrameAdjusterArgs(Wall, new BoundingPlanes(), null, PlateAgainstTheFrame()));

        [Fact]
        public void The_right_adjuster_turns_the_plate_to_run_left_to_right_with_its_front_out_of_the_wall()
        {
            var pv = Adjust(new BeamPositionVectorsByFrameRightAdjuster());

            Assert.True(pv.Right.IsAlmostEqualTo(XYZ.BasisX));
            // The front flips from +Y to the wall normal, -Y, while right turns to follow
            // left-to-right.
            Assert.True(pv.Front.IsAlmostEqualTo(XYZ.BasisY.Negate()));
            Assert.True(pv.Top.IsAlmostEqualTo(XYZ.BasisZ));
        }

        [Fact]
        public void The_rotated_adjuster_points_the_length_left_and_turns_top_down_keeping_the_front()
        {
            var pv = Adjust(new BeamPositionVectorsByFrameRightAdjusterRotated180());

            // Compared with the right adjuster, right and top are both reversed and the front
            // stays the same. That is a half turn about the front axis.
            Assert.True(pv.Right.IsAlmostEqualTo(XYZ.BasisX.Negate()));
            Assert.True(pv.Front.IsAlmostEqualTo(XYZ.BasisY.Negate()));
            Assert.True(pv.Top.IsAlmostEqualTo(XYZ.BasisZ.Negate()));
        }
    }
}
