/*
 * Brings a freshly loaded repository of smart details configurations up to date. Each
 * configuration's rules were already migrated while the repository loaded; what is left is the
 * groups: a configuration may name groups that the list of available groups of its type does not
 * hold yet, and those are added to it.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model
{
    public static class SmartDetailsRepositoryMigrator
    {
        /// <summary>
        /// The document is not read: the groups live in the configuration files alone.
        /// </summary>
        public static void Migrate(SmartDetailsConfigurationRepository repo, SmartDetailsConfigurationType configType, Document doc)
        {
            if (repo == null)
                return;
            var syncer = new ConfigurationGroupSyncer(configType);
            foreach (var configuration in repo.GetConfigBaseInfo())
                syncer.SyncAvailableGroups(configuration.ConfigurationGroup);
        }
    }
}
