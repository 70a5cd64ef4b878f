/*
 * Keeps the in-memory list of named selection-filter rule sets in step with a file-backed
 * repository. The constructor loads every stored set and, when none exist, adds an unsaved set
 * named "Default", so the list is never empty after construction. New sets live only in memory
 * until SaveConfiguration is called with their id. DeleteConfiguration removes a set from both the
 * list and the repository.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Selection.ByFilter
{
    
    public class ConfigurationsManager
    {
        /// <summary>
        /// The property cannot be reassigned, but callers can still change the list's contents.
        /// </summary>
        public List<SelectionFilterRulesConfiguration> Configurations { get; } =  new List<SelectionFilterRulesConfiguration>();
        private readonly LanmeNo.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories.ConfigurationFileRepository<SelectionFilterRulesConfiguration> _filterConfigurationsRepository;
        
        public ConfigurationsManager()
        {
            var fullPathToConfigurations = Utils.ConfigurationRepositoryPathUtils.GetOrCreatePathToSelectionFiltersConfigurations();
            _filterConfigurationsRepository =
                new LanmeNo.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories.ConfigurationFileRepository<SelectionFilterRulesConfiguration>(fullPathToConfigurations);
            Configurations.AddRange(_filterConfigurationsRepository.Get());
            // Loaded sets take precedence, so the default set is created only when the repository
            // returned nothing.
            if (Configurations.Any())
            {
                return;
            }
            var defaultConfigurationTemplate = new SelectionFilterRulesConfiguration
            {
                Name = "Default",
                Id = Guid.NewGuid()
            };
            Configurations.Add(defaultConfigurationTemplate);
        }

        public void SaveConfiguration(string configurationId)
        {
            if (string.IsNullOrEmpty(configurationId))
            {
                return;
            }

            // The match uses the Guid's default string form, which is lowercase with hyphens. An
            // id given in braces or uppercase matches nothing, and the call does nothing.
            var configuration = Configurations.FirstOrDefault(configuration =>
                configuration.Id.ToString() == configurationId);
            if (configuration != null)
            {
                _filterConfigurationsRepository.Save(configuration);
            }
        }

        /// <summary>
        /// Creates a new configuration for selection filter.
        /// </summary>
        public SelectionFilterRulesConfiguration AddConfiguration(string configurationName)
        {
            if (string.IsNullOrEmpty(configurationName))
            {
                return null;
            }
            // Names are compared case-sensitively and must be unique because deletion looks sets
            // up by name. An empty name and a duplicate name both return null.
            if (Configurations.FirstOrDefault(configuration => configuration.Name == configurationName) != null)
            {
                return null;
            }

            var newSelectionFilterConfiguration = new SelectionFilterRulesConfiguration
            { 
                Name = configurationName,
                Id = Guid.NewGuid()
            };
            Configurations.Add(newSelectionFilterConfiguration);
            return newSelectionFilterConfiguration;
        }

        public void DeleteConfiguration(string configurationName)
        {
            if (string.IsNullOrEmpty(configurationName))
            {
                return;
            }
            var configuration =
                Configurations.FirstOrDefault(configuration => configuration.Name == configurationName);
            if (configuration == null)
            {
                return;
            }

            if (!Configurations.Remove(configuration))
            {
                return;
            }

            // The repository delete runs only after the in-memory removal succeeded, and it is
            // keyed by name, not Id.
            _filterConfigurationsRepository.Delete(configurationName);
        }
    }
}
