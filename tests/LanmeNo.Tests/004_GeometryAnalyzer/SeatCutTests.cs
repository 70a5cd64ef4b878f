/*
 * Parses seats (laps and notches) out of beams built from a side profile or a cross-section, and
 * checks each parser's measurements against the geometry. Parse collects the faces that lie on no
 * bounding plane into one SeatCut cutout and stores it on the beam. The tests call the parsers
 * either directly with that cutout or through a one-rule chained parser that reads it from the
 * beam. The parsers covered are the general parser with either of its centre-face strategies, the
 * several-notches parser, the one-face parser, the rectangle parser and the Hundegger rotated
 * parser.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;
using Xunit;

namespace LanmeNo.Tests.GeometryAnalyzer
{
    /// <summary>
    /// Seats (laps, notches) cut into a framing beam 10 ft long along X, 0.5 ft wide (Y) and 1 ft high (Z),
    /// built on the stand-in as in BeamParsingTests. The cut faces are the faces on none of the bounding planes.
    /// </summary>
    public class SeatCutTests
    {
        /// <summary>The beam from its side profile (x, z points) extruded across its width.</summary>
        private static (IParsedBeam Parsed, CutInfo Cut) NotchedBeam(params (double X, double Z)[] top) =>
            Parse(TestBeams.SideProfile(new[] { (0d, -0.5), (10d, -0.5) }.Concat(top).ToArray()));

        /// <summary>The beam from its cross-section (y, z points) extruded along its length.</summary>
        private static (IParsedBeam Parsed, CutInfo Cut) BeamBySection(params (double Y, double Z)[] section) => Parse(TestBeams.CrossSection(section));

        /// <summary>
        /// Builds the single cutout that every test in this class starts from, with all of the cut
        /// faces in one CutInfo, and returns both the parsed beam and that cut.
        /// </summary>
        private static (IParsedBeam Parsed, CutInfo Cut) Parse(Solid solid)
        {
            IParsedBeam parsed = TestBeams.Parse(solid);
            var cut = new CutInfo
            {
                CutFaces = TestBeams.CutFaces(parsed),
                Type = CutType.SeatCut,
                HostSolidData = parsed,
            };
            // The position is worked out from the cut only after its faces and host have been set,
            // since it is computed from the cut itself.
            cut.Position = CutInfo.GetCutPosition(cut);
            // AnalyzeElementForCuts receives only the beam, so the chained tests find this cutout
            // through InitialCutouts.
            parsed.InitialCutouts = new List<CutInfo> { cut };
            return (parsed, cut);
        }

        /// <summary>
        /// A chain with one rule: the predicate decides, for each beam and cutout, whether the
        /// given parser runs.
        /// </summary>
        private static List<ICut> Chain(IParsedBeam parsed, Func<IParsedElement, CutInfo, bool> predicate, ICutParser cutParser) =>
            new ChainedCutsParser { ParserRules = new ChainedParser { Predicate = predicate, CutParser = cutParser } }.AnalyzeElementForCuts(parsed);

        /// <summary>
        /// The top edge runs from x = 10 back to x = 0 and drops to z = 0.25 between x = 5 and x =
        /// 4. That is a notch 1 long and 0.5 - 0.25 = 0.25 deep, and the two bottom corners added
        /// by NotchedBeam close the loop.
        /// </summary>
        private static readonly (double, double)[] NotchFrom4To5 = { (10, 0.5), (5, 0.5), (5, 0.25), (4, 0.25), (4, 0.5), (0, 0.5) };

        [Fact]
        public void A_notch_across_the_top_is_one_seat_with_its_distance_length_width_and_depth()
        {
            var (parsed, _) = NotchedBeam(NotchFrom4To5);

            var seat = Assert.IsType<SeatCut>(Assert.Single(Chain(parsed, (b, c) => true, new GeneralSeatCutParser(GeneralSeatCutParser.CenterFaceByPerpendcularFace))));

            Assert.Equal(CutType.SeatCut, seat.Type);
            Assert.Equal(CutPosition.FenceSide, seat.Position); // the beam's +Z side
            Assert.Equal(4, seat.DistanceFromStart1, 6);
            Assert.Equal(0, seat.DistanceFromReferenceSide, 6);
            // The length is 5 - 4 = 1, the width is the full beam width of 0.5, and the depth is
            // 0.5 - 0.25 = 0.25.
            Assert.Equal(1, seat.CutLenght, 6);
            Assert.Equal(0.5, seat.CutWidth, 6);
            Assert.Equal(0.25, seat.CutDepth, 6);
            Assert.Equal(Math.PI / 2, seat.Angle, 6);
            Assert.Equal(0, seat.Bevel, 6);
            Assert.Equal(Math.PI / 2, seat.RotationAngle, 6);
            Assert.True(seat.CenterFace.N.IsAlmostEqualTo(XYZ.BasisZ));
        }

        [Fact]
        public void A_seat_sloping_between_square_heels_is_found_by_grouping_only_and_keeps_its_slope()
        {
            // The seat runs from z = 0.2 at x = 4 up to z = 0.3 at x = 5. The depth measured at
            // its deeper end is 0.5 - 0.2 = 0.3, and the slope is 0.1 over a length of 1.
            var (parsed, cut) = NotchedBeam((10, 0.5), (5, 0.5), (5, 0.3), (4, 0.2), (4, 0.5), (0, 0.5));

            // Its heels do not meet the seat square, so no face has only right-angled neighbours.
            Assert.Empty(new GeneralSeatCutParser(GeneralSeatCutParser.CenterFaceByPerpendcularFace).Calculate(parsed, cut));
            var seat = Assert.IsType<SeatCut>(Assert.Single(new GeneralSeatCutParser(GeneralSeatCutParser.CenterFaceByGrouping).Calculate(parsed, cut)));

            Assert.Equal(4, seat.DistanceFromStart1, 6);
            Assert.Equal(1, seat.CutLenght, 6);
            Assert.Equal(0.3, seat.CutDepth, 6);
            Assert.Equal(Math.Atan(0.1), seat.Bevel, 6); // rising towards the end
        }

        [Fact]
        public void Several_notches_in_one_cutout_become_a_seat_each()
        {
            // Two notches: x = 2 to 3 at depth 0.5 - 0.3 = 0.2, and x = 6 to 7 at depth 0.5 - 0.25
            // = 0.25.
            var (parsed, _) = NotchedBeam((10, 0.5), (7, 0.5), (7, 0.25), (6, 0.25), (6, 0.5), (3, 0.5), (3, 0.3), (2, 0.3), (2, 0.5), (0, 0.5));

            var seats = Chain(parsed, (b, c) => true, new GeneralSeveralSimpleSeatCutsParser()).Cast<SeatCut>().OrderBy(s => s.DistanceFromStart1).ToList();

            Assert.Equal(new[] { 2d, 6d }, seats.Select(s => Math.Round(s.DistanceFromStart1, 6)));
            Assert.Equal(new[] { 0.2, 0.25 }, seats.Select(s => Math.Round(s.CutDepth, 6)));
            // Each seat keeps its own three faces, one seat face and two heels, taken out of the
            // one shared cutout.
            Assert.All(seats, s => Assert.Equal(3, s.CutData.CutFaces.Count));
        }

        [Fact]
        public void A_slanted_face_along_the_whole_beam_is_left_by_the_several_seats_parser_to_the_one_face_parser()
        {
            // A chamfer on the top edge runs from (y 0.25, z 0.4) to (y 0.05, z 0.5) along the
            // whole length. That makes it 0.2 wide, 0.1 deep and 10 long, with a slope of 0.1 /
            // 0.2 = 1/2.
            var (parsed, cut) = BeamBySection((-0.25, -0.5), (0.25, -0.5), (0.25, 0.4), (0.05, 0.5), (-0.25, 0.5));

            // The several-seats parser finds no seat here, while the one-face check accepts the
            // cutout.
            Assert.Empty(new GeneralSeveralSimpleSeatCutsParser().Calculate(parsed, cut));
            Assert.True(GeneralSeatCutByOneFaceParser.IsPossibleSeatCutsByOneFace(parsed, cut));
            var seat = Assert.IsType<SeatCut>(Assert.Single(new GeneralSeatCutByOneFaceParser().Calculate(parsed, cut)));

            Assert.Equal(CutPosition.FenceSide, seat.Position);
            Assert.Equal(0, seat.DistanceFromStart1, 6);
            Assert.Equal(10, seat.CutLenght, 6);
            Assert.Equal(0.2, seat.CutWidth, 6);
            Assert.Equal(0.1, seat.CutDepth, 6);
            Assert.Equal(0, seat.Bevel, 6);
            // The face leans away from the reference side (-Y) by atan(1/2).
            Assert.Equal(Math.PI / 2 + Math.Atan(0.5), seat.RotationAngle, 6);
        }

        [Fact]
        public void The_seat_as_a_rectangle_runs_round_the_seat_face_from_the_insertion_point()
        {
            var (parsed, cut) = NotchedBeam(NotchFrom4To5);

            // The rectangle is traced from the corner at the start and reference side (4, -0.25,
            // 0.25). It runs along the bottom edge to x = 5, crosses to y = 0.25 and comes back,
            // and the left edge closes at that same corner.
            var seat = Assert.IsType<SeatCut>(Assert.Single(new SeatCutByOneFaceAsRectParser().Calculate(parsed, cut)));

            Assert.True(seat.BottomSideCenterFaceCurve.GetEndPoint(0).IsAlmostEqualTo(new XYZ(4, -0.25, 0.25), 1e-6));
            Assert.True(seat.BottomSideCenterFaceCurve.GetEndPoint(1).IsAlmostEqualTo(new XYZ(5, -0.25, 0.25), 1e-6));
            Assert.True(seat.TopSideCenterFaceCurve.GetEndPoint(0).IsAlmostEqualTo(new XYZ(5, 0.25, 0.25), 1e-6));
            Assert.True(seat.LeftSideCenterFaceCurve.GetEndPoint(1).IsAlmostEqualTo(new XYZ(4, -0.25, 0.25), 1e-6));
        }

        [Fact]
        public void The_hundegger_rotated_seat_parser_measures_the_notch_from_the_middle_of_its_length()
        {
            var (parsed, cut) = NotchedBeam(NotchFrom4To5);

            var seat = Assert.IsType<SeatCut>(Assert.Single(new RotatedSeatCutParserHundegger().Calculate(parsed, cut)));

            // The distance is taken at the middle of the notch: 4 + 1 / 2 = 4.5.
            Assert.Equal(4.5, seat.DistanceFromStart1, 6);
            Assert.Equal(1, seat.CutLenght, 6);
            Assert.Equal(0.25, seat.CutDepth, 6);
        }
    }
}
