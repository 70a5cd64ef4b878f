/*
 * Checks how framed panels and layout lines are divided. A 6 by 3 rectangular face becomes a host
 * face with one main panel. That panel is then split by stud spacing, at given split points or at
 * its middle, and the pieces are compared by their width along X. The layout-line tests run along
 * a 10-long line on X and check where split points land, how stud spacing shrinks to divide a
 * length evenly, and which start and end distances (DGL and DGR) each spacing type gives. Every
 * test builds its own fixtures, and only the static Layout line is shared.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.ElementExtentions;
using LanmeNo.GeometryAnalyzer.Analyzers;
using LanmeNo.GeometryAnalyzer.HostModel;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.SplitExtentions.Enums;
using LanmeNo.SplitExtentions.Models;
using LanmeNo.SplitExtentions.Persistance;
using LanmeNo.SplitExtentions.Utilities;
using Xunit;

namespace LanmeNo.Tests.SplitExtentions
{
    public class PanelSplitTests
    {
        /// <summary>
        /// This line is read-only and shared, so each layout-line test works on the same span 0..10
        /// and can give its expected points as plain X values.
        /// </summary>
        private static readonly Line Layout = Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0));

        // A 6 x 3 face standing in the XZ plane, left to right along X, bottom to top along Z.
        private static (HostSplitM split, HostFaceM face, MainPanel panel) Face6By3()
        {
            // The face, the panel and the split model all reach this one document through the same
            // container.
            var doc = new Document("Host");
            var docH = new DocumentContainer(new UIApplication { ActiveUIDocument = new UIDocument(doc) });
            var vectors = new FrameVectorBase { LeftToRight = XYZ.BasisX, BottomToTop = XYZ.BasisZ, Normal = XYZ.BasisY.Negate() };
            var host = new HostM { DocH = docH };
            var face = new HostFaceM(host, new FaceInfo(null)) { FaceVectors = vectors };
            var corners = new[] { XYZ.Zero, new XYZ(6, 0, 0), new XYZ(6, 0, 3), new XYZ(0, 0, 3) };
            // Each edge runs from corner i to corner (i + 1) % 4, so the fourth edge closes the
            // loop from (0, 0, 3) back to the origin.
            var contour = Enumerable.Range(0, 4).Select(i => (Curve)Line.CreateBound(corners[i], corners[(i + 1) % 4])).ToList();
            var profile = ProfileByVectorsAnalyzer.GetProfileByVectors(contour, Plane.CreateByNormalAndOrigin(vectors.Normal, XYZ.Zero), vectors.GetPV(vectors.Normal));
            var panel = MainPanel.CreateFromProfile(doc, face.FaceI, "roof", face.Guid, profile);
            // The split records its end distances under PanelSplit of these settings, and the
            // first test reads them back from there.
            panel.AppliedSettings = new HostLayoutSplitSettings();
            return (new HostSplitM { DocH = docH, HostModel = host }, face, panel);
        }

        /// <summary>
        /// Takes the X of both ends of every contour curve, so max minus min is the piece's width.
        /// The width is rounded to 6 places to drop float noise, and the widths are sorted so the
        /// order in which the split returns pieces doesn't matter.
        /// </summary>
        private static double[] Widths(IEnumerable<PanelBase> panels) =>
            panels.Select(p => p.PanelProfileCurvesModel.ContourLoop.SelectMany(c => new[] { c.GetEndPoint(0).X, c.GetEndPoint(1).X }))
                .Select(xs => System.Math.Round(xs.Max() - xs.Min(), 6)).OrderBy(x => x).ToArray();

        [Fact]
        public void A_panel_is_split_into_side_panels_by_its_spacing_from_the_start()
        {
            var (split, face, panel) = Face6By3();
            // With SpacingType.Start the end spacing of 1 comes first and stud spacing 2.5 fills
            // the rest: 1 + 2.5 + 2.5 = 6, the face width.
            var settings = new PanelLayoutSplitSettings { StudSpacingType = SpacingType.Start, StudSpacing = 2.5, Spacing = 1, SplitOrientation = SplitDirection.Vertical };

            HostFaceSplitUtils.SplitMainPanelToSidePanels(split, face, panel, settings);

            Assert.Equal(new[] { 1, 2.5, 2.5 }, Widths(panel.SidePanels));
            Assert.All(panel.SidePanels, sp => Assert.Equal(panel.GUID, sp.MainPanelGuid));
            Assert.Same(panel, Assert.Single(split.MainPanels));
            // The end distances land on the panel's own settings, while the settings object passed
            // in keeps DGL1 at 0.
            Assert.Equal((1, 2.5), (panel.AppliedSettings.PanelSplit.DGL1, panel.AppliedSettings.PanelSplit.DGR1));
            Assert.Equal(0, settings.DGL1);
        }

        [Fact]
        public void A_profile_is_divided_at_its_split_points_and_a_panel_split_in_the_middle_halves()
        {
            var (_, face, panel) = Face6By3();
            // The two Center points cut the 0..6 face at x = 2 and x = 4, and the Left point
            // repeats x = 2.
            var points = new List<LayoutSplitPoint> { new(FrameSide.Center, new XYZ(4, 0, 0)), new(FrameSide.Center, new XYZ(2, 0, 0)), new(FrameSide.Left, new XYZ(2, 0, 0)) };
            points = HostFaceSplitUtils.CalculateLayoutPointsIntersectionLines(face, panel.PanelProfileCurvesModel, points, SplitDirection.Vertical);

            // Three pieces of 2 show that the repeated x = 2 adds no empty piece. Reading only
            // start points is enough, since each corner of a closed rectangle starts one edge.
            Assert.Equal(new[] { 2.0, 2, 2 }, HostFaceSplitUtils.DivideProfileToPanels(face, panel.PanelProfileCurvesModel, points, SplitDirection.Vertical)
                .Select(p => p.ContourLoop.Max(c => c.GetEndPoint(0).X) - p.ContourLoop.Min(c => c.GetEndPoint(0).X)));
            // With no settings the 6-wide panel halves into 3 and 3.
            Assert.Equal(new[] { 3.0, 3 }, Widths(HostFaceSplitUtils.SplitPanelByMiddle(face, panel.PanelProfileCurvesModel, panel, null, SplitDirection.Vertical)));
        }

        [Fact]
        public void A_layout_line_splits_into_equal_pieces_no_longer_than_the_maximal_spacing()
        {
            double spacing = 3, endSpacing = 0;

            // A length of 10 cut into pieces of at most 3 needs 4 pieces, so spacing comes back
            // through ref as 10 / 4 = 2.5 and the points fall at 0, 2.5, 5, 7.5 and 10.
            var points = LayoutSplitUtils.CalculateLayoutPointsForLeftAndRightSidesOfLayoutCurve(Layout, SpacingType.MaximalSpacing, ref spacing, ref endSpacing,
                XYZ.BasisX, XYZ.BasisX.Negate(), out _, out _);

            Assert.Equal(2.5, spacing);
            Assert.Equal(new[] { 0, 2.5, 5, 7.5, 10 }, points.Select(p => p.P.X).OrderBy(x => x));
            Assert.All(points, p => Assert.Equal(FrameSide.Distance, p.Side));
        }

        [Theory]
        [InlineData(SpacingType.Start, new[] { 1.0, 4, 7 }, 1, 3)]
        [InlineData(SpacingType.End, new[] { 3.0, 6, 9 }, 3, 1)]
        [InlineData(SpacingType.Both, new[] { 1.0, 4, 6, 9 }, 1, 1)]
        public void The_end_spacing_goes_to_the_start_the_end_or_both(SpacingType type, double[] inner, double dgl, double dgr)
        {
            // For Start, 1 goes to the start, then steps of 3 give inner points 1, 4 and 7 and
            // leave 3 at the end. End mirrors this to 3, 6 and 9. Both puts 1 at each end: 1 and 4
            // from the start, 9 and 6 from the end, leaving 2 between 4 and 6.
            double spacing = 3, endSpacing = 1;

            var points = LayoutSplitUtils.CalculateLayoutPointsForLeftAndRightSidesOfLayoutCurve(Layout, type, ref spacing, ref endSpacing,
                XYZ.BasisX, XYZ.BasisX.Negate(), out double calculatedDgl, out double calculatedDgr);

            // The layout's own ends, 0 and 10, are dropped so that only the inner points are
            // compared.
            Assert.Equal(inner, points.Select(p => p.P.X).Where(x => x > 0 && x < 10).OrderBy(x => x));
            Assert.Equal((dgl, dgr), (calculatedDgl, calculatedDgr));
        }

        [Fact]
        public void Stud_spacing_is_made_to_divide_the_length_evenly()
        {
            // A length of 2, shorter than the spacing of 3, stays one piece of 2.
            Assert.Equal(2.5, LayoutSplitUtils.RecalculateStudSpacing(10, 3));
            Assert.Equal(2, LayoutSplitUtils.RecalculateStudSpacing(2, 3));
            // 9.00001 / 3 rounds to 3 whole spacings, so no fourth piece is added for the hair left over.
            Assert.Equal(9.00001 / 3, LayoutSplitUtils.RecalculateStudSpacing(9.00001, 3), 9);
        }

        [Theory]
        [InlineData(SpacingType.Start, false, 1, 3)]
        [InlineData(SpacingType.End, false, 3, 1)]
        [InlineData(SpacingType.Both, false, 1, 1)]
        [InlineData(SpacingType.Start, true, 5, 5)]
        public void End_distances_are_worked_out_from_the_end_spacing(SpacingType type, bool allowBigger, double dgl, double dgr)
        {
            // Length 10, spacing 3, and end spacing 1, or 5 when allowBigger is set. For Start, 1
            // plus three spacings of 3 leaves 3 for the right side. With allowBigger both sides
            // come out 5, and together they fill the full 10.
            LayoutSplitUtils.RecalculateDGLandDGR(type, 10, 3, allowBigger ? 5 : 1, out double newDgl, out double newDgr, allowBigger);

            Assert.Equal((dgl, dgr), (newDgl, newDgr));
        }
    }
}
