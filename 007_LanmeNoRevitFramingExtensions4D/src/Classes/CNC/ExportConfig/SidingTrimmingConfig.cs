/*
 * The siding trimming settings of an advanced configuration: one item for each edge kind
 * (SidingTrimmingType); an edge kind the file read back lacks gets an item that trims nothing.
 */
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public class SidingTrimmingConfig
    {
        public List<SidingTrimmingConfigItem> ConfigItems { get; set; } = new List<SidingTrimmingConfigItem>();

        public SidingTrimmingConfigItem GetConfig(SidingTrimmingType type)
        {
            var item = ConfigItems.Find(x => x.Type == type);
            if (item == null)
            {
                item = new SidingTrimmingConfigItem { Type = type };
                ConfigItems.Add(item);
            }
            return item;
        }
    }
}
