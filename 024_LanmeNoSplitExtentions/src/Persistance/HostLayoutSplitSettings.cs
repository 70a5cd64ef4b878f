/*
 * The settings of a host face split: the main split into regions and the split of each region
 * into panels. Dupblicate gives an independent copy (the panels keep the settings that made them).
 */
using LanmeNo.Utilities.SerializationUtils;

namespace LanmeNo.SplitExtentions.Persistance
{
    public class HostLayoutSplitSettings
    {
        public MainLayoutSplitSettings MainSplit { get; set; } = new MainLayoutSplitSettings();

        public PanelLayoutSplitSettings PanelSplit { get; set; } = new PanelLayoutSplitSettings();

        public HostLayoutSplitSettings Dupblicate() =>
            (HostLayoutSplitSettings)Serializer.DeserializeXml(typeof(HostLayoutSplitSettings), Serializer.SerializeXml(this), true);
    }
}
