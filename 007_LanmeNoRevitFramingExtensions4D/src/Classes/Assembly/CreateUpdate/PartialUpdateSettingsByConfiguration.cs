using System.Collections.Generic;

using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.AssemblyPartialUpdate;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate
{
    /// <summary>The partial update settings chosen for each workshop configuration, by configuration name.</summary>
    public class PartialUpdateSettingsByConfiguration
    {
        public Dictionary<string, AssemblyPartialUpdateSettings> SettingsByConfigurationName { get; } =
            new Dictionary<string, AssemblyPartialUpdateSettings>();

        /// <summary>The settings for the configuration, or null when none were chosen for it.</summary>
        public AssemblyPartialUpdateSettings Get(string configurationName)
        {
            return configurationName != null && SettingsByConfigurationName.TryGetValue(configurationName, out var settings) ? settings : null;
        }
    }
}
