/*
 * The parts of an export configuration that are kept in their own setting classes (the frame's
 * elements, the assembly station, the details export, the linked advanced configuration and the
 * export destination), and its saving: one XML file a configuration in the configurations
 * folder, with a folder of the same name (spaces left out) for the configurations chosen with it.
 */
using System.IO;
using LanmeNo.CncUtils.ExportDestination.Model;
using LanmeNo.CncWood.ExporterConfiguration.AdvancedSettingsSelection;
using LanmeNo.CncWood.ExporterConfiguration.AssemblyStation;
using LanmeNo.CncWood.ExporterConfiguration.DetailsExport;
using LanmeNo.CncWood.ExporterConfiguration.ExportedFrameSetup;
using LanmeNo.Utilities.AppDomainUtils;

namespace LanmeNo.CncWood.ExporterConfiguration
{
    public partial class ExportConfiguration
    {
        public FrameElementsConfiguration FrameElementsConfig { get; set; } = new FrameElementsConfiguration();

        public AssemblyStationConfiguration AssemblyStationConfig { get; set; } = new AssemblyStationConfiguration();

        public DetailExportSettings DetailsExportSetup { get; set; } = new DetailExportSettings();

        /// <summary>The advanced configuration chosen by name for this one; null when none was chosen.</summary>
        public AdvancedConfigSettings LinkedAdvancedConfig { get; set; }

        public CncExportDestinationConfiguration ExportPersistanceLocation { get; set; }

        /// <summary>The folder of the configurations chosen with this one, named after it without spaces.</summary>
        public string GetDirectoryByConfigName() =>
            Path.Combine(ExportConfigRepository.GetPath(), ConfigurationName.Replace(" ", ""));

        /// <summary>Writes the configuration to name.xml in the configurations folder, or to its own name's file when no name is given.</summary>
        public void Persist(string name)
        {
            var path = ExportConfigRepository.GetPath();
            Directory.CreateDirectory(path);
            var fileName = (string.IsNullOrWhiteSpace(name) ? ConfigurationName : name) + ".xml";
            ApplicationData.SerializeXmlWithPath(this, Path.Combine(path, fileName));
        }
    }
}
