/*
 * The sheathing blocked area settings of an advanced configuration: whether blocked areas are made,
 * whether those around a closed loop merge into one, and one item for each kind of edge.
 */
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public class SheetingBlockedAreaConfig
    {
        public bool Perform { get; set; }

        public bool MergeCloseLoopBlockedAreas { get; set; }

        public List<SheetingBlockedAreaConfigItem> ConfigItems { get; set; } = new List<SheetingBlockedAreaConfigItem>();

        /// <summary>Adds an item of no width for each kind of edge the list lacks.</summary>
        public void AddMissingConfigItems()
        {
            foreach (var type in new[] { SheetingTrimmingType.OpeningEdges_Nr1, SheetingTrimmingType.SheetingEnds_Nr2, SheetingTrimmingType.SheetingSides_Nr3,
                SheetingTrimmingType.SheetingHoles_Nr4, SheetingTrimmingType.SheetingHoles_Nr5, SheetingTrimmingType.InternalSheatingEdges_Nr6 })
            {
                if (!ConfigItems.Any(x => x.TrimmingType == type))
                {
                    ConfigItems.Add(new SheetingBlockedAreaConfigItem { TrimmingType = type });
                }
            }
        }
    }
}
