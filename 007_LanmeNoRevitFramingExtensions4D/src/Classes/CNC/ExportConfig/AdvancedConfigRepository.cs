/*
 * The advanced configurations saved in a folder: reads every configuration file in it (but the file
 * naming the default configuration), and gives the default one, or the one chosen by name.
 */
using LanmeNo.Repository.Common;
using LanmeNo.Repository.Configuration;
using LanmeNo.Repository.Repositories.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// Reads the folder's configurations once in the constructor, and again on each ReLoad call;
    /// the getters then work on that snapshot.
    /// </summary>
    public class AdvancedConfigRepository : IConfigurationFilesRepositorySimple<AdvancedConfigVM>
    {
        private readonly string _path;
        private readonly string _excludeFile = "_Default_Configuration.xml";
        /// <summary>
        /// Starts empty, so Configurations is never null, even when the constructor fails before
        /// ReLoad runs.
        /// </summary>
        private IEnumerable<DeserializedObjectFromFile<AdvancedConfigVM>> _configurations = Enumerable.Empty<DeserializedObjectFromFile<AdvancedConfigVM>>();

        public DefaultConfigurationNameProvider DefaultConfigInfo { get; set; }

        public IEnumerable<DeserializedObjectFromFile<AdvancedConfigVM>> Configurations => _configurations;

        public AdvancedConfigRepository(string path)
        {
            // Any exception is swallowed here. A failing default-name lookup leaves
            // DefaultConfigInfo null, and a failure before ReLoad leaves the list empty; the
            // caller is not told.
            try
            {
                _path = path;
                // Creates the folder if it is missing, so the reads below can run on first use.
                System.IO.Directory.CreateDirectory(_path);
                DefaultConfigInfo = DefaultConfigurationNameProvider.GetDefaultConfigInfo(_path);
                ReLoad();
            }
            catch (Exception)
            {
            }
        }

        public void ReLoad()
        {
            var serializedType = new SerializedTypeProvider(_path);
            // The file that names the default configuration is left out, so it is not read as a
            // configuration.
            serializedType.ExcludeNames = new List<string> { _excludeFile };
            // Replaces the whole collection; entries held from an earlier load are not updated.
            _configurations = serializedType.GetObjectsAndFileInfoFromPath<AdvancedConfigVM>(true);
        }

        public DeserializedObjectFromFile<AdvancedConfigVM> GetDefaultConfig()
        {
            try
            {
                // A null DefaultConfigInfo or an entry with a null Item throws here; the catch
                // below then falls through to the first-entry rule.
                var def = Configurations.FirstOrDefault(x => x.Item.ConfigurationName == DefaultConfigInfo.ConfigurationName);
                if (def != null && def.Item != null)
                {
                    def.Item.AddMissingConfigItems();
                    return def;
                }
            }
            catch { }
            // Fallback is the first entry whose name is not "-1", or null when there is none.
            // Unlike the match above, it is not passed through AddMissingConfigItems.
            return Configurations.FirstOrDefault(x => x.Item.ConfigurationName != "-1");
        }

        public List<AdvancedConfigVM> GetConfigBaseInfo()
        {
            List<AdvancedConfigVM> configBase = new List<AdvancedConfigVM>();
            try
            {
                // Because of the catch below, an exception stops the loop and returns only the
                // entries added so far.
                foreach (var config in Configurations)
                {
                    if (config != null && config.Item != null)
                    {
                        config.Item.AddMissingConfigItems();
                        configBase.Add(config.Item);
                    }
                }
            }
            catch { }
            return configBase;
        }

        /// <summary>
        /// The configuration named configurationName in the advanced configurations folder of parentConfigDirectory;
        /// when there is none of that name, the folder's default one, else its first; a new one when the folder holds none.
        /// </summary>
        public static AdvancedConfigVM GetDefaultConfigStatic(string parentConfigDirectory, string configurationName)
        {
            // Each call builds a new repository, so the folder is read again every time.
            var repo = new AdvancedConfigRepository(AdvancedConfigVM.GetPath(parentConfigDirectory));
            var configs = repo.GetConfigBaseInfo();
            // Example: for name "A" with no "A" in the folder, the default entry is used, then the
            // first filled entry, then the new configuration below.
            var config = configs.FirstOrDefault(x => x.ConfigurationName == configurationName)
                         ?? repo.GetDefaultConfig()?.Item
                         ?? configs.FirstOrDefault();
            if (config == null)
            {
                config = new AdvancedConfigVM();
                config.AddMissingConfigItems();
            }
            return config;
        }
    }
}
