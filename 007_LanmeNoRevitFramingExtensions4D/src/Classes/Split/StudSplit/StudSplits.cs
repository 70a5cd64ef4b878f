/*
 * The splits set on a frame's studs, and the settings new ones start from. Written from its callers
 * (StudSplitUiService, VerticalFreeNoggingsFromHorSplitter).
 */
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Split.StudSplit
{
    public class StudSplits
    {
        public List<StudSplitInfo> Splits { get; set; } = new List<StudSplitInfo>();

        public StudSplitSettings DefaultSplitSettings { get; set; } = new StudSplitSettings();

        /// <summary>
        /// Drops every split of the stud (its segment and the number of the beam in it).
        /// </summary>
        public void RemoveAllSplitsForOriginalStud(string studSegmentUid, string beamNumberInSegment)
        {
            Splits.RemoveAll(x => x.StudSegmentUid == studSegmentUid
                && (x.BeamNumberInSegment ?? "0") == (string.IsNullOrWhiteSpace(beamNumberInSegment) ? "0" : beamNumberInSegment));
        }
    }
}
