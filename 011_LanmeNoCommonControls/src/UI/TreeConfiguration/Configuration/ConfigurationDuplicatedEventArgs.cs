/*
 * Raised by a GenericConfigManager when a configuration was saved under a new name: the GUID of the
 * copy.
 */
using System;

namespace LanmeNo.CommonControls.UI.TreeConfiguration.Configuration
{
    public class ConfigurationDuplicatedEventArgs : EventArgs
    {
        public ConfigurationDuplicatedEventArgs(string configurationId)
        {
            ConfigurationId = configurationId;
        }

        public string ConfigurationId { get; }
    }
}
