/*
 * Builds rafters from side profiles extruded across their width and treats every face lying on no
 * bounding plane as one cutout, which CutOf stores on the beam with a side chosen by the test.
 * Bird mouth and V cut parsers then run either directly on that cutout or through Chain, which
 * receives only the beam, so CutOf must run before Chain. The checks cover inclinations, depth,
 * width, distance from the start, orientation and the side each parser reports. They also cover
 * how the Hundegger and BTLx parsers differ on notches that are not square.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.BirdMouths;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.CleanCuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;
using Xunit;

namespace LanmeNo.Tests.GeometryAnalyzer
{
    /// <summary>
    /// A rafter 0.5 ft wide and 1 ft high along X, its side profile (X, Z) extruded across Y, as in
    /// BeamParsingTests. On this beam the bottom (z = -0.5) is the fence-op side and the top side
    /// faces +Y. Bird mouths are notched into the bottom; a V end shows in the side profile.
    /// </summary>
    public class BirdMouthAndVCutTests
    {
        /// <summary>
        /// Multiplies a degree value into radians, so 30 * Deg is π/6.
        /// </summary>
        private static readonly double Deg = Math.PI / 180;

        private static IParsedBeam Rafter(params (double X, double Z)[] profile) => TestBeams.Parse(new Document("Rafters"), TestBeams.SideProfile(profile));

        /// <summary>The cutout is every face lying on none of the bounding planes.</summary>
        private static CutInfo CutOf(IParsedBeam beam, CutPosition position)
        {
            // No Type is set, so the parsers see only the faces, the chosen side and the host
            // beam.
            var cut = new CutInfo { CutFaces = TestBeams.CutFaces(beam), Position = position, HostSolidData = beam };
            // Replaces any earlier cutouts, so a second CutOf call on the same beam leaves only
            // the newer cut there.
            beam.InitialCutouts = new List<CutInfo> { cut };
            return cut;
        }

        /// <summary>A bottom notch whose inner corner is at x, depth under the bottom, the start-side face at startAngle to the bottom, the end-side face at endAngle.</summary>
        private static (double X, double Z)[] Notch(double x, double depth, double startAngle, double endAngle) => new[]
        {
            (x - depth / Math.Tan(startAngle * Deg), -0.5), (x, -0.5 + depth), (x + depth / Math.Tan(endAngle * Deg), -0.5),
        };

        /// <summary>
        /// The outline runs along the bottom from x = 0, through each notch's three points, then
        /// round the far end and the top back to the start. The notches must be given in rising x,
        /// or the outline crosses itself.
        /// </summary>
        private static IParsedBeam NotchedRafter(params (double X, double Z)[][] notches) =>
            Rafter(new[] { (0d, -0.5) }.Concat(notches.SelectMany(n => n)).Concat(new[] { (10d, -0.5), (10d, 0.5), (0d, 0.5) }).ToArray());

        private static List<ICut> Chain(IParsedBeam beam, params ICutParser[] parsers)
        {
            // Links are built back to front, so the last one created is the head and the parsers
            // run in the order they were given.
            ChainedParser first = null;
            foreach (var parser in Enumerable.Reverse(parsers))
            {
                // Every predicate accepts every cut, so a parser that returns nothing passes the
                // cut on to Next.
                first = new ChainedParser { Predicate = (e, c) => true, CutParser = parser, Next = first };
            }
            return new ChainedCutsParser { ParserRules = first }.AnalyzeElementForCuts(beam);
        }

        [Fact]
        public void A_square_bird_mouth_is_measured_by_its_seat_for_Hundegger()
        {
            // Notch(5, 0.2, 30, 60) gives corners at x ≈ 4.6536 and x ≈ 5.1155 with its inner
            // corner at (5, -0.3). The faces meet at 180 - 30 - 60 = 90°, which makes the notch
            // square.
            var rafter = NotchedRafter(Notch(5, 0.2, 30, 60));
            CutOf(rafter, CutPosition.FenceOpSide);

            var cut = Assert.IsType<BirdMouthSimple>(Assert.Single(Chain(rafter, new BirdMouthCutHundegger())));

            Assert.Equal(CutType.BirdsMouth, cut.Type);
            Assert.Equal(CutPosition.FenceOpSide, cut.Position);
            Assert.Equal(30 * Deg, cut.Inclination1, 5);
            Assert.Equal(60 * Deg, cut.Inclination2, 5);
            Assert.Equal(0.2, cut.DepthOfConnectionEdgeToCutPositionSide, 6);
            // 0.4 is the length of the 30° face: its depth 0.2 divided by sin 30° gives 0.4.
            Assert.Equal(0.4, cut.CutWidth, 5);
            // The inner corner's x, not either corner on the bottom.
            Assert.Equal(5, cut.DistanceFromStart1, 6);
            Assert.Equal(VectorDirection.Positive, cut.Orientation);
        }

        [Fact]
        public void The_seat_is_the_more_level_face_so_a_seat_towards_the_end_turns_the_orientation()
        {
            // The faces are swapped, so the more level 30° face now lies on the end side of the
            // inner corner.
            var rafter = NotchedRafter(Notch(5, 0.2, 60, 30));
            var cut = (BirdMouthSimple)Assert.Single(new BirdMouthCutHundegger().Calculate(rafter, CutOf(rafter, CutPosition.FenceOpSide)));

            // Inclination1 still follows the 30° seat, and the swap shows only as the Negative
            // orientation.
            Assert.Equal(30 * Deg, cut.Inclination1, 5);
            Assert.Equal(VectorDirection.Negative, cut.Orientation);
        }

        [Fact]
        public void BTLx_measures_both_faces_from_the_start_and_takes_notches_that_are_not_square_which_Hundegger_leaves()
        {
            var square = NotchedRafter(Notch(5, 0.2, 30, 60));
            var squareCut = (BirdMouthSimple)Assert.Single(new BirdMouthCutBTLx().Calculate(square, CutOf(square, CutPosition.FenceOpSide)));
            Assert.Equal(30 * Deg, squareCut.Inclination1, 5);
            // BTLx measures the end-side face from the start direction, so 60° reads as 180 - 60 =
            // 120°.
            Assert.Equal(120 * Deg, squareCut.Inclination2, 5);

            // Faces at 30° and 40° meet at 110°. Hundegger returns an empty list for this notch,
            // while BTLx takes it with Inclination2 = 180 - 40 = 140°.
            var wide = NotchedRafter(Notch(5, 0.2, 30, 40));
            Assert.Empty(new BirdMouthCutHundegger().Calculate(wide, CutOf(wide, CutPosition.FenceOpSide)));
            var wideCut = (BirdMouthSimple)Assert.Single(new BirdMouthCutBTLx().Calculate(wide, CutOf(wide, CutPosition.FenceOpSide)));
            Assert.Equal(140 * Deg, wideCut.Inclination2, 5);
        }

        [Fact]
        public void Several_notches_in_one_cutout_give_one_bird_mouth_each()
        {
            // Both notches lie in the same cutout, since CutOf gathers every face off the bounding
            // planes.
            var rafter = NotchedRafter(Notch(3, 0.2, 30, 60), Notch(7, 0.1, 30, 60));
            var cuts = new BirdMouthCutHundegger().Calculate(rafter, CutOf(rafter, CutPosition.FenceOpSide)).Cast<BirdMouthSimple>().ToList();

            // The results come back in rising x and carry each notch's own depth.
            Assert.Equal(new[] { 3d, 7d }, cuts.Select(c => Math.Round(c.DistanceFromStart1, 6)));
            Assert.Equal(new[] { 0.2, 0.1 }, cuts.Select(c => Math.Round(c.DepthOfConnectionEdgeToCutPositionSide, 6)));
        }

        [Fact]
        public void A_wrong_position_is_corrected_from_the_sides_touched_unless_CorrectPosition_is_off()
        {
            var rafter = NotchedRafter(Notch(5, 0.2, 30, 60));

            // The cutout is placed on the table side, but the returned cut reports the fence-op
            // side its faces open on.
            var corrected = (BirdMouthSimple)Assert.Single(new BirdMouthCutBTLx().Calculate(rafter, CutOf(rafter, CutPosition.TableSide)));
            Assert.Equal(CutPosition.FenceOpSide, corrected.Position);

            // kept on the table side, the notch does not open there
            Assert.Empty(new BirdMouthCutBTLx { CorrectPosition = false }.Calculate(rafter, CutOf(rafter, CutPosition.TableSide)));
        }

        [Fact]
        public void A_pointed_end_parses_into_a_V_cut_of_two_end_cuts_meeting_at_the_apex()
        {
            // apex at x = 10.5, 0.6 above the bottom and 0.4 under the top
            var rafter = Rafter((0, -0.5), (10, -0.5), (10.5, 0.1), (10, 0.5), (0, 0.5));
            // The two slanted end faces form the one cutout on the right end.
            CutOf(rafter, CutPosition.Right);

            var cut = Assert.IsType<VCutOperation>(Assert.Single(Chain(rafter, new VCutParserFrontBackHundegger())));

            Assert.Equal(CutType.VCut, cut.Type);
            Assert.Equal(CutPosition.Right, cut.Orientation);
            Assert.Equal(CutPosition.FenceOpSide, cut.ReferenceSide1);
            Assert.Equal(CutPosition.FenceSide, cut.ReferenceSide2);
            // The lower face rises 0.6 over the 0.5 it runs in x, from (10, -0.5) to the apex.
            Assert.Equal(Math.Atan2(0.6, 0.5), cut.Angle1, 5);
            // The upper face falls 0.4 over 0.5 in x, so its angle is measured as the supplement.
            Assert.Equal(Math.PI - Math.Atan2(0.4, 0.5), cut.Angle2, 5);
            Assert.Equal(Math.PI / 2, cut.Bevel1, 5);
            Assert.Equal(Math.PI / 2, cut.Bevel2, 5);
            // each cut's plane meets the top at its insertion point
            Assert.Equal(10 + 0.5 / 0.6, cut.DistanceFromStart1, 5);
            Assert.Equal(10, cut.DistanceFromStart2, 5);
            // 0.6 is the apex's height above the bottom, and 0.4 below it is its depth under the
            // top.
            Assert.Equal(0.6, cut.CutCenterDistanceFromLeftSide, 6);
            Assert.Equal(0.4, cut.CutCenterDistanceFromRightSide, 6);
        }

        [Fact]
        public void A_V_on_the_start_is_oriented_left_and_a_bird_mouth_falls_through_the_V_parser_to_the_next()
        {
            // The V here points back past x = 0, with its apex at (-0.4, 0.1).
            var startV = Rafter((-0.4, 0.1), (0, -0.5), (10, -0.5), (10, 0.5), (0, 0.5));
            CutOf(startV, CutPosition.Left);
            Assert.Equal(CutPosition.Left, ((VCutOperation)Assert.Single(Chain(startV, new VCutParserFrontBackWup()))).Orientation);

            var rafter = NotchedRafter(Notch(5, 0.2, 30, 60));
            CutOf(rafter, CutPosition.FenceOpSide);
            // The V parser yields no result for this notch, so the chain hands the cutout on to
            // the bird mouth link.
            Assert.IsType<BirdMouthSimple>(Assert.Single(Chain(rafter, new VCutParserFrontBackHundegger(), new BirdMouthCutHundegger())));
        }
    }
}
