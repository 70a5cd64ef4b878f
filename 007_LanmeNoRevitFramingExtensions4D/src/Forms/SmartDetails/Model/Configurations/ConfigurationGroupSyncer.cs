/*
 * Copies groups found in a configuration into the shared store of available groups for one
 * configuration type. The store is picked once in the constructor from the type, and each group is
 * saved only when IsEqualTo matches none of the stored groups.
 */
using System.Linq;
using LanmeNo.Repository.Repositories.Interfaces;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations
{
    /// <summary>
    /// This class is used to sync the available groups to configurations
    /// </summary>
    public class ConfigurationGroupSyncer
    {
        private readonly IRepositoryWithMaybe<ConfigurationGroupItem> _availableGroupsRepository;
        public ConfigurationGroupSyncer(SmartDetailsConfigurationType configType)
        {
            _availableGroupsRepository = ConfigurationsGroupRepository.GetRepository(configType);
        }
        public void SyncAvailableGroups(ConfigurationGroup configurationGroup)
        {
            try
            {
                if (configurationGroup?.Groups?.Any() == true)
                {
                    foreach (var group in configurationGroup.Groups)
                    {
                        // Get() is called again for every group rather than once before the loop.
                        // Any exception from Get or Save is swallowed, and the remaining groups
                        // are skipped.
                        if (_availableGroupsRepository.Get().All(existing => !existing.IsEqualTo(group)))
                        {
                            _availableGroupsRepository.Save(group);
                        }
                    }    
                }
            }
            catch
            {
                // ignored
            }
            
        }
    }
}
