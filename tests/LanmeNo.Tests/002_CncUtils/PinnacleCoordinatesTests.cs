/*
 * Frame here has no host element or document, so only its two directions and its member list are
 * set. Member adds a family instance along a line and uses that line as the lengthened line. The
 * test reads the coordinates of the stud at x = 2 in both modes of PinnacleCoordinateSystem and
 * compares them through a tolerance comparer, because the values come out of floating-point
 * arithmetic.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.CncUtils.Pinnacle;
using LanmeNo.ElementExtentions.StorageClasses.CNC;
using LanmeNo.ElementUtils.StorageClasses;
using Xunit;

namespace LanmeNo.Tests.CncUtils
{
    /// <summary>
    /// Where the Pinnacle file puts a member (X1 Y1 X2 Y2): measured from the bottom centre of the
    /// frame, X along the frame's left direction and Y up. A bottom plate 3 ft long along X and two
    /// studs 2 ft high at x = 0 and x = 2.
    /// </summary>
    public class PinnacleCoordinatesTests
    {
        private class Frame : CNCElementCollection
        {
            public readonly List<CNCElement> Members = new();

            public Frame() : base(null, null, null, command => command, false)
            {
                LeftDirection = XYZ.BasisX;
                UpDirection = XYZ.BasisZ;
            }

            public override List<CNCElement> GetAllCncElements() => Members;
        }

        private readonly Document _doc = new Document("Panel");

        private CNCElement Member(Frame frame, XYZ start, XYZ end, CNCElementType type)
        {
            var line = Line.CreateBound(start, end);
            var instance = _doc.AddElement(new FamilyInstance { Location = new LocationCurve(line), FacingOrientation = XYZ.BasisY });
            var member = new CNCElement(instance, line, type) { LenghtenedLine = line };
            frame.Members.Add(member);
            return member;
        }

        [Fact]
        public void Members_are_measured_from_the_bottom_centre_of_the_frame_or_of_its_studs()
        {
            var frame = new Frame();
            Member(frame, XYZ.Zero, new XYZ(3, 0, 0), CNCElementType.plate);
            Member(frame, XYZ.Zero, new XYZ(0, 0, 2), CNCElementType.stud);
            var stud = Member(frame, new XYZ(2, 0, 0), new XYZ(2, 0, 2), CNCElementType.stud);

            // With false the origin is the centre of the whole frame: members span x 0 to 3, the
            // centre is 1.5, so the stud at 2 sits at 0.5. With true only the studs count: studs
            // at 0 and 2 give centre 1, so it sits at 1. Y runs from the bottom (0) to the stud
            // top (2) in both modes.
            var byFrame = new PinnacleCoordinateSystem(frame, false).GetCoordinates(stud);
            var byStuds = new PinnacleCoordinateSystem(frame, true).GetCoordinates(stud);

            Assert.Equal((0.5, 0.0, 0.5, 2.0), (byFrame.X1, byFrame.Y1, byFrame.X2, byFrame.Y2), new Tolerance());
            Assert.Equal((1.0, 0.0, 1.0, 2.0), (byStuds.X1, byStuds.Y1, byStuds.X2, byStuds.Y2), new Tolerance());
        }

        /// <summary>
        /// Treats two tuples as equal when all four values differ by less than 1e-9. GetHashCode
        /// returns a constant so that tuples equal within tolerance never get different hashes.
        /// </summary>
        private class Tolerance : IEqualityComparer<(double, double, double, double)>
        {
            public bool Equals((double, double, double, double) a, (double, double, double, double) b) =>
                System.Math.Abs(a.Item1 - b.Item1) < 1e-9 && System.Math.Abs(a.Item2 - b.Item2) < 1e-9
                && System.Math.Abs(a.Item3 - b.Item3) < 1e-9 && System.Math.Abs(a.Item4 - b.Item4) < 1e-9;

            public int GetHashCode((double, double, double, double) obj) => 0;
        }
    }
}
