/*
 * The view models the export configuration window shows for an export configuration: the choice of
 * its element marking configuration and of its linked advanced configuration. They are made when
 * the configuration is shown and are not saved with it.
 */
using System.Xml.Serialization;
using LanmeNo.CncWood.ExporterConfiguration.AdvancedSettingsSelection;
using LanmeNo.CncWood.ExporterConfiguration.ElementMarking;

namespace LanmeNo.CncWood.ExporterConfiguration
{
    public partial class ExportConfiguration
    {
        [XmlIgnore]
        public ElementMarkingConfigSelectionViewModel ElementMarkingVM { get; set; }

        [XmlIgnore]
        public AdvancedConfigSelectionViewModel AdvancedConfigSelectionVM { get; set; }
    }
}
