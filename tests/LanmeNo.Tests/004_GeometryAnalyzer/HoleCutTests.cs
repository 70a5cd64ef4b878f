using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.ProfileCutParsers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.RoundHoleCuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;
using Xunit;

namespace LanmeNo.Tests.GeometryAnalyzer
{
    /// <summary>
    /// The beam of BeamParsingTests (0.5 ft wide along Y, 1 ft high, 10 ft long along X) with a hole
    /// through its width: its side profile, hole and all, is extruded along Y, so the hole opens on
    /// the TopSide (+Y) and the TableSide.
    /// </summary>
    public class HoleCutTests
    {
        private static IParsedBeam BeamWithHole(CurveLoop hole) => Beam(Extrusion(hole, new XYZ(0, -0.25, -0.5), XYZ.BasisX * 10, XYZ.BasisZ, XYZ.BasisY * 0.5), CutPosition.TopSide);

        /// <summary>A box from the corner along the profile's two sides, extruded along the third; the hole goes through it.</summary>
        private static Solid Extrusion(CurveLoop hole, XYZ corner, XYZ side1, XYZ side2, XYZ extrusion) =>
            GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop>
            {
                CurveLoop.Create(new List<Curve>
                {
                    Line.CreateBound(corner, corner + side1),
                    Line.CreateBound(corner + side1, corner + side1 + side2),
                    Line.CreateBound(corner + side1 + side2, corner + side2),
                    Line.CreateBound(corner + side2, corner),
                }),
                hole,
            }, extrusion.Normalize(), extrusion.GetLength());

        private static IParsedBeam Beam(Solid solid, CutPosition seenFrom)
        {
            IParsedBeam parsed = TestBeams.Parse(solid);

            // The hole's faces are those on none of the bounding planes.
            var side = parsed.BP.GetBoundingPlaneByPosition(seenFrom);
            parsed.InitialCutouts = new List<CutInfo>
            {
                new CutInfo
                {
                    CutFaces = TestBeams.CutFaces(parsed),
                    MainFace = parsed.Faces.Find(f => f.F is PlanarFace && PlaneUtils.IsFaceOnPlane(f.F, side)),
                    Position = seenFrom,
                    HostSolidData = parsed,
                },
            };
            return parsed;
        }

        /// <summary>The chain link a machine chain gives openings of this kind.</summary>
        private static List<ICut> ParseOpening(IParsedBeam parsed, CutType openingType, ICutParser parser) =>
            new ChainedCutsParser
            {
                ParserRules = new ChainedParser { Predicate = (e, c) => CutInfo.DefinePosibleOpeningCutTypeByFaces(c) == openingType, CutParser = parser },
            }.AnalyzeElementForCuts(parsed);

        [Fact]
        public void A_round_hole_through_the_width_is_parsed_as_a_drill_of_its_diameter_from_the_top_side()
        {
            var parsed = BeamWithHole(CurveLoop.Create(new List<Curve>
            {
                Arc.Create(new XYZ(3, -0.25, 0.1), 0.1, 0, Math.PI, XYZ.BasisX, XYZ.BasisZ),
                Arc.Create(new XYZ(3, -0.25, 0.1), 0.1, Math.PI, 2 * Math.PI, XYZ.BasisX, XYZ.BasisZ),
            }));

            var drill = Assert.IsType<DrillCut>(Assert.Single(ParseOpening(parsed, CutType.RoundOpening, new RoundCutParserGeneral())));

            Assert.Equal(CutType.RoundOpening, drill.Type);
            Assert.Equal(CutPosition.TopSide, drill.Position);
            Assert.Equal(0.2, drill.Diameter, 6);
            Assert.Equal(0.5, drill.Depth, 6);
            Assert.True(drill.InsertionPoint.IsAlmostEqualTo(new XYZ(3, 0.25, 0.1), 1e-6));
            Assert.True(drill.DepthDirection.IsAlmostEqualTo(XYZ.BasisY.Negate(), 1e-6));
            Assert.Equal(3, drill.DistanceFromStart1, 6);
            Assert.True(drill.RightSidePlane.Normal.IsAlmostEqualTo(XYZ.BasisZ, 1e-6));
            Assert.Equal(0.4, drill.CrossMeas1, 6);
            Assert.Equal(0, drill.Bevel, 6);
        }

        /// <summary>A hole 0.4 along the beam and 0.2 high, from x = 5, centred on its height.</summary>
        private static IParsedBeam BeamWithRectangularHole() => BeamWithHole(CurveLoop.Create(new List<Curve>
        {
            Line.CreateBound(new XYZ(5, -0.25, -0.1), new XYZ(5.4, -0.25, -0.1)),
            Line.CreateBound(new XYZ(5.4, -0.25, -0.1), new XYZ(5.4, -0.25, 0.1)),
            Line.CreateBound(new XYZ(5.4, -0.25, 0.1), new XYZ(5, -0.25, 0.1)),
            Line.CreateBound(new XYZ(5, -0.25, 0.1), new XYZ(5, -0.25, -0.1)),
        }));

        [Fact]
        public void A_rectangular_hole_through_the_width_is_measured_from_its_start_for_BTL_and_from_its_edge_for_Hundegger()
        {
            var parsed = BeamWithRectangularHole();

            var btl = Assert.IsType<RectHoleCut>(Assert.Single(ParseOpening(parsed, CutType.RectangularOpening, new RectHoleCutParserBTL(null))));

            Assert.Equal(CutType.RectangularOpening, btl.Type);
            Assert.Equal(CutPosition.TopSide, btl.Position);
            Assert.Equal(0.4, btl.CutLenght, 6);
            Assert.Equal(0.2, btl.CutWidth, 6);
            Assert.Equal(0.5, btl.CutDepth, 6);
            Assert.Equal(0, btl.Angle, 6);
            Assert.Equal(4, btl.OpeningLoopOnPositionPlane.Count);
            // BTL: the start of the centre line along the length.
            Assert.True(btl.InsertionPoint.IsAlmostEqualTo(new XYZ(5, 0.25, 0), 1e-6));
            Assert.Equal(5, btl.DistanceFromStart1, 6);
            Assert.Equal(0.5, btl.DistanceFromReferenceSide, 6);

            // Hundegger: the middle of the long edge nearer the reference side.
            var hundegger = Assert.IsType<RectHoleCut>(Assert.Single(new RectHoleCutParserHundeggerWithAngle().Calculate(parsed, parsed.InitialCutouts[0])));
            Assert.Equal(5.2, hundegger.DistanceFromStart1, 6);
            Assert.Equal(0.4, hundegger.DistanceFromReferenceSide, 6);
        }
    

        [Fact]
        public void A_hole_drilled_into_the_beam_end_is_left_to_other_links_but_taken_by_the_Hundegger_parser()
        {
            // The end profile (in the YZ plane) with a hole 0.1 above the axis, extruded along the beam.
            var parsed = Beam(Extrusion(CurveLoop.Create(new List<Curve>
            {
                Arc.Create(new XYZ(0, 0, 0.1), 0.05, 0, Math.PI, XYZ.BasisY, XYZ.BasisZ),
                Arc.Create(new XYZ(0, 0, 0.1), 0.05, Math.PI, 2 * Math.PI, XYZ.BasisY, XYZ.BasisZ),
            }), new XYZ(0, -0.25, -0.5), XYZ.BasisY * 0.5, XYZ.BasisZ, XYZ.BasisX * 10), CutPosition.Left);

            Assert.Empty(ParseOpening(parsed, CutType.RoundOpening, new RoundCutParserGeneral()));
            var drill = Assert.IsType<DrillCut>(Assert.Single(ParseOpening(parsed, CutType.RoundOpening, new RoundCutParserHundeggerWithLeftRight())));

            Assert.Equal(CutPosition.Left, drill.Position);
            Assert.Equal(0.1, drill.Diameter, 6);
            Assert.Equal(10, drill.Depth, 6);
            Assert.Equal(0, drill.DistanceFromStart1, 6);
            Assert.True(drill.InsertionPoint.IsAlmostEqualTo(new XYZ(0, 0, 0.1), 1e-6));
            // Across the end: from the reference side (the top, 0.4 above the hole) and from the side square to it.
            Assert.True(drill.RightSidePlane.Normal.IsAlmostEqualTo(XYZ.BasisZ, 1e-6));
            Assert.Equal(0.4, drill.CrossMeas1, 6);
            Assert.Equal(0.25, drill.CrossMeas2, 6);
        }
    

        [Fact]
        public void A_cutout_through_the_width_at_the_beam_end_is_measured_by_the_middle_of_its_mouth_for_WUP()
        {
            // The side profile with a notch 0.3 deep and 0.2 wide cut into its right end, extruded along Y.
            var parsed = Beam(TestBeams.SideProfile((0, -0.5), (10, -0.5), (10, -0.1), (9.7, -0.1), (9.7, 0.1), (10, 0.1), (10, 0.5), (0, 0.5)), CutPosition.TopSide);

            var cutout = Assert.IsType<RectHoleCut>(Assert.Single(new RectCutoutOnEndParserWup().Calculate(parsed, parsed.InitialCutouts[0])));

            Assert.Equal(CutType.EndRectCutout, cutout.Type);
            Assert.Equal(CutPosition.Right, cutout.EndCutPosition);
            Assert.Equal(CutPosition.TopSide, cutout.Position);
            Assert.Equal(0.2, cutout.CutWidth, 6);
            Assert.Equal(0.3, cutout.CutLenght, 6);
            Assert.Equal(0.5, cutout.CutDepth, 6);
            Assert.True(cutout.InsertionPoint.IsAlmostEqualTo(new XYZ(10, 0.25, 0), 1e-6));
            Assert.True(cutout.RightSidePlane.Normal.AreEqualInAnyDirection(XYZ.BasisZ));
        }
    

        [Fact]
        public void A_leftover_cut_on_a_panel_is_milled_along_its_outline_on_its_side()
        {
            var parsed = BeamWithRectangularHole();

            var contour = Assert.IsType<ProfileContourCut>(Assert.Single(new ContoursOnBoundaryFacesCutParser(null).Calculate(parsed, parsed.InitialCutouts[0])));

            Assert.Equal(CutPosition.TopSide, contour.Position);
            Assert.Equal(4, contour.ProfileCurves.Count);
            Assert.True(contour.ProfileCurves.All(c => Math.Abs(c.GetEndPoint(0).Y - 0.25) < 1e-6));
            // The outline is one closed loop, each curve starting where the one before ends.
            Assert.True(contour.ProfileCurves.Select((c, i) => c.GetEndPoint(1).IsAlmostEqualTo(contour.ProfileCurves[(i + 1) % 4].GetEndPoint(0), 1e-6)).All(b => b));
            Assert.True(contour.GoesThrough);
            Assert.Equal(0.5, contour.CutDepth, 6);
            Assert.Equal(5, contour.DistanceFromStart1, 6);
        }
    }
}
