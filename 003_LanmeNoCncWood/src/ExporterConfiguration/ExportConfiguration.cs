/*
 * A CNC export configuration, chosen by name for an export and kept as one XML file in the
 * configurations folder: its name and identity, the document it is applied to, and the switches
 * the writers read (skipping filtered-out or unmarked elements, the part name and number in the
 * marking text with its suffix, the origin point taken from the bottom plane).
 */
using System.Xml.Serialization;
using LanmeNo.ElementExtentions;
using LanmeNo.Wpf.Extensions.Base;

namespace LanmeNo.CncWood.ExporterConfiguration
{
    public partial class ExportConfiguration : BindableBase
    {
        public string ConfigurationName { get; set; } = "";

        public string GUID { get; set; } = System.Guid.NewGuid().ToString();

        public bool IsPredefinedConfig { get; set; }

        /// <summary>The document the configuration is applied to; not saved with it.</summary>
        [XmlIgnore]
        public DocumentContainer DocH { get; set; }

        public bool AutomaticallySkipFilteredOutElements { get; set; }

        public bool AutomaticallySkipNotMarkedElements { get; set; }

        public bool IncludeCNCPartName { get; set; }

        public bool IncludeCNCPartNumber { get; set; }

        public string MarkingSufix { get; set; } = "";

        public bool IsOriginPointByPointsOnBottomPlane { get; set; }
    }
}
