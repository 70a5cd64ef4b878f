/*
 * Spreads overlapping texts of a multi-segment dimension along its line. MoveOutOverlaidText reads
 * the per-dimension text info once and builds a box for each segment in segment order. It then
 * groups consecutive overlapping boxes into runs and rewrites TextPosition for each adjustable
 * segment in a run. Segments are laid end to end around the run's centre and raised by alternating
 * multiples of their text height, so neighbours are staggered. Setting TextPosition changes the
 * document.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.WorkshopDrawings.Dimensioning.Text
{
    public class DimensionTextAdjuster
    {

        public void MoveOutOverlaidText(Dimension dim)
        {
            // Every exception is swallowed, so texts moved before a failure stay moved.
            try
            {
                if (dim != null)
                {
                    TextWidthInRevitUtils.DimensionTextInfo dimInfo = TextWidthInRevitUtils.GetDimensionInfo(dim);
                    var segmentBoxes = GetSegmentBoxes(dim, dimInfo);
                    var intsectedRuns = GetIntersectedRuns(segmentBoxes);
                    foreach (var run in intsectedRuns)
                    {
                        MoveOutTextInRun(run, dimInfo);
                    }

                }
            }
            catch 
            {
            } 
        }

        private void MoveOutTextInRun(DimensionIntersectingTextRun run, TextWidthInRevitUtils.DimensionTextInfo dimInfo)
        {
            // The start point lies half the run's total width before the centre. With widths 2, 3
            // and 1 around 0, the start is -3 and the texts are centred at -2, 0.5 and 2.5.
            XYZ previousMoveOut = run.GetCompressedLineCenter() - dimInfo.DimensionVector * run.SegmentsInRun.Where(x => x.Segment.IsTextPositionAdjustable()).Sum(x => x.TextWidth) / 2;
            // Swapping after each item gives upward offsets of 1, 1.5, 1, 1.5 times each item's
            // TextHeight.
            double previous = 1.5;
            double current = 1;
            // Segments whose text cannot be moved are skipped and take up no width in the layout.
            foreach (var item in run.SegmentsInRun.Where(x => x.Segment.IsTextPositionAdjustable()))
            {
                item.Segment.TextPosition = previousMoveOut + dimInfo.DimensionVector * item.TextWidth / 2;
                item.Segment.TextPosition += dimInfo.TextUpVector * item.TextHeight * current;
                previousMoveOut += dimInfo.DimensionVector * item.TextWidth;
                SwapUtills.Swap(ref current, ref previous);
            }
        }


        private List<DimensionIntersectingTextRun> GetIntersectedRuns(
            List<DimensionSegmentAndBox> boxes) 
        {
            var runsList = new List<DimensionIntersectingTextRun>();

            // With fewer than two boxes nothing can overlap, so the result is empty.
            if (boxes != null && boxes.Count > 1)
            {
                DimensionIntersectingTextRun currentIntersectingTextRun = new DimensionIntersectingTextRun(boxes[0]);
                for (int i = 1; i < boxes.Count; i++)
                {
                    var current = boxes[i];
                    // A box that misses the run's last member closes the run, even if it overlaps
                    // an earlier member.
                    if (currentIntersectingTextRun.IsIntersecting(current))
                    {
                        currentIntersectingTextRun.Add(current);
                    }
                    else
                    {
                        // Single-segment runs are dropped.
                        if (currentIntersectingTextRun.IsValid())
                        {
                            runsList.Add(currentIntersectingTextRun);
                        }

                        currentIntersectingTextRun = new DimensionIntersectingTextRun(current);
                    }
                }
                // The loop only stores a run when a break follows it, so the last run is checked
                // here.
                if (currentIntersectingTextRun.IsValid())
                {
                    runsList.Add(currentIntersectingTextRun);
                }
            }

            return runsList;
        }

        private List<DimensionSegmentAndBox> GetSegmentBoxes(Dimension dim,TextWidthInRevitUtils.DimensionTextInfo dimInfo)
        {
            var result = new List<DimensionSegmentAndBox>();
            if (dim?.Segments != null)
            {
                foreach (DimensionSegment dimSegment in dim.Segments)
                {
                    // The order of dim.Segments is kept, so runs join neighbours along the
                    // dimension.
                    result.Add(GetSegmentBox(dimSegment,dimInfo));
                }
            }
            return result;
        }

        private DimensionSegmentAndBox GetSegmentBox(DimensionSegment dimSegment, TextWidthInRevitUtils.DimensionTextInfo dimInfo)
        {
            return TextWidthInRevitUtils.GetBox(dimSegment, dimInfo);
        }
    }
}
