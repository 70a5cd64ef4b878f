/*
 * Gathers smart-detail configurations from one subfolder per supported host category under a root
 * folder. Each subfolder is loaded and migrated through
 * SmartDetailsConfigurationRepositoryFactory. Empty roots and empty category folders are seeded
 * from the metric or imperial component library. A second, pathless form wraps a single
 * configuration taken from an element.
 */
using LanmeNo.Utilities;
using LanmeNo.Utilities.AppDomainUtils;
using LanmeNo.Revit.Extentions.Common.ConfigurationFiles;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Autodesk.Revit.DB;
using System.IO;
using LanmeNo.Repository.Repositories.Interfaces;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using LanmeNo.Repository.Common;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Converters;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using LanmeNo.Repository;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;

    /// <summary>
    /// Configurations is replaced as a whole by ReLoad or set once by GetDummyRepository, never
    /// edited in place.
    /// </summary>
    public class SmartDetailsMultiCategoryRepository : IConfigurationFilesRepositorySimple<SmartDetailsConfiguration>
    {
        private readonly string _path;

        private readonly Document _doc;
        private readonly SmartDetailsConfigurationType _configType;
        public DefaultConfigurationNameAndCategoryProvider DefaultConfigInfo { get; set; }
        public IEnumerable<DeserializedObjectFromFile<SmartDetailsConfiguration>> Configurations { get; private set; }

       
        /// <summary>
        /// Any failure while preparing the folder or loading leaves Configurations as an empty list
        /// at worst, never null.
        /// </summary>
        public SmartDetailsMultiCategoryRepository(string path, Document doc, SmartDetailsConfigurationType configType):this(doc, configType)
        {
            try
            {
                this._path = path;
                Directory.CreateDirectory(_path);

                // copies default configs if directory is empty
                if (InputOutputUtilities.IsDirectoryEmpty(_path))
                {
                    var defaultPath = ConfigAppDomain.GetComponentLibaryPathToMetricOrImperial();

                    // Splits configurations come from a dedicated subfolder of the library; every
                    // other type copies the library root.
                    if (configType == SmartDetailsConfigurationType.Splits)
                    {
                        defaultPath = Path.Combine(defaultPath, DetailsConfigurationManagerBase.SplitsRepositoryFolderName);
                    }
                    InputOutputUtilities.CopyDirectoryAndSubDirectories(defaultPath, _path, true, "*.*");
                }

                // This must be read before ReLoad so that GetDefaultConfig can match by name.
                DefaultConfigInfo = DefaultConfigurationNameAndCategoryProvider.GetDefaultConfigInfo(_path);

                ReLoad();
            }
            catch
            {
                // A failure inside ReLoad keeps its partial list unassigned, so this fallback is
                // what callers see.
                Configurations ??= new List<DeserializedObjectFromFile<SmartDetailsConfiguration>>();
            }
        }
        /// <summary>
        /// Shared by both public entry points; it sets only the document and type, leaving the path
        /// unset.
        /// </summary>
        private SmartDetailsMultiCategoryRepository( Document doc, SmartDetailsConfigurationType configType)
        {
            _configType = configType;
            this._doc = doc;
        }
        /// <summary>
        /// Builds an in-memory repository holding only the given configuration, with a null file
        /// path, and makes it the default by name and first group.
        /// </summary>
        public static SmartDetailsMultiCategoryRepository GetDummyRepository(SmartDetailsConfiguration externalConfigFromElement, Document doc, SmartDetailsConfigurationType configType)
        {
            var multiCategoryRepository = new SmartDetailsMultiCategoryRepository(doc, configType);

            multiCategoryRepository.DefaultConfigInfo = new DefaultConfigurationNameAndCategoryProvider()
            {
                ConfigurationName = externalConfigFromElement.ConfigurationName,
                GroupName = externalConfigFromElement?.ConfigurationGroup?.Groups?.FirstOrDefault()?.Name,
            };

            multiCategoryRepository.Configurations = new List<DeserializedObjectFromFile<SmartDetailsConfiguration>>()
            {
                new (externalConfigFromElement, (string)null)
            };

            return multiCategoryRepository;
        }

        public void ReLoad()
        {
            // The list is built locally and assigned only at the end, so readers keep the previous
            // set until reloading finishes.
            var configurations = new List<DeserializedObjectFromFile<SmartDetailsConfiguration>>();

            foreach (var categoryFolderName in GetFolderNamesOfSupportedCategories())
            {
                try
                {
                var repoFolderName = SmartDetailsGlobalSettings.ConvertFromCategoryDisplayNameToRepositoryFolderName(categoryFolderName);
                var path = Path.Combine(_path, repoFolderName);
                var repo = SmartDetailsConfigurationRepositoryFactory.Get(path, _doc, _configType);

                // Empty category folders are seeded from the library's DefaultConfigurations
                // folder, keyed by display name, and then loaded once more.
                if (!repo.Configurations.Any())
                {
                    var dstPath = Path.Combine(ConfigAppDomain.GetComponentLibaryPathToMetricOrImperial(),
                        "DefaultConfigurations", categoryFolderName);
                    InputOutputUtilities.CopyDirectoryAndSubDirectories(dstPath, path, true, "*.*");
                    repo = SmartDetailsConfigurationRepositoryFactory.Get(path, _doc, _configType);
                }

                configurations.AddRange(repo.Configurations);
                }
                catch
                {
                    // skip this category, keep the others
                }
            }

            Configurations = configurations;

        }

        private List<string> GetFolderNamesOfSupportedCategories()
        {
            var categories = AvailableCategoriesForDetailsConfigurationConverter.GetSmartDetailsAvailableHostCategoriesBic();

            // Splits use their own category list in place of the host categories.
            if (_configType == SmartDetailsConfigurationType.Splits)
            {
                categories = SmartDetailsGlobalSettings.GetSmartDetailsCategoriesForSplit();
            }


            return ConfigurationsGroupingByCategory.GetCategoriesFolderNames(categories, false);
        }

        public DeserializedObjectFromFile<SmartDetailsConfiguration> GetDefaultConfig()
        {
            try
            {
                // A missing DefaultConfigInfo or null item throws here and falls through to the
                // fallback below.
                var x = Configurations.FirstOrDefault(x => x.Item.ConfigurationName == DefaultConfigInfo.ConfigurationName);

                if (x != null)
                {
                    return x;
                }
            }
            catch
            {
                //ignored
            }

            // Falls back to the first configuration whose name is not "-1", or null if there is
            // none.
            return Configurations.FirstOrDefault(x => x.Item.ConfigurationName != "-1");
        }

        public List<SmartDetailsConfiguration> GetConfigBaseInfo(bool addToCount = false)
        {

            // Null wrappers are skipped, and an exception returns the items gathered up to that
            // point.
            var info = new List<SmartDetailsConfiguration>();
            try
            {
                foreach (var deserialized in Configurations)
                {
                    if (deserialized != null)
                    {
                        info.Add(deserialized.Item);
                    }
                }
            }
            catch
            {
                //ignored
            }

            return info;
        }
    }
