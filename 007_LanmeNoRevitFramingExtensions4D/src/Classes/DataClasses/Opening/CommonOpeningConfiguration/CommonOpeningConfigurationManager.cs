/*
 * Whether openings take a common opening configuration (one set of opening configurations shared
 * by all framing configurations, switched on in the tool settings), and the configuration data
 * a frame's openings are looked up with.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.CommonOpeningConfiguration
{
    public partial class CommonOpeningConfigurationManager
    {
        public static bool EnableCommonOpeningConfigurations { get; set; }

        /// <summary>
        /// The data of the frame's configuration (by its GUID and name, the initial configuration's
        /// name when it has none) for the given opening kind; with common opening configurations
        /// switched on it also names the common configuration the frame's configuration points at.
        /// </summary>
        public static FrameConfigurationData GetFrameConfigurationData(FrameConfigurationInfo configurationInfo, string guid, string initialConfigurationName,
            ConfigurationType ct, BearingType bearingType, WallOpeningType openingsType)
        {
            string name = string.IsNullOrWhiteSpace(configurationInfo?.ConfigurationName) ? initialConfigurationName : configurationInfo.ConfigurationName;
            FrameConfigurationData data = new FrameConfigurationData(guid, name, ct, bearingType, openingsType);
            if (EnableCommonOpeningConfigurations && configurationInfo?.CommonOpeningConfiguration != null)
            {
                data.CommonOpeningConfig = configurationInfo.CommonOpeningConfiguration;
            }

            return data;
        }
    }
}
