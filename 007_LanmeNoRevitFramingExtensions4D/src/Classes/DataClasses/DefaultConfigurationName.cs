/*
 * The name of the default framing configuration. It is kept as the default-name record of the
 * framing configurations' folder, the record the framing repository reads to pick its default, so
 * a name persisted here becomes the repository's default. GetCurrentConfig returns the
 * repository's default configuration.
 */
using Autodesk.Revit.DB;
using LanmeNo.Repository.Configuration;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.XmlConfigurations;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    public class DefaultConfigurationName
    {
        public string ConfigurationName { get; set; } = "";

        public static DefaultConfigurationName GetConfig()
        {
            var stored = DefaultConfigurationNameProvider.GetDefaultConfigInfo(WallPlusConfigRepository.GetConfigurationsRepositoryPath());
            return new DefaultConfigurationName { ConfigurationName = stored.ConfigurationName };
        }

        /// <summary>
        /// A non-empty name replaces ConfigurationName before it is written.
        /// </summary>
        public void Persist(Document doc, string name)
        {
            if (!string.IsNullOrWhiteSpace(name))
            {
                ConfigurationName = name;
            }

            var stored = DefaultConfigurationNameProvider.GetDefaultConfigInfo(WallPlusConfigRepository.GetConfigurationsRepositoryPath());
            stored.ConfigurationName = ConfigurationName;
            stored.Persist();
        }

        public static DefaultFrameInfo GetCurrentConfig()
        {
            return WallPlusConfigRepository.GetConfigurationsRepository().GetDefaultConfig()?.Item;
        }
    }
}
