/*
 * A block of additional vertical members placed on a frame (AdditionalVerticalBlockManager.Blocks):
 * its block and lock settings, the stud it is measured from and the segment holding its beams.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock
{
    public class AdditionalVerticalBlock : IVerticalBlock
    {
        public AdditionalVerticalBlockSettings Settings { get; set; } = new AdditionalVerticalBlockSettings();

        public LineBeamAndSegmentUID StartSegment { get; set; }

        public FrameSegment CreatedSegment { get; set; }

        /// <summary>The start stud's line as it stands now (its beam's location), else as it was kept.</summary>
        public Line GetStartSegmentLine(Document doc, TotalFrame frame)
        {
            StartSegment?.GetSegmentBeamAndRefreshInfo(doc, frame);
            return StartSegment?.SegmentLine;
        }
    }
}
