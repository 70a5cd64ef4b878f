/*
 * Tests MepCurveUtils and the dictionary that tracks split pipe pieces. The tests cover gathering
 * pipe sizes from a pipe type's segment rules, mapping the preferred junction type, finding which
 * split piece of a pipe lies at a point, and stretching a pipe to a point. Segments and pipe types
 * are added to the document as elements so that routing rules can refer to them by id.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using LanmeNo.MepUtils;
using LanmeNo.MepUtils.StorageClasses;
using Xunit;
using static LanmeNo.Tests.MepUtils.MepRun;

namespace LanmeNo.Tests.MepUtils
{
    public class MepCurveTests
    {
        /// <summary>
        /// Adds the Segment to the document before sizing it so its Id is valid for a
        /// RoutingPreferenceRule; each nominal diameter becomes one MEPSize that uses that diameter
        /// for all three of its size values.
        /// </summary>
        private static Segment SegmentOf(Document doc, params double[] nominalDiameters)
        {
            var segment = doc.AddElement(new Segment());
            foreach (var d in nominalDiameters)
                segment.AddSize(new MEPSize(d, d, d, true, true));
            return segment;
        }

        [Fact]
        public void Pipe_sizes_of_all_segments_come_sorted_without_repeats()
        {
            var doc = new Document();
            var pipeType = doc.AddElement(new PipeType());
            var rules = pipeType.RoutingPreferenceManager;
            rules.AddRule(RoutingPreferenceRuleGroupType.Segments, new RoutingPreferenceRule(SegmentOf(doc, 0.3, 0.1).Id, ""));
            // 0.1000000001 is near-equal to the first segment's 0.1, and the expected result holds
            // one 0.1: sizes from all segments are merged, near-duplicates kept once, and the rest
            // sorted ascending.
            rules.AddRule(RoutingPreferenceRuleGroupType.Segments, new RoutingPreferenceRule(SegmentOf(doc, 0.1000000001, 0.2).Id, ""));

            var sizes = MepCurveUtils.GetMepSizes(pipeType);

            Assert.Equal(new[] { 0.1, 0.2, 0.3 }, sizes.Select(s => s.NominalDiameter));
        }

        [Fact]
        public void Preferred_junction_maps_tap_and_falls_back_to_tee()
        {
            var pipeType = new PipeType();
            pipeType.RoutingPreferenceManager.PreferredJunctionType = PreferredJunctionType.Tap;

            Assert.Equal(JunctionType.Tap, MepCurveUtils.GetPreferredJunctionType(pipeType));
            // A null pipe type falls back to Tee instead of throwing.
            Assert.Equal(JunctionType.Tee, MepCurveUtils.GetPreferredJunctionType(null));
        }

        [Fact]
        public void Split_pieces_are_found_by_point_under_their_original()
        {
            var doc = new Document();
            var original = NewPipe(doc, P(0), P(10));
            var piece = NewPipe(doc, P(5), P(10));
            var other = NewPipe(doc, P(0, 5), P(10, 5));
            // Both curves start out as their own only piece under their UniqueId; piece, spanning
            // 5 to 10, is then recorded under the original's id.
            var split = new MepCurvesAndLocationSplidDataDictionary(new List<MEPCurve> { original, other });
            split.AddNewSplitPartByOriginalGuid(original.UniqueId, piece);

            // P(7) lies on both the original's line and the piece, and the piece is returned; P(2)
            // lies only on the original; a point off the line at y = 1, or an id that was never
            // added, gives null.
            Assert.Same(piece, split.GetPipeForSplitByOriginalPipeGuidAndPoint(original.UniqueId, P(7)).MepCurve);
            Assert.Same(original, split.GetPipeForSplitByOriginalPipeGuidAndPoint(original.UniqueId, P(2)).MepCurve);
            Assert.Null(split.GetPipeForSplitByOriginalPipeGuidAndPoint(original.UniqueId, P(7, 1)));
            Assert.Null(split.GetPipeForSplitByOriginalPipeGuidAndPoint("unknown", P(7)));
        }

        [Fact]
        public void Stretching_moves_the_pipe_end_nearer_the_point()
        {
            var doc = new Document();
            var pipe = NewPipe(doc, P(0), P(10));

            // The end nearer the point moves: P(12) is 2 from the end at 10 and 12 from the start,
            // so the start stays at 0 and the end becomes 12.
            MepCurveUtils.StrechPipe(pipe, P(12));

            var line = ((LocationCurve)pipe.Location).Curve;
            Assert.True(line.GetEndPoint(0).IsAlmostEqualTo(P(0)) && line.GetEndPoint(1).IsAlmostEqualTo(P(12)));
        }
    }
}
