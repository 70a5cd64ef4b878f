/*
 * Places generic-model family instances on the top side of a parsed 10 ft beam and runs them
 * through the by-detail cut parsers. Each instance carries a "CNC Command" string that picks which
 * parser claims it, plus numeric "CNC …" or P parameters that the parsers read. Detail sets the
 * instance's location, facing and hand so that its length lies along the beam. The tests then
 * check the kind of cut returned, its side, its station along the beam and its measures. The last
 * test builds a block house half lap straight from seat cuts, without any detail.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;
using Xunit;
using static LanmeNo.Tests.BimCore.Model;

namespace LanmeNo.Tests.GeometryAnalyzer
{
    /// <summary>
    /// Lap, shoulder lap, simple scarf and block house details (family instances named by their
    /// "CNC Command") on a 10 ft beam along X, 0.5 ft wide and 1 ft high, parsed as the cut chains do.
    /// </summary>
    public class LapDetailCutTests
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so every test gets its own document
        /// and beam.
        /// </summary>
        private readonly Document _doc = new Document("Laps");
        private readonly IParsedBeam _beam;

        public LapDetailCutTests()
        {
            _beam = TestBeams.Parse(_doc, TestBeams.SideProfile(TestBeams.Square));
        }

        /// <summary>
        /// A detail at x on the beam's top side (sunk by <paramref name="below"/>), its length along
        /// the beam and its normal out of the top side, with the given CNC parameters.
        /// </summary>
        private CutInfo Detail(string command, double x, double below = 0, params (string Name, double Value)[] parameters)
        {
            var top = _beam.BP.TopSide;
            var onAxis = new XYZ(x, 0, 0);
            var fi = Instance(_doc, BuiltInCategory.OST_GenericModel, "Detail");
            // Projects the axis point onto the top plane and then moves it a further `below`
            // against the normal. If the plane lies d along its normal from the axis, the point
            // ends at d, or at d − 0.1 when below is 0.1.
            fi.Location = new LocationPoint(onAxis - top.Normal * (top.Normal.DotProduct(onAxis - top.Origin) + below));
            fi.FacingOrientation = XYZ.BasisX;
            // Perpendicular to both the length and the top normal, so the hand runs across the
            // beam's width.
            fi.HandOrientation = XYZ.BasisX.CrossProduct(top.Normal);
            Param(fi, "CNC Command", StorageType.String, command);
            foreach (var (name, value) in parameters)
            {
                Param(fi, name, StorageType.Double, value);
            }
            return new CutInfo { CuttingElement = fi };
        }

        /// <summary>
        /// The shared lap measures: 0.5 long, 0.5 wide, 0.2 deep, rotation 0.3.
        /// </summary>
        private CutInfo Lap(string command = "Lap", double x = 4, double below = 0) =>
            Detail(command, x, below, ("CNC Length", 0.5), ("CNC Width", 0.5), ("CNC Depth", 0.2), ("CNC Rotation", 0.3));

        [Fact]
        public void A_lap_detail_is_parsed_through_the_chain_into_a_seat_cut_on_the_top_side_measured_at_its_centre()
        {
            var lap = Lap();
            // The chain is given only the beam, so the detail has to enter through the beam's
            // InitialCutouts.
            _beam.InitialCutouts = new List<CutInfo> { lap };
            var chain = new ChainedCutsParser
            {
                ParserRules = new ChainedParser { Predicate = (b, c) => SeatCutByDetailParser.IsLapElement(c.CuttingElement as FamilyInstance), CutParser = new SeatCutByDetailParser() },
            };

            var cut = Assert.IsType<SeatCut>(Assert.Single(chain.AnalyzeElementForCuts(_beam)));

            Assert.Equal(CutType.LapByDetail, cut.Type);
            Assert.Equal(CutPosition.TopSide, cut.Position);
            Assert.Equal(4, cut.DistanceFromStart1, 6);
            Assert.Equal(0.5, cut.CutLenght, 6);
            Assert.Equal(0.2, cut.CutDepth, 6);
            Assert.Equal(Math.PI / 2, cut.Angle, 6);
            // Even with CNC Rotation 0.3, the plain lap reports π/2. The shoulder lap below is the
            // one that subtracts the rotation.
            Assert.Equal(Math.PI / 2, cut.RotationAngle, 6);
        }

        [Fact]
        public void The_BTL_lap_starts_at_the_laps_near_end_and_keeps_its_centre_and_a_sunk_detail_deepens_it()
        {
            var cut = Assert.IsType<SeatCut>(Assert.Single(new SeatCutParserByDetailBTL(new SeatCutByDetailParser()).Calculate(_beam, Lap(below: 0.1))));

            // The start is the centre minus half the length: 4 − 0.5 / 2 = 3.75. The sunk detail
            // adds its 0.1 to the 0.2 CNC depth, giving 0.3.
            Assert.Equal(3.75, cut.DistanceFromStart1, 6);
            Assert.Equal(4, cut.DistanceFromStartByCenter, 6);
            Assert.Equal(0.3, cut.CutDepth, 6);
        }

        [Fact]
        public void A_lap_detail_off_the_beam_or_without_a_depth_gives_no_cut()
        {
            // x = 12 lies past the 10 ft beam end. The second detail has no CNC Depth. Neither one
            // yields a cut.
            Assert.Empty(new SeatCutByDetailParser().Calculate(_beam, Lap(x: 12)));
            Assert.Empty(new SeatCutByDetailParser().Calculate(_beam, Detail("Lap", 4, 0, ("CNC Length", 0.5), ("CNC Width", 0.5))));
        }

        [Fact]
        public void A_shoulder_lap_is_left_to_its_own_parser_whose_heels_lean_by_the_CNC_rotation()
        {
            var shoulderLap = Lap("Shoulder Lap");

            Assert.Empty(new SeatCutByDetailParser().Calculate(_beam, shoulderLap));
            var cut = Assert.IsType<SeatCut>(Assert.Single(new ShoulderSeatCutParserByDetailBTL(null).Calculate(_beam, shoulderLap)));
            Assert.Equal(CutType.ShoulderLapByDetail, cut.Type);
            // π/2 minus the CNC rotation of 0.3.
            Assert.Equal(Math.PI / 2 - 0.3, cut.RotationAngle, 6);
            Assert.Equal(3.75, cut.DistanceFromStart1, 6);
        }

        [Fact]
        public void Each_detail_kind_is_told_by_its_CNC_command_in_any_letter_case()
        {
            FamilyInstance Element(string command) => (FamilyInstance)Detail(command, 4).CuttingElement;

            Assert.True(SeatCutByDetailParser.IsLapElement(Element("LAP")));
            // "Shoulder Lap" contains "Lap" but is rejected, so the command has to match as a
            // whole and not by containment.
            Assert.False(SeatCutByDetailParser.IsLapElement(Element("Shoulder Lap")));
            Assert.True(ShoulderSeatCutByDetailParser.IsShoulderLapElement(Element("shoulder lap")));
            Assert.False(ShoulderSeatCutByDetailParser.IsShoulderLapElement(Element("Lap")));
            Assert.True(SimpleScarfByDetailBtl.IsSimpleScarfByDetail(Element("SimpleScarf")));
            Assert.True(BlockHouseHalfLapBTL.IsBlockHouseHalfLapElement(Element("Block House Half Lap")));
            Assert.False(BlockHouseHalfLapBTL.IsBlockHouseHalfLapElement(Element("housing")));
            // A null element is rejected rather than raising an error.
            Assert.False(SeatCutByDetailParser.IsLapElement(null));
        }

        [Fact]
        public void A_simple_scarf_detail_near_the_beam_end_is_oriented_to_that_end()
        {
            var scarf = Detail("simplescarf", 9.5, 0, ("CNC Length", 1.0), ("CNC Depth", 0.5), ("CNC Depth Opposite", 0.4));

            var cut = Assert.IsType<SimpleScarf>(Assert.Single(new SimpleScarfByDetailBtl().Calculate(_beam, scarf)));

            // At 9.5, the detail sits 0.5 from the right end and 9.5 from the left, so the scarf
            // is turned to the right end.
            Assert.Equal(VectorDirection.Right, cut.Orientation);
            Assert.Equal(CutPosition.TopSide, cut.Position);
            Assert.Equal(9.5, cut.DistanceFromStart1, 6);
            Assert.Equal(0.4, cut.DepthByOppositeSide, 6);
        }

        [Fact]
        public void A_block_house_detail_hands_its_BTL_parameters_on_at_its_station()
        {
            var detail = Detail("block house half lap", 2, 0, ("P08", 0.1), ("P19", 1));

            var cut = Assert.IsType<BlockHouseHalfLapBTL>(Assert.Single(new BlockHouseHalfLapBTLByDetailParser().Calculate(_beam, detail)));

            Assert.Equal(CutType.BlockHouseHalfLapBTLByDetail, cut.Type);
            Assert.Equal(2, cut.DistanceFromStart1, 6);
            // The P parameters come through unchanged, at the detail's station of 2.
            Assert.Equal(0.1, cut.P08, 6);
            Assert.Equal(1, cut.P19, 6);
        }

        [Fact]
        public void Seat_cuts_at_one_station_join_into_a_block_house_half_lap_going_round_from_the_first_reference_side()
        {
            SeatCut Seat(CutPosition position) => new SeatCut { Position = position, DistanceFromStartByCenter = 3 };
            var fence = Seat(CutPosition.FenceSide);
            var table = Seat(CutPosition.TableSide);
            var fenceOp = Seat(CutPosition.FenceOpSide);

            var halfLap = new BlockHouseHalfLapBTL(new List<SeatCut> { fence, table, fenceOp });

            // The seats were listed as fence, table, fence-op, but the laps come out as fence-op,
            // table, fence. So the order follows the sides, not the list. With only three seats,
            // Lap4 stays empty.
            Assert.Same(fenceOp, halfLap.Lap1);
            Assert.Same(table, halfLap.Lap2);
            Assert.Same(fence, halfLap.Lap3);
            Assert.Null(halfLap.Lap4);
            // The half lap's station is the seats' shared DistanceFromStartByCenter.
            Assert.Equal(3, halfLap.DistanceFromStart1);
        }
    }
}
