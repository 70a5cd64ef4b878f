/*
 * Keeps an in-memory snapshot of XML configurations read from one directory and answers lookups
 * against that snapshot. The constructor creates the directory, gets the default-name info and
 * fills the snapshot through ReLoad. The lookup methods only read the snapshot, and UpdateConfigs
 * changes only its items, so nothing here writes to disk and file changes show up only after the
 * next ReLoad. The constructor swallows every exception, so a failure at one step leaves the later
 * fields untouched, for example `_defaultConfigInfo` null and `_configurations` empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LanmeNo.Repository.Common;
using LanmeNo.Repository.Configuration;
using LanmeNo.Repository.Repositories.Interfaces;
using LanmeNo.Utilities;


namespace LanmeNo.Repository.Repositories.Implementations
{
    //<summary>
    //Class serves reposotiry of configuration for maintaining files with configuration of Xml format.
    //</ summary>
    public class ConfigurationFilesRepositorySimple<T> : IConfigurationFilesRepositorySimple<T> where T : IXmlConfiguration
    {
        private string _path;
        /// <summary>
        /// Starts as an empty sequence so lookups made after a failed load enumerate nothing
        /// instead of hitting a null.
        /// </summary>
        private IEnumerable<DeserializedObjectFromFile<T>> _configurations = Enumerable.Empty<DeserializedObjectFromFile<T>>();

        /// <summary>
        /// Passed to the type provider in ReLoad as an excluded name, so a file with this name is
        /// not returned as a configuration.
        /// </summary>
        private string _excludeFile = "_Default_Configuration.xml";
        private DefaultConfigurationNameProvider _defaultConfigInfo;
        public DefaultConfigurationNameProvider DefaultConfigInfo { get => _defaultConfigInfo; set => _defaultConfigInfo = value; }

        //<summary>
        //Returns collection of deserialized configuration from files.
        //</ summary>
        public IEnumerable<DeserializedObjectFromFile<T>> Configurations => _configurations;

        //<summary>
        //Constructor which expects path to the location where configuration files are saved.
        //</ summary>
        public ConfigurationFilesRepositorySimple(string path)
        {
            // The order matters: the path is stored before the directory is created, and the
            // directory exists before the default info and ReLoad read from it.
            try
            {
                _path = path;
                Directory.CreateDirectory(_path);

                _defaultConfigInfo = DefaultConfigurationNameProvider.GetDefaultConfigInfo(_path);

                ReLoad();
            }
            catch { }
        }

        public string GetFullPath(string fileName)
        {
            return Path.Combine(this._path, fileName);
        }

        /// <summary>
        /// Recalcuates configurations from files.
        /// </ summary>
        public void ReLoad()
        {
            SerializedTypeProvider typeProvider = new SerializedTypeProvider(_path);
            typeProvider.ExcludeNames = new List<string> { _excludeFile };
            // Replaces the whole snapshot, so item replacements made earlier through UpdateConfigs
            // are dropped.
            _configurations = typeProvider.GetObjectsAndFileInfoFromPath<T>(true);
        }

        /// <summary>
        /// Returns default configuration.
        /// </ summary>
        public DeserializedObjectFromFile<T> GetDefaultConfig()
        {
            // A null `_defaultConfigInfo` or an entry with a null Item throws inside the lambda;
            // the catch turns that into the fallback, which returns the first entry whose name is
            // not "-1", or null.
            try
            {
                var configToReturn = Configurations.FirstOrDefault(x => x.Item.ConfigurationName == _defaultConfigInfo.ConfigurationName);

                //try return config with name matching
                if (configToReturn != null)
                {
                    return configToReturn;
                }
            }
            catch { }

            //try return first onw if not to empty
            return Configurations.FirstOrDefault(x => x.Item.ConfigurationName != "-1");
        }

        public void UpdateConfigs(T config)
        {
            try
            {
                if (config is null || Configurations is null)
                {
                    return;
                }

                foreach (DeserializedObjectFromFile<T> item in Configurations)
                {
                    if (item is null || item.Item is null)
                    { continue; }

                    // Matches by ConfigurationName and replaces only the first match in memory; if
                    // no name matches, nothing is added.
                    if (item.Item.ConfigurationName == config.ConfigurationName)
                    {
                        item.Item = config;
                        break;
                    }
                }
            }
            catch { }
        }

        public T GetDefaultConfiggg()
        {
            try
            {
                // Reloads only when the snapshot is empty; Count() walks the whole sequence to
                // find that out.
                if (_configurations.Count() == 0)
                {
                    ReLoad();
                }

                //try return config with name matching
                var configToReturn = GetConfigBaseInfo().FirstOrDefault(x => x.ConfigurationName == _defaultConfigInfo.ConfigurationName);
                // Lookup order is a name match first, then the first item, then default(T), which
                // is also what any exception leads to.
                if (configToReturn != null)
                {
                    return configToReturn;
                }

                //try return first onw if not to empty
                configToReturn = GetConfigBaseInfo().FirstOrDefault();
                if (configToReturn != null)
                {
                    return configToReturn;
                }
            }
            catch { }

            return default(T);
        }

        /// <summary>
        /// Returns list of configs with their names.
        /// </ summary>
        /// 
        public List<T> GetConfigBaseInfo(bool addToCount = false)
        {
            List<T> resultList = new List<T>();
            try
            {
                foreach (var configFromFile in Configurations)
                {
                    // Only null entries are skipped, so an entry whose Item is null still adds a
                    // null to the list.
                    if (configFromFile == null)
                    {
                        continue;
                    }
                    resultList.Add(configFromFile.Item);
                }
            }
            catch { }

            return resultList;
        }

        public List<T> GetConfigBaseInfoWithoutDefault(bool addToCount = false)
        {
            List<T> resultList = new List<T>();
            try
            {
                foreach (var configFromFile in Configurations)
                {
                    if (configFromFile is null || configFromFile.Item is null)
                    {
                        continue;
                    }

                    // Leaves out items named exactly "-- Select Configuration --", as well as
                    // entries that are null or have a null Item.
                    if (configFromFile.Item.ConfigurationName != "-- Select Configuration --")
                    {
                        resultList.Add(configFromFile.Item);
                    }
                }
            }
            catch { }

            return resultList;
        }
    }
}
