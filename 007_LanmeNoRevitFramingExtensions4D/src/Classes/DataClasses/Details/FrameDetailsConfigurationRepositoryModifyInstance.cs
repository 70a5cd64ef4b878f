/*
 * Supplies the configuration window with the stored frame-detail configurations plus the one taken
 * from a single existing frame. The instance configuration is held from construction. Whenever the
 * base repository hands over the configurations it has read, the override swaps any stored entry
 * of the same name for that instance and prepares each entry's additional-detail tabs.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.CollectionExtensions;
using LanmeNo.Repository.Common;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Details
{
    public class FrameDetailsConfigurationRepositoryModifyInstance : FrameDetailsConfigurationRepository
    {
        private FrameDetailsConfiguration _frameDetailsConfiguration;

        public FrameDetailsConfigurationRepositoryModifyInstance(FrameDetailsConfiguration instanceConfiguration)
        {
            _frameDetailsConfiguration = instanceConfiguration;
        }

        /// <summary>
        /// Init runs before CheckIfAnyAvailable, so callers receive a repository the base class has
        /// already prepared.
        /// </summary>
        public static FrameDetailsConfigurationRepositoryModifyInstance GetRepository(FrameDetailsConfiguration instanceConfiguration)
        {
            var repo = new FrameDetailsConfigurationRepositoryModifyInstance(instanceConfiguration);
            repo.Init();
            repo.CheckIfAnyAvailable();
            return repo;
        }

        protected override IEnumerable<DeserializedObjectFromFile<FrameDetailsConfiguration>> OnAllConfigurationsWasReadFromRepository(IEnumerable<DeserializedObjectFromFile<FrameDetailsConfiguration>> configs)
        {
            if (configs != null)
            {
                // Example: stored "A" and "B" with instance "B" gives "A" followed by the instance
                // "B", which carries an empty file path.
                configs = configs.Where(x => x.Item.ConfigurationName != _frameDetailsConfiguration.ConfigurationName).
                    Concat(new[] { new DeserializedObjectFromFile<FrameDetailsConfiguration>(_frameDetailsConfiguration, "") });


                try
                {
                    configs.ForEachExt(x =>
                        {
                            x.Item?.AdditionalDetails?.InitAdditionalTabs(x.Item?.DetailsOnStud);
                        }
                    );
                }
                catch
                {
                }
            }

            return configs;
        }
    }
}
