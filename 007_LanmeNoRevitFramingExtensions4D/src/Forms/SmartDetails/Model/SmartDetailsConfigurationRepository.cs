/*
 * Loads smart-detail configurations from the XML files in one folder and answers lookups on them
 * by name. The constructor creates the folder, reads the default-name info and calls ReLoad.
 * ReLoad deserializes every file except the excluded default file, runs the migrations on each
 * item and then builds its group box. CreateDefaultConfiguration writes a new file and reloads.
 * Most lookups catch their own exceptions and hand back null or a partial list instead of
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LanmeNo.Repository.Common;
using LanmeNo.Repository.Repositories.Interfaces;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using Document=Autodesk.Revit.DB.Document;
using LanmeNo.Revit.Extentions.Common.ConfigurationFiles;
using Ac.Mui;


namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model
{
    public class SmartDetailsConfigurationRepository : IConfigurationFilesRepositorySimple<SmartDetailsConfiguration>
    {
        private readonly string _path;
        /// <summary>
        /// ReLoad passes this name to the type provider as an exclusion, so that file never enters
        /// Configurations.
        /// </summary>
        private readonly string _excludeFile = "_Default_Configuration.xml";
        public DefaultConfigurationNameAndCategoryProvider DefaultConfigInfo { get; set; }
        private readonly Autodesk.Revit.DB.Document _doc;

        public IEnumerable<DeserializedObjectFromFile<SmartDetailsConfiguration>> Configurations { get; set; }

        public string Path
        {
            get { return _path; }
        }

        public DateTime Date = DateTime.Now;

        public SmartDetailsConfigurationRepository(string path, Document doc)
        {
            // Any failure here, such as a folder that cannot be created, is swallowed.
            // DefaultConfigInfo and Configurations may then be left unset.
            try
            {
                _path = path;
                _doc = doc;
                Directory.CreateDirectory(_path);

                DefaultConfigInfo = DefaultConfigurationNameAndCategoryProvider.GetDefaultConfigInfo(_path);
                ReLoad();
            }
            catch (Exception ex)
            {
            }
        }

        private SmartDetailsConfigurationRepository()
        {
        }

        /// <summary>
        /// The dummy has no path, document or configurations. GetConfiguration on it returns null
        /// and GetConfigBaseInfo returns an empty list, because both null cases are handled or
        /// caught.
        /// </summary>
        public static SmartDetailsConfigurationRepository GetDummyRepository()
        {
            return new SmartDetailsConfigurationRepository();
        }

        public void SetConfigurations(IEnumerable<DeserializedObjectFromFile<SmartDetailsConfiguration>> configurations)
        {
            Configurations = configurations;
        }

        /// <summary>
        /// A new provider is built on each call, so files added or removed since the last load are
        /// seen. Each item is migrated before InitDetailSettinsGroupBox runs on it.
        /// </summary>
        public void ReLoad()
        {
            var serializedTypeProvider = new SerializedTypeProvider(_path);
            serializedTypeProvider.ExcludeNames = new List<string>() { _excludeFile };

            Configurations = serializedTypeProvider.GetObjectsAndFileInfoFromPath<SmartDetailsConfiguration>(false);
            foreach (var config in Configurations)
            {
                AfterDeserializeConfiguration(config);

                config.Item.InitDetailSettinsGroupBox();
            }
        }

        /// <summary>
        /// Runs the connection-type migrator on every item. If the item then has no rules, it
        /// builds them with SmartDetailsConfigurationMigrator and persists the item back to _path
        /// so the result is stored.
        /// </summary>
        private void AfterDeserializeConfiguration(DeserializedObjectFromFile<SmartDetailsConfiguration> config)
        {
            MigrateConnectionTypeFromDepricatedVersions.GetMigrator().Migrate(config?.Item);

            if (config?.Item != null && (config.Item.Rules == null || !config.Item.Rules.Any()))
            {
                config.Item.Rules = SmartDetailsConfigurationMigrator.Migrate(config.Item);
                config.Item.Persist(_path, "", null);
            }
        }

        /// <summary>
        /// A missing file name is replaced by the localized default name for the category. The new
        /// configuration is persisted into folderName and appended to the caller's configs list.
        /// ReLoad then rereads _path, so the new item appears in Configurations only when
        /// folderName is that path.
        /// </summary>
        public SmartDetailsConfiguration CreateDefaultConfiguration(SmartDetailsConfigurationType configType, string folderName,
            string fileName, List<SmartDetailsConfiguration> configs, string elementCategory)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                fileName = GetDefaultConfigurationName(elementCategory);
            }

            var defaultConfiguration = SmartDetailsConfiguration.GetDefaultConfiguration(configType, fileName);
            if (!string.IsNullOrEmpty(elementCategory))
            {
                defaultConfiguration.ElementCategory = elementCategory;
            }

            defaultConfiguration.Persist(folderName, fileName, null);
            configs.Add(defaultConfiguration);

            ReLoad();
            return defaultConfiguration;
        }
        /// <summary>
        /// Example: with category "Walls" and the fallback template, the result is "Default Walls
        /// Configuration". A null or empty category gives the plain default-name string.
        /// </summary>
        public static string GetDefaultConfigurationName(string elementCategory)
        {
            var defaultConfigurationName = Localization.GetString("cDefaultSDConfiguration");
            if (!string.IsNullOrEmpty(elementCategory))
            {
                defaultConfigurationName = string.Format(Localization.GetString("globalCaptionDefaultSDConfigurationTemplate", "Default {0} Configuration"), elementCategory);
            }

            return defaultConfigurationName;
        }

        /// <summary>
        /// Prefers the configuration whose name equals DefaultConfigInfo's name. If none matches,
        /// or the lookup throws, it takes the first configuration not named "-1", and null when
        /// there is none.
        /// </summary>
        public DeserializedObjectFromFile<SmartDetailsConfiguration> GetDefaultConfig()
        {
            try
            {
                var defaultConfig = Configurations.FirstOrDefault(x => x.Item.ConfigurationName == DefaultConfigInfo.ConfigurationName);
                if (defaultConfig != null)
                {
                    return defaultConfig;
                }
            }
            catch
            {
            }

            return Configurations.FirstOrDefault(x => x.Item.ConfigurationName != "-1");
        }

        /// <summary>
        /// Collects the items of non-null entries. If an exception occurs, including when
        /// Configurations is null, it returns what was collected so far.
        /// </summary>
        public List<SmartDetailsConfiguration> GetConfigBaseInfo(bool addToCount = false)
        {
            var configs = new List<SmartDetailsConfiguration>();
            try
            {
                foreach (var defaultConfigurationPersister in Configurations)
                {
                    if (defaultConfigurationPersister != null)
                    {
                        configs.Add(defaultConfigurationPersister.Item);
                    }
                }
            }
            catch
            {
            }

            return configs;
        }
        /// <summary>
        /// Resolves a repository through the factory for this path, document and type, so the
        /// lookup runs on that repository's loaded configurations.
        /// </summary>
        public static SmartDetailsConfiguration GetConfigByName(Document doc, string configurationName, string path,
            SmartDetailsConfigurationType configType)
        {
            return SmartDetailsConfigurationRepositoryFactory.Get(path, doc, configType).GetConfiguration(configurationName);
        }

        /// <summary>
        /// Uses an exact, case-sensitive name match, and the first match wins when names repeat.
        /// Returns null when nothing matches or Configurations is null.
        /// </summary>
        public SmartDetailsConfiguration GetConfiguration(string name)
        {
            SmartDetailsConfiguration item = null;
            try
            {
                item = Configurations?.FirstOrDefault(x => x?.Item?.ConfigurationName == name)?.Item;
            }
            catch
            {
            }

            return item;
        }
    }
}
