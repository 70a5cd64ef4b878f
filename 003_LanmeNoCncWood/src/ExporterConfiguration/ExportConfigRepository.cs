/*
 * The export configurations kept as XML files in the active configurations folder, with the name
 * of the one chosen last kept beside them: loads them all, finds the chosen one, and reads one
 * saved file by its name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LanmeNo.Repository.Common;
using LanmeNo.Repository.Configuration;
using LanmeNo.Utilities.AppDomainUtils;

namespace LanmeNo.CncWood.ExporterConfiguration
{
    public class ExportConfigRepository
    {
        private string _path;
        /// <summary>
        /// ReLoad leaves out the file of this name when it reads the folder.
        /// </summary>
        private readonly string _excludeFile = "_Default_Configuration.xml";
        /// <summary>
        /// Null until ReLoad has run, and it stays null when the constructor fails before reaching
        /// it.
        /// </summary>
        private IEnumerable<DeserializedObjectFromFile<ExportConfiguration>> _configurations;

        public DefaultConfigurationNameProvider DefaultConfigInfo { get; set; }

        public IEnumerable<DeserializedObjectFromFile<ExportConfiguration>> Configurations => _configurations;

        /// <summary>Current directory.</summary>
        public string Path
        {
            get { return _path; }
            set { _path = value; }
        }

        /// <summary>
        /// Creates the folder if needed, reads the name of the chosen configuration and loads the
        /// files. Any exception is swallowed, so DefaultConfigInfo and Configurations can be left
        /// null.
        /// </summary>
        public ExportConfigRepository(string path)
        {
            try
            {
                _path = path;
                Directory.CreateDirectory(_path);
                DefaultConfigInfo = DefaultConfigurationNameProvider.GetDefaultConfigInfo(_path);
                ReLoad();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>The folder the export configurations are kept in.</summary>
        public static string GetPath() => Core.GetActiveConfigurationsLocation();

        /// <summary>The configuration saved as name.xml in the configurations folder; null when there is none.</summary>
        public static ExportConfiguration Get(string name) =>
            ApplicationData.DeserializeXmlFromPath(typeof(ExportConfiguration), System.IO.Path.Combine(GetPath(), name + ".xml")) as ExportConfiguration;

        /// <summary>
        /// Each call replaces the loaded list with a fresh read of the folder.
        /// </summary>
        public void ReLoad()
        {
            var serializedType = new SerializedTypeProvider(_path);
            serializedType.ExcludeNames = new List<string> { _excludeFile };
            _configurations = serializedType.GetObjectsAndFileInfoFromPath<ExportConfiguration>(true);
        }

        /// <summary>
        /// Looks for the configuration whose name matches the chosen name. A null list, a null
        /// DefaultConfigInfo or a null item met before a match throws, and the exception is caught.
        /// It then falls back to the first loaded configuration that has an item, or to null when
        /// there is none or nothing was loaded.
        /// </summary>
        public DeserializedObjectFromFile<ExportConfiguration> GetDefaultConfig()
        {
            try
            {
                var def = Configurations.FirstOrDefault(x => x.Item.ConfigurationName == DefaultConfigInfo.ConfigurationName);
                if (def != null && def.Item != null)
                    return def;
            }
            catch { }
            return Configurations?.FirstOrDefault(x => x.Item != null);
        }

        public DeserializedObjectFromFile<ExportConfiguration> GetDefaultConfig(bool refresh)
        {
            // Rereads only the chosen name from the folder; the configurations themselves are not
            // reloaded.
            if (refresh)
                DefaultConfigInfo = DefaultConfigurationNameProvider.GetDefaultConfigInfo(_path);
            return GetDefaultConfig();
        }

        /// <summary>
        /// Returns the loaded items that are not null. When nothing was loaded, the foreach throws
        /// and an empty list is returned.
        /// </summary>
        public List<ExportConfiguration> GetConfigBaseInfo(bool addToCount = false)
        {
            var configBase = new List<ExportConfiguration>();
            try
            {
                foreach (var config in Configurations)
                {
                    if (config != null && config.Item != null)
                        configBase.Add(config.Item);
                }
            }
            catch { }
            return configBase;
        }
    }
}
