/*
 * Raised by a GenericConfigManager when a configuration was deleted: its GUID.
 */
using System;

namespace LanmeNo.CommonControls.UI.TreeConfiguration.Configuration
{
    public class ConfigurationDeletedEventArgs : EventArgs
    {
        public ConfigurationDeletedEventArgs(string configurationId)
        {
            ConfigurationId = configurationId;
        }

        public string ConfigurationId { get; }
    }
}
