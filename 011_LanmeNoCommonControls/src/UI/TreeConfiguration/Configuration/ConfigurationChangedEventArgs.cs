/*
 * Raised by a GenericConfigManager when another configuration is selected: the configuration now
 * shown.
 */
using System;

namespace LanmeNo.CommonControls.UI.TreeConfiguration.Configuration
{
    public class ConfigurationChangedEventArgs<T> : EventArgs
    {
        public ConfigurationChangedEventArgs(T configVm)
        {
            ConfigVm = configVm;
        }

        public T ConfigVm { get; }
    }
}
