/*
 * A numbering setup: the numbering steps it runs and the sort mark configurations it applies to
 * structural framing, structural connections, frame hosts and parts, read from the linked folder.
 */
using LanmeNo.Repository.Configuration;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Mark.Numbering
{
    public class NumberingSetupConfiguration : IXmlConfiguration
    {
        public string ConfigurationName { get; set; }

        public string GUID { get; set; }

        public bool IsPedefinedConfig { get; set; }

        public SortAndNumberingSteps SortAndNumbering { get; set; } = new SortAndNumberingSteps();

        public SortElementsBySortMarkConfiguration SortStrFamings { get; set; } = new SortElementsBySortMarkConfiguration();

        public SortElementsBySortMarkConfiguration SortStrConnections { get; set; } = new SortElementsBySortMarkConfiguration();

        public SortElementsBySortMarkConfiguration SortFrameHosts { get; set; } = new SortElementsBySortMarkConfiguration();

        public SortElementsBySortMarkConfiguration SortParts { get; set; } = new SortElementsBySortMarkConfiguration();

        public SortMarkLink LinkToSortMark { get; set; } = new SortMarkLink();
    }
}
