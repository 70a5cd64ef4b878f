/*
 * Loads every saved CNC nailing settings set from one folder and answers lookups by name, by GUID
 * or for the default set. The constructor creates the folder, reads the stored default name and
 * caches the parsed sets, and every later lookup reads that cache until ReLoad replaces it.
 * Lookups add missing settings items to a set before returning it. Failures are swallowed and
 * turned into null, an empty set or a fallback set. The static helpers each build a fresh
 * repository, so they always reread the folder.
 */
using LanmeNo.Repository.Common;
using LanmeNo.Repository.Configuration;
using LanmeNo.Repository.Repositories.Interfaces;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing
{
    public class CncNailingSettingsConfigurationRepository : IConfigurationFilesRepositorySimple<CncNailingConfigurationVM>
    {
        /// <summary>
        /// Folder that holds the settings files and the default-name info.
        /// </summary>
        string _path;
        /// <summary>
        /// Cached parsed sets, one per file; only ReLoad replaces it.
        /// </summary>
        IEnumerable<DeserializedObjectFromFile<CncNailingConfigurationVM>> _configurations;
        /// <summary>
        /// Holds the name of the set chosen as default; the window writes it back through
        /// PersistDefault.
        /// </summary>
        private DefaultConfigurationNameProvider _defaultConfigInfo;

        public DefaultConfigurationNameProvider DefaultConfigInfo { get => _defaultConfigInfo; set => _defaultConfigInfo = value; }
        public IEnumerable<DeserializedObjectFromFile<CncNailingConfigurationVM>> Configurations
        {
            get
            {
                return _configurations;
            }
        }

        /// <summary>
        /// Any failure here is swallowed, so later fields may stay unset and later calls fall into
        /// their own catch blocks.
        /// </summary>
        public CncNailingSettingsConfigurationRepository(string path)
        {
            try
            {
                _path = path;
                Directory.CreateDirectory(_path);
                _defaultConfigInfo = DefaultConfigurationNameProvider.GetDefaultConfigInfo(_path);
                ReLoad();
            }
            catch { }
        }
        public static CncNailingSettingsConfigurationRepository GetConfigurationsRepository()
        {
            return new CncNailingSettingsConfigurationRepository(CncNailingConfigurationVM.GetPath());
        }
        /// <summary>
        /// File that stores the default name; it sits in the same folder and must not be read as a
        /// settings set.
        /// </summary>
        private string _excludeFile = "_Default_Configuration.xml";
        public string GetFullPath(string fileName)
        {
            return Path.Combine(_path, fileName);
        }
        /// <summary>
        /// Rereads the folder and replaces the cache, skipping the default-name file.
        /// </summary>
        public void ReLoad()
        {
            SerializedTypeProvider serializedTypeProvider = new SerializedTypeProvider(_path);
            serializedTypeProvider.ExcludeNames = new List<string>()
            {
                _excludeFile,
            };
            _configurations = serializedTypeProvider.GetObjectsAndFileInfoFromPath<CncNailingConfigurationVM>(false);
        }

        /// <summary>
        /// Returns the set whose name equals the stored default name, after adding missing items;
        /// otherwise the first set not named "-1". When the folder has no sets, both lookups come
        /// back empty and the result is null.
        /// </summary>
        public DeserializedObjectFromFile<CncNailingConfigurationVM> GetDefaultConfig()
        {

            try
            {
                var currentConfig = Configurations.FirstOrDefault(x => x.Item.ConfigurationName == _defaultConfigInfo.ConfigurationName);
                if (currentConfig != null && currentConfig.Item != null)
                {
                    currentConfig.Item.AddMissingConfigItems();
                    return currentConfig;
                }
            }
            catch { }
            return Configurations?.FirstOrDefault(x => x?.Item != null && x.Item.ConfigurationName != "-1");
        }
        /// <summary>
        /// Never returns null. It reloads once if the cache is empty, then tries the default name
        /// and then the first set. With no sets at all, First throws, the catch takes it, and a new
        /// empty set is returned.
        /// </summary>
        public CncNailingConfigurationVM GetDefaultConfiggg()
        {

            try
            {
                if (_configurations.Count() == 0)
                { ReLoad(); }
                var res = GetConfigBaseInfo(false).FirstOrDefault(x => x.ConfigurationName == _defaultConfigInfo.ConfigurationName);
                if (res != null)
                {
                    res.AddMissingConfigItems();
                    return res;
                }
                res = GetConfigBaseInfo(false).First();
                if (res != null)
                {
                    res.AddMissingConfigItems();
                    return res;
                }
            }
            catch { }
            return new CncNailingConfigurationVM();
        }
        /// <summary>
        /// Skips null entries and adds missing items to each set before collecting it. Errors end
        /// the loop early and return what was collected so far.
        /// </summary>
        public List<CncNailingConfigurationVM> GetConfigBaseInfo(bool addToCount = false)
        {
            List<CncNailingConfigurationVM> res = new List<CncNailingConfigurationVM>();
            try
            {
                foreach (var c in Configurations)
                {
                    if (c != null && c.Item != null)
                    {
                        c.Item.AddMissingConfigItems();
                        res.Add(c.Item);
                    }
                }
            }
            catch { }
            return res;
        }
        /// <summary>
        /// Leaves out the placeholder entry. Unlike GetConfigBaseInfo it does not add missing
        /// items.
        /// </summary>
        public List<CncNailingConfigurationVM> GetConfigBaseInfoWithoutDefault(bool addToCount = false)
        {
            List<CncNailingConfigurationVM> res = new List<CncNailingConfigurationVM>();
            try
            {
                foreach (var c in Configurations)
                {
                    if (c != null && c.Item != null && c.Item.ConfigurationName != "-- Select Configuration --")
                    {
                        res.Add(c.Item);
                    }
                }
            }
            catch { }
            return res;
        }
        public CncNailingConfigurationVM GetConfiguration(string name)
        {
            CncNailingConfigurationVM config = null;
            try
            {
                // When no name matches, FirstOrDefault gives null and reading Item throws, so the
                // catch returns null.
                config = Configurations.FirstOrDefault(x => x.Item.ConfigurationName == name).Item;
                if (config != null)
                {
                    config.AddMissingConfigItems();
                }
            }
            catch { }
            return config;

        }
        /// <summary>
        /// A stored GUID takes priority over the stored name. When a set with that GUID exists, its
        /// current name is written back into layerConfigVM, so a renamed set is still found. When
        /// no set matches, First throws and the old name is used.
        /// </summary>
        public CncNailingConfigurationVM GetConfiguration(HostObjectLayerConfigVM layerConfigVM)
        {
            CncNailingConfigurationVM config = null;
            try
            {
                try
                {
                    if (!string.IsNullOrWhiteSpace(layerConfigVM.ConfigurationGUID))
                    {
                        layerConfigVM.ConfigurationName = Configurations.First(x => x.Item.GUID == layerConfigVM.ConfigurationGUID).Item.ConfigurationName;
                    }
                }
                catch { }
                return GetConfiguration(layerConfigVM.ConfigurationName);
            }
            catch { }
            return config;

        }
        /// <summary>
        /// Builds a new repository, so the folder is reread on every call.
        /// </summary>
        public static CncNailingConfigurationVM GetDefaultConfigStatic()
        {
            CncNailingSettingsConfigurationRepository cncNailingSettingsConfigurationRepository = new CncNailingSettingsConfigurationRepository(CncNailingConfigurationVM.GetPath());
            return cncNailingSettingsConfigurationRepository.GetDefaultConfiggg();
        }
        public static CncNailingConfigurationVM GetConfigByName(string configurationName)
        {
            CncNailingSettingsConfigurationRepository cncNailingSettingsConfigurationRepository = new CncNailingSettingsConfigurationRepository(CncNailingConfigurationVM.GetPath());
            return cncNailingSettingsConfigurationRepository.GetConfiguration(configurationName);
        }

        /// <summary>
        /// Hands the current set back through currentConfig and returns all parsed sets. It returns
        /// null when the path is blank, the folder is missing, or an error occurs. Unlike the
        /// constructor path, it does not create the folder first.
        /// </summary>
        public static List<DeserializedObjectFromFile<CncNailingConfigurationVM>> GetSavedConfigs(ref CncNailingConfigurationVM currentConfig)
        {
            try
            {
                string path = CncNailingConfigurationVM.GetPath();
                if (!string.IsNullOrWhiteSpace(path) && Directory.Exists(path))
                {
                    CncNailingSettingsConfigurationRepository cncNailingSettingsConfigurationRepository = new CncNailingSettingsConfigurationRepository(path);
                    currentConfig = cncNailingSettingsConfigurationRepository.GetCurrentConfig();
                    if (currentConfig != null)
                    { currentConfig.AddMissingConfigItems(); }
                    return cncNailingSettingsConfigurationRepository.Configurations.ToList();
                }
            }
            catch { }
            return null;
        }
        public static CncNailingConfigurationVM GetSavedConfigCurrent()
        {
            CncNailingSettingsConfigurationRepository cncNailingSettingsConfigurationRepository = new CncNailingSettingsConfigurationRepository(CncNailingConfigurationVM.GetPath());
            return cncNailingSettingsConfigurationRepository.GetCurrentConfig();
        }
        /// <summary>
        /// Unlike GetDefaultConfig, it has no fallback and returns null when the cache is empty or
        /// no set has the default name.
        /// </summary>
        public CncNailingConfigurationVM GetCurrentConfig()
        {
            CncNailingConfigurationVM currentConfig = null;
            try
            {
                if (_configurations.Count() > 0)
                {
                    currentConfig = GetConfigBaseInfo(false).FirstOrDefault(x => x.ConfigurationName == _defaultConfigInfo.ConfigurationName);
                    if (currentConfig != null)
                    {
                        currentConfig.AddMissingConfigItems();
                    }
                }
            }
            catch { }

            return currentConfig;
        }

    }
}
