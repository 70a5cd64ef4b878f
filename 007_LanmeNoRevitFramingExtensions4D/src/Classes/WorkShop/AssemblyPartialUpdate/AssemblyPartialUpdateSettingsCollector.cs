using System.Collections.Generic;
using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.Managers;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.AssemblyPartialUpdate
{
    /// <summary>Collects the partial update settings for the workshop configurations of the assemblies to update.</summary>
    public static class AssemblyPartialUpdateSettingsCollector
    {
        /// <summary>
        /// Gives each distinct configuration its settings (everything redone, as no settings window is
        /// part of this code); false when there is no configuration to update.
        /// </summary>
        public static bool TryCollect(List<DefaultWorkShopmanager> configurations, out PartialUpdateSettingsByConfiguration settings)
        {
            settings = new PartialUpdateSettingsByConfiguration();
            foreach (DefaultWorkShopmanager configuration in (configurations ?? new List<DefaultWorkShopmanager>()).Where(x => x != null))
            {
                if (!settings.SettingsByConfigurationName.ContainsKey(configuration.ConfigurationName ?? ""))
                    settings.SettingsByConfigurationName.Add(configuration.ConfigurationName ?? "", new AssemblyPartialUpdateSettings());
            }

            return settings.SettingsByConfigurationName.Any();
        }
    }
}
