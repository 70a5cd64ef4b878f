/*
 * Places detail family instances on a square 10 ft beam, all in one Document per test. Each detail
 * carries its CNC command as a text parameter and its sizes as length parameters in feet, and a
 * detail can be nested under another through SuperComponent. Each detail is wrapped in a CutInfo
 * with its cut type and parsed either by a single parser or through ParseWithChain. That chain
 * tries the drill link, then the rounded tenon mortise link and the rounded tenon link, and ends
 * in a VoidParser. The checks cover the side found from BP.FindPositionByNormal, insertion points,
 * distances from the start and sizes, and how the BTL and Hundegger variants measure the same
 * detail differently.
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
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.MortiseCuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.RoundHoleCuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.SlotCuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.TenonCuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;
using Xunit;

namespace LanmeNo.Tests.GeometryAnalyzer
{
    /// <summary>
    /// Detail families (a CNC command and its sizes as parameters) on a 10 ft beam along X, 0.5 ft
    /// wide (Y) and 1 ft high (Z), parsed through chain links set up as the machine chains set them.
    /// A detail's normal is minus facing x hand (no connector nested in it).
    /// </summary>
    public class DetailCutTests
    {
        /// <summary>
        /// The beam is parsed into the same Document the details are added to.
        /// </summary>
        private static IParsedBeam ParsedBeam(Document doc) => TestBeams.Parse(doc, TestBeams.SideProfile(TestBeams.Square));

        /// <summary>
        /// A detail is placed at a point with its facing and hand orientations. The summary gives
        /// its normal as minus facing × hand, so facing X with hand Y yields -(X × Y) = -Z.
        /// </summary>
        private static FamilyInstance Detail(Document doc, string command, XYZ point, XYZ facing, XYZ hand, FamilyInstance superComponent, params (string Name, double Value)[] sizes)
        {
            var detail = doc.AddElement(new FamilyInstance { Location = new LocationPoint(point), FacingOrientation = facing, HandOrientation = hand, SuperComponent = superComponent });
            // The command string is what tells the kinds of detail apart, such as "drill",
            // "tenon", "mortise" and "slot".
            detail.AddParameter(new Parameter(new InternalDefinition("CNC Command", SpecTypeId.String.Text), StorageType.String)).Set(command);
            // Each size becomes a Length parameter, so the values are in feet like the beam.
            foreach (var (name, value) in sizes)
                detail.AddParameter(new Parameter(new InternalDefinition(name, SpecTypeId.Length), StorageType.Double)).Set(value);
            return detail;
        }

        /// <summary>
        /// A drill 0.05 ft across and 0.5 ft deep, nested under superComponent when one is given.
        /// </summary>
        private static FamilyInstance Drill(Document doc, XYZ point, XYZ facing, XYZ hand, FamilyInstance superComponent = null) =>
            Detail(doc, "drill", point, facing, hand, superComponent, ("CNC Diameter", 0.05), ("CNC Depth", 0.5));

        /// <summary>The links of the drill and rounded tenon rules, in the machine chains' order.</summary>
        private static List<ICut> ParseWithChain(IParsedBeam beam, params CutInfo[] cuts)
        {
            // Replaces the beam's cutouts with exactly the cuts the test passes in.
            beam.InitialCutouts = cuts.ToList();
            // The drill and rounded tenon mortise links need a cutting element, a matching Type
            // and a detail their parser recognises. The tenon link uses its parser's own
            // predicate, and VoidParser closes the chain.
            var parser = new ChainedCutsParser
            {
                ParserRules = new ChainedParser
                {
                    Predicate = (b, c) => c.CuttingElement != null && c.Type == CutType.DrillByDetail && DrillCutByDetailParser.IsDrillElement(c.CuttingElement as FamilyInstance),
                    CutParser = new DrillCutByDetailParser(),
                    Next = new ChainedParser
                    {
                        Predicate = (b, c) => c.CuttingElement != null && c.Type == CutType.RoundedTenonMortise && MortiseByMortiseDetailCutParser.IsMortiseElement(c.CuttingElement as FamilyInstance),
                        CutParser = new MortiseByMortiseDetailCutParser(new DrillCutByDetailParser()),
                        Next = new ChainedParser
                        {
                            Predicate = TenonByDetailCutParser.IsPossibleRoundedTenonCuts,
                            CutParser = new TenonByDetailCutParser(new DrillCutByDetailParser()),
                            Next = new VoidParser(),
                        },
                    },
                },
            };
            return parser.AnalyzeElementForCuts(beam);
        }

        [Fact]
        public void A_drill_detail_on_the_top_is_drilled_from_the_top_at_its_point_as_deep_as_it_says()
        {
            var doc = new Document("Details");
            var beam = ParsedBeam(doc);
            // Facing X, hand Y: the normal points down, into the beam.
            var detail = Drill(doc, new XYZ(3, 0.1, 0.5), XYZ.BasisX, XYZ.BasisY);

            // A single result shows that no later link added anything for the drill.
            var drill = Assert.IsType<DrillCut>(Assert.Single(ParseWithChain(beam, new CutInfo { CuttingElement = detail, Type = CutType.DrillByDetail })));

            // The side is the one whose normal is +Z, which is the top.
            Assert.Equal(beam.BP.FindPositionByNormal(XYZ.BasisZ), drill.Position);
            Assert.True(drill.InsertionPoint.IsAlmostEqualTo(new XYZ(3, 0.1, 0.5)));
            // The detail's normal -(X × Y) = -Z becomes the drilling direction, down into the
            // beam.
            Assert.True(drill.DepthDirection.IsAlmostEqualTo(XYZ.BasisZ.Negate()));
            Assert.Equal(3, drill.DistanceFromStart1, 6);
            Assert.Equal(0.05, drill.Diameter, 6);
            Assert.Equal(0.5, drill.Depth, 6);
            // Drilled square to the top face.
            Assert.Equal(Math.PI / 2, drill.Bevel, 6);
            // Measured across the top from one of its long edges (y = -0.25 or 0.25).
            Assert.Contains(Math.Round(drill.CrossMeas1, 6), new[] { 0.35, 0.15 });
        }

        [Fact]
        public void A_drill_detail_whose_normal_points_out_of_the_beam_is_drilled_into_it_from_the_face_nearest_its_point()
        {
            var doc = new Document("Details");
            var beam = ParsedBeam(doc);
            // Facing Y, hand X: the normal points up, out of the beam, from a point 0.1 below the top.
            var detail = Drill(doc, new XYZ(4, 0, 0.4), XYZ.BasisY, XYZ.BasisX);

            // The parser is called directly, without the chain's predicate.
            var drill = Assert.IsType<DrillCut>(Assert.Single(new DrillCutByDetailParser().Calculate(beam, new CutInfo { CuttingElement = detail, Type = CutType.DrillByDetail })));

            Assert.Equal(beam.BP.FindPositionByNormal(XYZ.BasisZ), drill.Position);
            // Facing Y with hand X gives -(Y × X) = +Z, which points out of the beam. The drill is
            // moved to the top face above the point, so its depth becomes 0.5 + (0.5 - 0.4) = 0.6.
            Assert.True(drill.InsertionPoint.IsAlmostEqualTo(new XYZ(4, 0, 0.5)));
            // The part above the detail's point is drilled too.
            Assert.Equal(0.6, drill.Depth, 6);
        }

        [Fact]
        public void A_rounded_tenon_detail_on_the_end_gives_the_tenon_and_the_peg_hole_nested_in_it()
        {
            var doc = new Document("Details");
            var beam = ParsedBeam(doc);
            // Shoulder at x = 9.7, the tenon running 0.3 to the end (facing Z, hand Y: normal +X).
            var tenonDetail = Detail(doc, "tenon", new XYZ(9.7, 0, 0), XYZ.BasisZ, XYZ.BasisY, null, ("CNC Length", 0.6), ("CNC Width", 0.2), ("CNC Depth", 0.3));
            // The peg hole, drilled from the side at y = 0.25 through the tenon (facing Z, hand X: normal -Y).
            Drill(doc, new XYZ(9.85, 0.25, 0), XYZ.BasisZ, XYZ.BasisX, tenonDetail);

            // Only the tenon is handed in, and the peg hole is found through its SuperComponent
            // link to the tenon detail.
            var cuts = ParseWithChain(beam, new CutInfo { CuttingElement = tenonDetail, Type = CutType.RoundedTenon });

            // The tenon comes first and its nested peg hole second.
            Assert.Equal(2, cuts.Count);
            var tenon = Assert.IsType<Tenon>(cuts[0]);
            Assert.Equal(CutPosition.Right, tenon.Position);
            Assert.Equal(VectorDirection.Right, tenon.Orientation);
            Assert.Equal(TenonShape.Round, tenon.Shape);
            Assert.Equal(9.7, tenon.DistanceFromStart1, 6);
            // The far end of the tenon: the 9.7 shoulder plus the 0.3 CNC Depth reaches the beam's
            // end at x = 10.
            Assert.True(tenon.PointOposite.IsAlmostEqualTo(new XYZ(10, 0, 0)));
            Assert.Equal(0.3, tenon.Depth, 6);
            Assert.Equal(0.6, tenon.Length, 6);
            Assert.Equal(0.2, tenon.Width, 6);
            Assert.Equal(Math.PI / 2, tenon.Angle, 6);
            Assert.Equal(Math.PI / 2, tenon.Bevel, 6);
            var peg = Assert.IsType<DrillCut>(cuts[1]);
            // The peg's normal -(Z × X) = -Y points into the beam from the +Y side, so it is
            // drilled from that side.
            Assert.Equal(beam.BP.FindPositionByNormal(XYZ.BasisY), peg.Position);
            Assert.Equal(9.85, peg.DistanceFromStart1, 6);

            // BTL measures the tenon from the start of its length (the detail's facing, Z).
            var btl = Assert.IsType<Tenon>(new TenonByDetailCutParserBTL(null, new TenonByDetailCutParser(null)).Calculate(beam, beam.InitialCutouts[0])[0]);
            // The BTL parser reads the cutout ParseWithChain stored. Its insertion point sits half
            // the 0.6 length below the detail's point along its Z facing, at 0 - 0.3 = -0.3.
            Assert.True(btl.InsertionPoint.IsAlmostEqualTo(new XYZ(9.7, 0, -0.3)));
        }

        [Fact]
        public void A_square_tenon_detail_is_left_to_the_other_tenon_rules()
        {
            var doc = new Document("Details");
            var beam = ParsedBeam(doc);
            var tenonDetail = Detail(doc, "tenon", new XYZ(9.7, 0, 0), XYZ.BasisZ, XYZ.BasisY, null, ("CNC Length", 0.6), ("CNC Width", 0.2), ("CNC Depth", 0.3));
            // Adding a "CNC Shape" of "Square" is the only difference from the rounded tenon
            // above.
            tenonDetail.AddParameter(new Parameter(new InternalDefinition("CNC Shape", SpecTypeId.String.Text), StorageType.String)).Set("Square");

            Assert.False(TenonByDetailCutParser.IsPossibleRoundedTenonCuts(beam, new CutInfo { CuttingElement = tenonDetail, Type = CutType.RoundedTenon }));
        }

        [Fact]
        public void The_mortise_detail_of_the_joined_member_gives_the_matching_tenon_only_under_the_tenon_cut_type()
        {
            var doc = new Document("Details");
            var beam = ParsedBeam(doc);
            // The joined member's mortise detail, whose mouth lies on this beam's end.
            var mortiseDetail = Detail(doc, "mortise", new XYZ(9.7, 0, 0), XYZ.BasisZ, XYZ.BasisY, null, ("CNC Length", 0.6), ("CNC Width", 0.2), ("CNC Depth", 0.3));

            // The joined member's mortise detail gives this beam's tenon, with its shoulder at the
            // mortise mouth's x and its depth taken from the detail.
            var tenon = Assert.IsType<Tenon>(Assert.Single(new TenonByMortiseDetailCutParser(new DrillCutByDetailParser()).Calculate(beam, new CutInfo { CuttingElement = mortiseDetail, Type = CutType.RoundedTenonByTenonMortise })));
            Assert.Equal(9.7, tenon.DistanceFromStart1, 6);
            Assert.Equal(0.3, tenon.Depth, 6);
            // The same detail under the mortise cut type is not a tenon.
            Assert.Empty(new TenonByMortiseDetailCutParser(null).Calculate(beam, new CutInfo { CuttingElement = mortiseDetail, Type = CutType.RoundedTenonMortise }));
        }

        [Fact]
        public void A_mortise_detail_on_the_top_gives_its_mortise_measured_from_the_middle_or_for_BTL_from_its_start()
        {
            var doc = new Document("Details");
            var beam = ParsedBeam(doc);
            // Facing X with hand Y gives the normal -Z, so the mortise goes down from the top.
            var detail = Detail(doc, "mortise", new XYZ(5, 0, 0.5), XYZ.BasisX, XYZ.BasisY, null, ("CNC Length", 0.6), ("CNC Width", 0.2), ("CNC Depth", 0.3));
            var cut = new CutInfo { CuttingElement = detail, Type = CutType.RoundedTenonMortise };

            var mortise = Assert.IsType<MortiseCut>(Assert.Single(ParseWithChain(beam, cut)));
            Assert.Equal(beam.BP.FindPositionByNormal(XYZ.BasisZ), mortise.Position);
            // The non-BTL result is measured at the detail's point, the mortise's middle.
            Assert.Equal(5, mortise.DistanceFromStart1, 6);
            Assert.Equal(0.6, mortise.CutLenght, 6);
            Assert.Equal(0.2, mortise.CutWidth, 6);
            Assert.Equal(0.3, mortise.CutDepth, 6);

            var btl = Assert.IsType<MortiseCut>(Assert.Single(new MortiseCutParserBTL(new MortiseByMortiseDetailCutParser(new DrillCutByDetailParser())).Calculate(beam, cut)));
            // BTL measures from the start of the length: 5 - 0.6 / 2 = 4.7.
            Assert.Equal(4.7, btl.DistanceFromStart1, 6);
        }

        [Fact]
        public void A_slot_detail_on_the_end_is_a_front_slot_measured_for_BTL_from_the_start_of_its_length_and_for_Hundegger_from_its_middle()
        {
            var doc = new Document("Details");
            var beam = ParsedBeam(doc);
            // On the end at x = 10, the slot running up and down the whole height (facing Z, hand Y: normal +X).
            var detail = Detail(doc, "slot", new XYZ(10, 0, 0), XYZ.BasisZ, XYZ.BasisY, null, ("CNC Length", 1.0), ("CNC Width", 0.1), ("CNC Depth", 0.4));
            var cut = new CutInfo { CuttingElement = detail, Type = CutType.SlotByDetail };

            var slot = Assert.IsType<EndSlotCut>(Assert.Single(new SlotCutParserByDetail(null).Calculate(beam, cut)));
            Assert.Equal(CutType.EndSlotCutout, slot.Type);
            Assert.Equal(CutPosition.Right, slot.EndCutPosition);
            Assert.Equal(beam.BP.FindPositionByNormal(XYZ.BasisZ), slot.Position);
            // For BTL the insertion point is the start of the 1.0 length along Z, 0.5 below the
            // detail's point at the bottom of the end.
            Assert.True(slot.InsertionPoint.IsAlmostEqualTo(new XYZ(10, 0, -0.5)));
            Assert.Equal(10, slot.DistanceFromStart1, 6);
            Assert.Equal(0.4, slot.CutDepth, 6);
            Assert.Equal(0.1, slot.CutWidth, 6);

            // Passing true gives the Hundegger form, which reports a rectangular hole and places
            // it at the slot's middle, (10, 0, 0).
            var hundegger = Assert.IsType<EndSlotCut>(Assert.Single(new SlotCutParserByDetail(null, true).Calculate(beam, cut)));
            Assert.Equal(CutType.RectangularHole, hundegger.Type);
            Assert.True(hundegger.InsertionPoint.IsAlmostEqualTo(new XYZ(10, 0, 0)));
        }

        [Fact]
        public void A_dovetail_mortise_detail_gives_the_mortise_on_the_side_its_length_points_out_of()
        {
            var doc = new Document("Details");
            var beam = ParsedBeam(doc);
            // The joined member comes in from +Y; its tenon's tip lies 0.15 inside the side y = 0.25.
            var detail = Detail(doc, "dovetail mortise", new XYZ(5, 0.1, 0), XYZ.BasisY, XYZ.BasisX, null, ("CNC Length", 0.15), ("CNC Width", 0.2), ("CNC Depth", 0.6));
            var cut = new CutInfo { CuttingElement = detail, Type = CutType.DovetailMortise };

            Assert.True(DovtailMortiseByDetailCutParser.IsPossibleDovtailMortiseCuts(beam, cut));
            // The parser is called directly, after the predicate has accepted the cut.
            var mortise = Assert.IsType<DovetailMortise>(Assert.Single(new DovtailMortiseByDetailCutParser(null).Calculate(beam, cut)));
            Assert.Equal(CutType.DovetailMortise, mortise.Type);
            Assert.Equal(beam.BP.FindPositionByNormal(XYZ.BasisY), mortise.Position);
            // The point's y of 0.1 plus the 0.15 CNC Length along the +Y facing reaches the side y
            // = 0.25.
            Assert.True(mortise.InsertionPoint.IsAlmostEqualTo(new XYZ(5, 0.25, 0)));
            Assert.Equal(5, mortise.DistanceFromStart1, 6);
            // The depth equals the 0.15 CNC Length, the distance from the side in to the detail's
            // point.
            Assert.Equal(0.15, mortise.CutDepth, 6);
            Assert.Equal(0.2, mortise.CutWidth, 6);
            // For BTL the dovetail runs square to the beam's length.
            Assert.Equal(Math.PI / 2, Assert.IsType<DovetailMortise>(Assert.Single(new DovtailMortiseByDetailCutParserBTL(null).Calculate(beam, cut))).Angle, 6);
        }

        [Fact]
        public void A_dovetail_rectangle_mortise_detail_measures_its_first_hole_from_that_hole_s_insertion_point()
        {
            var doc = new Document("Details");
            var beam = ParsedBeam(doc);
            // Its length runs across the beam (facing Y, hand X: normal up); its drop point lies on the top at (5, 0, 0.5).
            var detail = Detail(doc, "dovetail rectangle mortise", new XYZ(5, 0, 0.3), XYZ.BasisY, XYZ.BasisX, null,
                ("CNC Offset", 0.05), ("CNC Depth", 0.2), ("CNC Width", 0.1), ("CNC Length", 0.2), ("CNC Cone", 0.1));

            // No Type is set on this CutInfo, and only the first of the returned cuts is checked.
            var hole = Assert.IsType<RectHoleCut>(new DovtailRectangleMortiseByDetailCutParser().Calculate(beam, new CutInfo { CuttingElement = detail })[0]);
            // The drop point lies 0.2 above the detail's point at z = 0.3, on the top face.
            Assert.True(hole.InsertionPoint.IsAlmostEqualTo(new XYZ(5, 0, 0.5)));
            Assert.Equal(5, hole.DistanceFromStart1, 6);
            // 0.25 is the half-width, from a long edge at y = ±0.25 to the hole's y = 0.
            Assert.Equal(0.25, hole.DistanceFromReferenceSide, 6);
        }
    }
}
