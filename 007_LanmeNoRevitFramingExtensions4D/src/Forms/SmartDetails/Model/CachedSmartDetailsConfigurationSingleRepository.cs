/*
 * Caches smart detail configurations so that repeated lookups do not call
 * SmartDetailsConfiguration.Get again. Get turns the category display name into a repository
 * folder name, finds or creates a per-folder dictionary, and then finds or loads the configuration
 * by name. The loaded result is stored before it is returned. Any exception is traced and turns
 * into a null result.
 */
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model
{
    public class CachedSmartDetailsConfigurationSingleRepository
    {
        private Document _doc;
        /// <summary>
        /// The outer key is the converted folder name and the inner key is the configuration name.
        /// configType is in neither key, so a later call with the same name and folder but a
        /// different type returns the first cached configuration.
        /// </summary>
        private Dictionary<string, Dictionary<string, SmartDetailsConfiguration>> _repositoriesByCategoryName = new Dictionary<string, Dictionary<string, SmartDetailsConfiguration>>();
        public CachedSmartDetailsConfigurationSingleRepository(Document doc)
        {
            _doc = doc;
        }

        public SmartDetailsConfiguration Get(string name, string categoryName, SmartDetailsConfigurationType configType)
        {
            try
            {
                  // The cache uses the converted name, so display names that map to the same
                  // folder share one inner dictionary.
                  categoryName = SmartDetailsGlobalSettings.ConvertFromCategoryDisplayNameToRepositoryFolderName(categoryName);

                  if (!_repositoriesByCategoryName.ContainsKey(categoryName))
                  {
                        // A null result from Get is stored like any other value, so later calls
                        // return the cached null without trying to load again.
                        SmartDetailsConfiguration configuration = SmartDetailsConfiguration.Get(name, categoryName, configType);
                        var newRepo = new Dictionary<string, SmartDetailsConfiguration>();
                        newRepo.Add(name, configuration);
                        _repositoriesByCategoryName.Add(categoryName, newRepo);

                        return configuration;

                  }
                  else if (_repositoriesByCategoryName.ContainsKey(categoryName))
                  {

                        if (!_repositoriesByCategoryName[categoryName].ContainsKey(name))
                        {
                              SmartDetailsConfiguration configuration = SmartDetailsConfiguration.Get(name, categoryName, configType);
                              _repositoriesByCategoryName[categoryName].Add(name, configuration);
                              return configuration;
                        }
                        else
                        {
                              return _repositoriesByCategoryName[categoryName][name];
                        }

                  }
            }
            catch (System.Exception ex)
            {
                  // Conversion, loading and caching all sit inside this try. On failure nothing is
                  // added, because Add runs only after Get returns, and the method falls through
                  // to return null.
                  System.Diagnostics.Trace.TraceError(ex.ToString());
            }

            return null;
        }
    }
}
