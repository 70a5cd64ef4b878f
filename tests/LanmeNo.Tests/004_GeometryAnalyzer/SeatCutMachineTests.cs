/*
 * Tests the machine-specific seat parsers by wrapping them around a scripted general parser, so
 * each test controls exactly which lap the inner parser hands back. Lap builds that lap on the
 * parsed square beam and places its insertion point on the reference-side corner of the top side.
 * The tests check three things. The Hundegger parser re-measures a lap from its centre, while the
 * BTL parser keeps the corner measure. A flag, together with a profile contour parser, swaps a lap
 * with a non-flat seat face for the contour. The rip cut parser passes only its faces along the
 * beam on to the seat parser.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;
using Xunit;

namespace LanmeNo.Tests.GeometryAnalyzer
{
    /// <summary>
    /// The machine seat parsers over a general parser written here, on a square beam 10 ft long along
    /// X (0.5 ft wide, 1 ft high): a lap 2 ft long on the top side starting 3 ft from the start at the
    /// reference side, as the general parsers measure it (from that corner).
    /// </summary>
    public class SeatCutMachineTests
    {
        /// <summary>
        /// A scripted inner parser. Each call to Calculate records its CutInfo in Seen, overwriting
        /// the previous one, and returns whatever Answer builds from it, so a test can swap Answer
        /// between calls.
        /// </summary>
        private class Given : ICutParser
        {
            public Func<CutInfo, List<ICut>> Answer;
            public CutInfo Seen;
            /// <summary>
            /// The beam argument is ignored. Only the cut reaches Answer, which has to be set
            /// before the first call.
            /// </summary>
            public List<ICut> Calculate(IParsedElement beamM, CutInfo cut) { Seen = cut; return Answer(cut); }
        }

        /// <summary>
        /// Parses the plain square beam with no cuts: 10 long along X, 0.5 wide and 1 high.
        /// </summary>
        private static IParsedBeam Beam() => TestBeams.Parse(new Document("Seats"), TestBeams.SideProfile(TestBeams.Square));

        /// <summary>
        /// Builds a lap 2 long and 0.2 deep on the top side. Its distances are measured from its
        /// corner, 3 from the start, which puts the centre at 3 + 2 / 2 = 4.
        /// </summary>
        private static SeatCut Lap(IParsedBeam beam, FaceInfo seatFace)
        {
            Plane side = beam.BP.TopSide;
            Plane left = null, right = null;
            // The left and right side planes come back through the ref arguments, seen from the
            // top side.
            beam.BP.FindLeftRightSidePlanesForCutPossition(side, ref left, ref right);
            // The point at x = 3 is projected onto the top side and then onto the right side
            // plane, which gives the lap's starting corner on the reference side.
            XYZ corner = right.PointProjectionOnPlane(side.PointProjectionOnPlane(new XYZ(3, 0, 0)));
            return new SeatCut(new CutInfo { Type = CutType.SeatCut, CutFaces = new List<FaceInfo> { seatFace } })
            {
                Position = beam.BP.FindPositionByNormal(side.Normal),
                CutPositionPlane = side, LeftSidePlane = left, RightSidePlane = right, CenterFace = seatFace,
                InsertionPoint = corner, AngleDir = beam.BP.Right.Normal, CutLenght = 2, CutDepth = 0.2,
                DistanceFromStart1 = 3, DistanceFromStartByCenter = 4, Angle = Math.PI / 2,
            };
        }

        /// <summary>
        /// Takes the first face whose normal matches, so this assumes the beam has a face with that
        /// normal.
        /// </summary>
        private static FaceInfo FaceAlong(IParsedBeam beam, XYZ normal) => beam.Faces.First(f => f.N.IsAlmostEqualTo(normal));

        [Fact]
        public void Hundegger_measures_a_lap_from_the_middle_of_its_length_and_BTL_from_its_corner()
        {
            var beam = Beam();
            var flat = FaceAlong(beam, beam.BP.TopSide.Normal);

            // The flag is false here, so no profile contour parser is involved and the lap comes
            // back as a SeatCut.
            var hundegger = Assert.IsType<SeatCut>(Assert.Single(new GeneralSeatCutHundeggerParser(new Given { Answer = c => new List<ICut> { Lap(beam, flat) } }, false)
                .Calculate(beam, new CutInfo())));
            var btl = Assert.IsType<SeatCut>(Assert.Single(new SeatCutParserBTL(new Given { Answer = c => new List<ICut> { Lap(beam, flat) } })
                .Calculate(beam, new CutInfo())));

            // The Hundegger distance is the lap's centre: 3 + 2 / 2 = 4.
            Assert.Equal(4, hundegger.DistanceFromStart1, 6);
            Assert.Equal(0, hundegger.DistanceFromReferenceSide, 6);
            // The insertion point moves along X by half the lap length, 2 / 2 = 1, from the corner
            // to the middle.
            Assert.True(hundegger.InsertionPoint.IsAlmostEqualTo(Lap(beam, flat).InsertionPoint + XYZ.BasisX));
            // BTL keeps the corner distance of 3, and its centre distance stays at 4.
            Assert.Equal(3, btl.DistanceFromStart1, 6);
            Assert.Equal(4, btl.DistanceFromStartByCenter, 6);
        }

        [Fact]
        public void Only_with_the_flag_a_lap_whose_seat_face_is_not_flat_on_its_side_becomes_a_profile_contour()
        {
            var beam = Beam();
            // A seat face whose normal is the right side's does not lie flat on the top side the
            // lap is cut in.
            var slanted = FaceAlong(beam, beam.BP.Right.Normal);
            var flat = FaceAlong(beam, beam.BP.TopSide.Normal);
            var contour = new MachineOperation { Type = CutType.ProfileCotour };
            var profile = new Given { Answer = c => new List<ICut> { contour } };
            // Each call builds a new parser whose inner parser returns a lap with the given seat
            // face. The parser shares the one profile contour parser, so changing profile.Answer
            // later affects all the parsers built afterwards.
            ICutParser Hundegger(FaceInfo seat, bool flag) => new GeneralSeatCutHundeggerParser(new Given { Answer = c => new List<ICut> { Lap(beam, seat) } }, flag) { ProfileContourParser = profile };
            ICutParser Btl(FaceInfo seat, bool flag) => new SeatCutParserBTL(new Given { Answer = c => new List<ICut> { Lap(beam, seat) } }, flag) { ProfileContourParser = profile };

            Assert.Same(contour, Assert.Single(Hundegger(slanted, true).Calculate(beam, new CutInfo())));
            Assert.Same(contour, Assert.Single(Btl(slanted, true).Calculate(beam, new CutInfo())));
            // A flat seat face keeps the lap even with the flag on, and a slanted one keeps it
            // with the flag off.
            Assert.IsType<SeatCut>(Assert.Single(Hundegger(flat, true).Calculate(beam, new CutInfo())));
            Assert.IsType<SeatCut>(Assert.Single(Hundegger(slanted, false).Calculate(beam, new CutInfo())));
            // Where the profile contour parser finds nothing, the lap stays.
            profile.Answer = c => new List<ICut>();
            Assert.IsType<SeatCut>(Assert.Single(Btl(slanted, true).Calculate(beam, new CutInfo())));
        }

        [Fact]
        public void A_rip_cut_hands_only_its_faces_along_the_beam_to_the_seat_parser()
        {
            var beam = Beam();
            var along = FaceAlong(beam, beam.BP.TopSide.Normal);
            var end = FaceAlong(beam, beam.BP.Right.Normal);
            var seat = new Given { Answer = c => new List<ICut> { Lap(beam, c.CutFaces[0]) } };
            // The first argument is null, which shows that these cases need only the seat parser
            // the cut is handed to.
            var rip = new LongitudinalRipCutHundegerParser(null, seat);

            // Of the end face and the face along the beam, only the face along the beam reaches
            // the seat parser, as Seen shows.
            Assert.Single(rip.Calculate(beam, new CutInfo { Type = CutType.LongitudinalRipCut, CutFaces = new List<FaceInfo> { end, along } }));
            Assert.Same(along, Assert.Single(seat.Seen.CutFaces));
            // A cut whose type is not a rip cut gives nothing, and so does a rip cut with no face
            // along the beam.
            Assert.Empty(rip.Calculate(beam, new CutInfo { Type = CutType.SeatCut, CutFaces = new List<FaceInfo> { along } }));
            Assert.Empty(rip.Calculate(beam, new CutInfo { Type = CutType.LongitudinalRipCut, CutFaces = new List<FaceInfo> { end } }));
        }
    }
}
