/*
 * How one kind of plate (top, bottom, top cover or bottom pad) of a frame is split and shortened or
 * lengthened at a join: one entry for each item of the plate block, in the block's order. Synch
 * keeps the entries in step with the block when its items change. Written from TJoinPanelSplitter,
 * FramePanelsMigrator, PlateSplitFromFrameEnds and the plate split settings view.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Split.PlateSplitFromFrameEnds;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Split
{
    public class PlateSplitShortenSettings
    {
        public List<FrameJoinSplitData> PlateSplitData { get; set; } = new List<FrameJoinSplitData>();

        /// <summary>Whether any plate of the block is split at a stud from the end.</summary>
        public bool HasActiveSplits()
        {
            return PlateSplitData != null && PlateSplitData.Any(x => x.HasSplitAndValidStudNumber());
        }

        /// <summary>
        /// One entry for each item of the block: the entries of existing items are kept by position,
        /// new items get default entries and entries past the last item are dropped.
        /// </summary>
        public void Synch(CustomConnectionBase block)
        {
            var count = block?.Definition?.Items?.Count ?? 0;
            PlateSplitData ??= new List<FrameJoinSplitData>();
            while (PlateSplitData.Count < count)
            {
                PlateSplitData.Add(new FrameJoinSplitData { PlateRowNumber = PlateSplitData.Count });
            }
            if (PlateSplitData.Count > count)
            {
                PlateSplitData.RemoveRange(count, PlateSplitData.Count - count);
            }
        }
    }
}
