/*
 * A framing configuration an override links to: its configuration type and the configuration of
 * that type (by GUID, with its name as it was chosen).
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.Model
{
    public class FinkedFramingConfiguration
    {
        public ConfigurationType FrameConfigurationType { get; set; } = ConfigurationType.Wood;

        public string ConfigurationGuid { get; set; } = string.Empty;

        public string ConfigurationName { get; set; } = string.Empty;
    }
}
