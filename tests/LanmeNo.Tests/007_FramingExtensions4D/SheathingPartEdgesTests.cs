using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Tests.CncWood;
using Xunit;

namespace LanmeNo.Tests.FramingExtensions4D
{
    /// <summary>
    /// The part analysis a sheathing layer's nailing starts from (J2, J12: NailingAnalysis over the layer's
    /// parts): each part's front outline split into its four sides, an edge another part of the layer runs
    /// along flagged as a join (nailed off the split line) and the others left free (nailed off the part's edge).
    /// </summary>
    public class SheathingPartEdgesTests
    {
        [Fact]
        public void Two_boards_side_by_side_join_along_their_shared_edge_and_are_free_elsewhere()
        {
            var doc = new Document();
            Part Board(double from, double to)
            {
                var part = doc.AddElement(new Part());
                part.Geometry = ExportModel.Box(new XYZ(from, 0, 0), new XYZ(to, 0.05, 8));
                return part;
            }
            var left = Board(0, 4);
            var right = Board(4, 8);
            var fv = FrameVectors.Create(XYZ.BasisY.Negate(), XYZ.BasisX, XYZ.BasisZ);

            var infos = PartsAnalysisInfoBuilder.Create(fv).SetAnalysisNormal(XYZ.BasisY.Negate()).Build(new[] { left, right }, true);

            Assert.Equal(new[] { left.Id, right.Id }, infos.Select(i => i.Part.Id));
            PartProfileModel l = infos[0].ProfileModel, r = infos[1].ProfileModel;
            Assert.All(l.Right.Edges.Concat(r.Left.Edges), e => Assert.Equal(PartEdgeType.SideEdgeJoinsWithOtherPart, e.EdgeType));
            Assert.All(new[] { l.Left, l.Top, l.Bottom, r.Right, r.Top, r.Bottom }.SelectMany(s => s.Edges), e => Assert.Equal(PartEdgeType.FreeSideEdge, e.EdgeType));
            Assert.Equal(4.0, l.Right.Edges.Single().EdgeCurve.GetEndPoint(0).X, 9);
        }
    }
}
