/*
 * One split of a stud: the stud (its vertical segment and the number of the beam in it) and the
 * split's settings (where the cut lies, the gap). A split whose offset was taken from a picked
 * element is measured again when the split is made. Written from its callers
 * (VerticalFreeNoggingsFromHorSplitter, StudSplits).
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Split.StudSplit
{
    public class StudSplitInfo
    {
        public string StudSegmentUid { get; set; }

        public string BeamNumberInSegment { get; set; } = "0";

        public StudSplitSettings SplitSettings { get; set; } = new StudSplitSettings();

        public VerticalFrameSegment GetSegmentToSplit(TotalFrame frame, Document doc)
        {
            return frame?.FindVerticalSegmentBySegmentUid(doc, StudSegmentUid, true, true,
                string.IsNullOrWhiteSpace(BeamNumberInSegment) ? "0" : BeamNumberInSegment);
        }

        public bool NeedsToRecalculateOffsetWhenCreating() => SplitSettings != null && SplitSettings.OffsetFromSelectedElement != 0;
    }
}
