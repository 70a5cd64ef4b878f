using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.GeometryAnalyzer.Enums;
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

        /// <summary>The side profile (in the XZ plane), its top end at topEndX, extruded across the beam's width.</summary>
        private static IParsedBeam Parse(double topEndX) => TestBeams.Parse(TestBeams.SideProfile((0, -0.5), (10, -0.5), (topEndX, 0.5), (0, 0.5)));

        [Fact]
        public void A_beam_is_parsed_from_its_solid_and_family_frame_into_vectors_faces_and_bounding_planes()
        {
            IParsedBeam parsed = Parse(10);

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
            IParsedBeam parsed = Parse(topEndX);
            // A slanted end is the one face that lies on none of the bounding planes.
            List<FaceInfo> cutFaces = withSlantedFace ? TestBeams.CutFaces(parsed) : new List<FaceInfo>();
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

        [Fact]
        public void A_structural_column_is_parsed_along_its_family_frame_s_Z_axis()
        {
            var doc = new Document("Columns");
            var model = new GeometryElement(new GeometryObject[]
            {
                GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop> { TestBeams.Loop(new[] { new XYZ(-0.25, -0.5, 0), new XYZ(0.25, -0.5, 0), new XYZ(0.25, 0.5, 0), new XYZ(-0.25, 0.5, 0) }) }, XYZ.BasisZ, 10),
            });
            // A post as Revit places a column: its length along its frame's Z axis, its hand and facing along X and Y.
            var column = doc.AddElement(new FamilyInstance
            {
                Location = new LocationPoint(XYZ.Zero),
                Transform = Transform.Identity,
                HandOrientation = XYZ.BasisX,
                FacingOrientation = XYZ.BasisY,
                Geometry = model,
                OriginalGeometry = model,
                StructuralType = Autodesk.Revit.DB.Structure.StructuralType.Column,
            });
            column.Category = Category.GetCategory(doc, BuiltInCategory.OST_StructuralColumns);

            IParsedBeam parsed = TestBeams.Parser().Parse(column, Transform.Identity);

            Assert.NotNull(parsed);
            Assert.True(parsed.PV.Right.IsAlmostEqualTo(XYZ.BasisZ));
            Assert.Equal(10, parsed.L_by_Solids_PV, 6);
        }
    }
}
