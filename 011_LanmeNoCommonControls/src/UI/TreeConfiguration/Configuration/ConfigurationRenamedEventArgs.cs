/*
 * Raised by a GenericConfigManager when a configuration was renamed: its GUID and its new name.
 */
using System;

namespace LanmeNo.CommonControls.UI.TreeConfiguration.Configuration
{
    public class ConfigurationRenamedEventArgs : EventArgs
    {
        public ConfigurationRenamedEventArgs(string configurationId, string configurationName)
        {
            ConfigurationId = configurationId;
            ConfigurationName = configurationName;
        }

        public string ConfigurationId { get; }

        public string ConfigurationName { get; }
    }
}
