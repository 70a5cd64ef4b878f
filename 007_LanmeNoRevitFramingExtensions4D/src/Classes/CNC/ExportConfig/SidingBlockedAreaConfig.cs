/*
 * The siding blocked area settings of an advanced configuration: whether blocked areas are made,
 * whether the areas around an opening trimmed on all four edges merge into one closed loop, and
 * one item for each edge kind (an edge kind the file read back lacks gets an item of width 0).
 */
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public class SidingBlockedAreaConfig
    {
        public bool Perform { get; set; }

        public bool MergeCloseLoopBlockedAreas { get; set; }

        public List<SidingBlockedAreaConfigItem> ConfigItems { get; set; } = new List<SidingBlockedAreaConfigItem>();

        public SidingBlockedAreaConfigItem GetConfig(SidingTrimmingType type)
        {
            var item = ConfigItems.Find(x => x.Type == type);
            if (item == null)
            {
                item = new SidingBlockedAreaConfigItem { Type = type };
                ConfigItems.Add(item);
            }
            return item;
        }
    }
}
