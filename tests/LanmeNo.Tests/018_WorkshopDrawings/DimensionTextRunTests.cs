using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.WorkshopDrawings.Dimensioning.Text;
using Xunit;

namespace LanmeNo.Tests.WorkshopDrawings
{
    /// <summary>
    /// Text boxes of dimension segments in a plan view (right along X, up along Y): each box is
    /// 1 ft high and as wide as given, its bottom edge centred on the segment origin.
    /// </summary>
    public class DimensionTextRunTests
    {
        private static readonly FrameVectorBase PlanView = FrameVectorBase.Create(XYZ.BasisZ, XYZ.BasisX, XYZ.BasisY);

        private static DimensionSegmentAndBox Segment(double x, double width, double bottom = 0)
        {
            var points = new List<XYZ> { new XYZ(x - width / 2, bottom, 0), new XYZ(x + width / 2, bottom, 0), new XYZ(x + width / 2, bottom + 1, 0), new XYZ(x - width / 2, bottom + 1, 0) };
            return new DimensionSegmentAndBox(new DimensionSegment { Origin = new XYZ(x, 0, 0) }, new PointsAndTransform(points, PlanView)) { TextWidth = width };
        }

        [Fact]
        public void Overlapping_texts_join_a_run_laid_out_end_to_end_around_the_middle_of_their_segments()
        {
            var run = new DimensionIntersectingTextRun(Segment(0, 2));
            var overlapping = Segment(1.5, 3);
            var apart = Segment(10, 1);

            Assert.True(run.IsIntersecting(overlapping));
            run.Add(overlapping);
            // Only the run's last text is compared: the far text misses it.
            Assert.False(run.IsIntersecting(apart));
            Assert.True(run.IsValid());
            Assert.Equal(5, run.GetUncompressedLength(), 9);
            Assert.True(run.GetCompressedLineCenter().IsAlmostEqualTo(new XYZ(0.75, 0, 0)));
        }

        [Fact]
        public void Boxes_that_only_touch_intersect_and_the_gap_between_stacked_boxes_is_measured_up_the_view()
        {
            Assert.True(Segment(0, 2).Box.IsIntersecting(Segment(2, 2).Box));

            var lower = Segment(0, 2).Box;
            Assert.False(lower.IsIntersecting(Segment(0, 2, 1.2).Box, out double gap));
            Assert.Equal(0.2, gap, 9);
        }
    }
}
