using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.BoundingFaceParsers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.PositionVectorsCalculators;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.PositionVectorsCalculators.PositionVectorsByFrameCorrection;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.CleanCuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;
using Xunit;

namespace LanmeNo.Tests.GeometryAnalyzer
{
    /// <summary>
    /// A structural framing beam 0.5 ft wide and 1 ft high, lying along X from x = 0. Its family
    /// frame runs its length along the frame's Z axis, as framing families do. The right end is
    /// either square (at x = 10) or cut back on a slant: 10 ft long at the bottom, 10 - tan(30°) ft
    /// at the top.
    /// </summary>
    public class BeamParsingTests
    {
        private static readonly double SlantTop = 10 - Math.Tan(Math.PI / 6);

        private static FamilyInstance Beam(Document doc, double topEndX)
        {
            // The side profile (in the XZ plane) is extruded across the beam's width, along Y.
            var profile = CurveLoop.Create(new List<Curve>
            {
                Line.CreateBound(new XYZ(0, -0.25, -0.5), new XYZ(10, -0.25, -0.5)),
                Line.CreateBound(new XYZ(10, -0.25, -0.5), new XYZ(topEndX, -0.25, 0.5)),
                Line.CreateBound(new XYZ(topEndX, -0.25, 0.5), new XYZ(0, -0.25, 0.5)),
                Line.CreateBound(new XYZ(0, -0.25, 0.5), new XYZ(0, -0.25, -0.5)),
            });
            Solid solid = GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop> { profile }, XYZ.BasisY, 0.5);
            var placement = Transform.Identity;
            placement.BasisX = XYZ.BasisY.Negate();
            placement.BasisY = XYZ.BasisZ.Negate();
            placement.BasisZ = XYZ.BasisX;
            var model = new GeometryElement(new GeometryObject[] { solid });
            var beam = doc.AddElement(new FamilyInstance
            {
                Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0))),
                Transform = placement,
                Geometry = model,
                OriginalGeometry = model.GetTransformed(placement.Inverse),
                StructuralType = Autodesk.Revit.DB.Structure.StructuralType.Beam,
            });
            beam.Category = Category.GetCategory(doc, BuiltInCategory.OST_StructuralFraming);
            return beam;
        }

        private static BeamParser Parser() => new BeamParser(new PositionVectorsAdjusterEmpty())
        {
            PositionVectorsCalculatorProvider = new PositionVectorsCalculatorProviderFactory().Provide(),
            SolidsExtractor = new JoinedSolidExtractor(),
            BeamFacesCollector = new FaceInfoCollectorWithJoinedFacesCollector(),
            BoundaryPlanesParser = new BoundingPlanesParser(),
            BoundaryFacesParserProvider = new BoundingFacesParserProviderFactory(null).Provide(),
        };

        [Fact]
        public void A_beam_is_parsed_from_its_solid_and_family_frame_into_vectors_faces_and_bounding_planes()
        {
            var doc = new Document("Beams");
            IParsedBeam parsed = Parser().Parse(Beam(doc, 10), Transform.Identity);

            Assert.NotNull(parsed);
            Assert.True(parsed.PV.Right.IsAlmostEqualTo(XYZ.BasisX));
            Assert.Equal(6, parsed.Faces.Count);
            Assert.True(parsed.BP.Right.Normal.IsAlmostEqualTo(XYZ.BasisX));
            Assert.Equal(10, parsed.L_by_Solids_PV, 6);
            Assert.Equal(0.5, parsed.W_by_Solids, 6);
            Assert.Equal(1.0, parsed.H_by_Solids, 6);
            Assert.Equal(10, parsed.L_by_Solids, 6);
            // Each face of the box is joined to the four faces around it.
            Assert.All(parsed.Faces, f => Assert.Equal(4, f.JoinedFaces.Count));
        }

        private static (IParsedBeam Parsed, CutInfo EndCut) ParseWithEndCut(double topEndX, bool withSlantedFace)
        {
            IParsedBeam parsed = Parser().Parse(Beam(new Document("Beams"), topEndX), Transform.Identity);
            // A slanted end is the one face that lies on none of the bounding planes.
            List<FaceInfo> cutFaces = withSlantedFace ? parsed.Faces.FindAll(f => !parsed.BP.AllPlanes.Any(p => PlaneUtils.IsFaceOnPlane(f.F, p))) : new List<FaceInfo>();
            var endCut = new CutInfo { CutFaces = cutFaces, Position = CutPosition.Right, Type = CutType.EndCut, HostSolidData = parsed };
            parsed.InitialCutouts = new List<CutInfo> { endCut };
            return (parsed, endCut);
        }

        [Fact]
        public void A_square_end_parses_into_a_right_angled_cut_at_the_beam_length()
        {
            var (parsed, _) = ParseWithEndCut(10, false);
            var parser = new ChainedCutsParser
            {
                ParserRules = new ChainedParser { Predicate = (e, c) => c.Type == CutType.EndCut, CutParser = new CleanCutParserBTL() },
            };

            var cut = Assert.IsType<MachineOperation>(Assert.Single(parser.AnalyzeElementForCuts(parsed)));

            Assert.Equal(CutType.Cut, cut.Type);
            Assert.Equal(CutPosition.Right, cut.Position);
            Assert.Equal(10, cut.DistanceFromStart1, 6);
            Assert.Equal(Math.PI / 2, cut.Angle, 6);
            Assert.Equal(Math.PI / 2, cut.Bevel, 6);
        }

        [Fact]
        public void A_slanted_end_whose_angle_on_the_top_side_is_past_170_degrees_is_refused()
        {
            var (parsed, endCut) = ParseWithEndCut(SlantTop, true);

            Assert.Single(endCut.CutFaces);
            // Seen on the top side the slant turns 300° from the beam's length, out of the 3°-170° the
            // BTL cut takes: the parser answers null (a failure would give an empty list).
            Assert.Null(new CleanCutParserBTL().Calculate(parsed, endCut));
        }
    }
}
