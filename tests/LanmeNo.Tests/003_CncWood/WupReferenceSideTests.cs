using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.CncWood;
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.WupMachine;
using LanmeNo.CncWood.Service.CncDataFormat;
using LanmeNo.ElementExtentions;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Tests.GeometryAnalyzer;
using Xunit;

namespace LanmeNo.Tests.CncWood
{
    /// <summary>
    /// A WUP marking line on the top side of a frame member, as the WUP writer writes a layout position mark:
    /// the reference side is numbered from which of the member's sides faces the frame's normal, and the
    /// line is measured in whole millimetres from that side's planes. The member is 004's test beam (10 ft long
    /// along X, 0.5 ft wide, 1 ft high); the line crosses its top side (+Y) at x = 4 ft.
    /// </summary>
    public class WupReferenceSideTests
    {
        private static string Marked(XYZ frameNormal)
        {
            var doc = new Document("Beams");
            var bp = TestBeams.Parse(doc, TestBeams.SideProfile(TestBeams.Square)).BP;
            int side = Wup.DefineReferenceSide(null, new FrameVectors { Normal = frameNormal }, CutPosition.TopSide, bp, out Plane lxP, out Plane lyP);
            var line = Line.CreateBound(new XYZ(4, 0.25, -0.5), new XYZ(4, 0.25, 0.5));
            var analyzer = ComponentOperationsAnalyzer.New(new DocumentContainer(new UIApplication { ActiveUIDocument = new UIDocument(doc) }));
            return analyzer.CreateMPL(doc, lxP, bp.FindPlaneByNormal(lxP.Normal.Negate()), lyP, side, new List<Curve> { line }).Single().ToString();
        }

        [Fact]
        public void A_top_side_mark_is_written_from_the_side_the_frame_faces()
        {
            Assert.Equal("MPL 1219,0,1219,305,12,1;", Marked(-XYZ.BasisZ));
            Assert.Equal("MPL 1219,0,1219,305,12,3;", Marked(XYZ.BasisZ));
        }

        [Fact]
        public void An_operation_line_keeps_decimal_points_where_the_culture_writes_decimal_commas()
        {
            var culture = System.Globalization.CultureInfo.CurrentCulture;
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                Assert.Equal("SZ 12.5,300;", new ComponentOperation { OperationType = ComponentOperationType.SZ, lx = 12.5, Lenght = 300 }.ToString());
            }
            finally
            {
                System.Globalization.CultureInfo.CurrentCulture = culture;
            }
        }
    }
}
