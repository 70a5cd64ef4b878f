/*
 * Loads the marking configurations stored as files in one directory and picks a default among
 * them. The constructor creates the directory, reads the stored default configuration name and
 * loads every file except the excluded default-name file. Any failure during construction leaves
 * an empty list. Lookups match ConfigurationName against that stored name, and most call
 * AddMissingConfigItems on what they return. _configurations is replaced as a whole by ReLoad, and
 * _defaultConfigInfo is re-read only by the constructor or GetDefaultConfig(true).
 */
using LanmeNo.Repository.Common;
using LanmeNo.Repository.Configuration;
using LanmeNo.Repository.Repositories.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LanmeNo.Utilities;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    public class MarkingConfigRepository : IConfigurationFilesRepositorySimple<MarkingConfigVM>
    {
        private string _path;

        public DefaultConfigurationNameProvider DefaultConfigInfo
        {
            get { return _defaultConfigInfo; }
            set { _defaultConfigInfo = value; }
        }

        /// <summary>
        /// Entries and their Item can be null, so most lookups below check both before using an
        /// entry.
        /// </summary>
        private IEnumerable<DeserializedObjectFromFile<MarkingConfigVM>> _configurations;

        public IEnumerable<DeserializedObjectFromFile<MarkingConfigVM>> Configurations
        {
            get { return _configurations; }
        }

        /// <summary>
        /// Current directory.
        /// </summary>
        public string Path
        {
            get { return _path; }
            set { _path = value; }
        }

        /// <summary>
        /// Passed to the loader's ExcludeNames so a file with this name in the directory is not
        /// read as a configuration.
        /// </summary>
        private readonly string _excludeFile = "_Default_Configuration.xml";
        private DefaultConfigurationNameProvider _defaultConfigInfo;

        public MarkingConfigRepository(string path)
        {
            try
            {
                _path = path;
                // Creates the directory when it is missing, and does nothing when it exists, so
                // the default-name lookup and the load have a folder to read.
                var info = System.IO.Directory.CreateDirectory(_path);
                _defaultConfigInfo = DefaultConfigurationNameProvider.GetDefaultConfigInfo(_path);
                ReLoad();
            }
            catch (Exception)
            {
                // A failure anywhere above, including inside ReLoad, leaves an empty list so
                // Configurations is not left unset.
                _configurations = new List<DeserializedObjectFromFile<MarkingConfigVM>>();
            }
        }

        public void ReLoad()
        {
            var serializedType = new SerializedTypeProvider(_path);
            serializedType.ExcludeNames = new List<string> { _excludeFile };
            // Assigns the loader's result in place of the old list rather than merging into it.
            _configurations = serializedType.GetObjectsAndFileInfoFromPath<MarkingConfigVM>(true);
        }

        /// <summary>
        /// Tries the stored default name first. If there is no match, the matched Item is null, or
        /// the lookup throws, it falls back to the first entry with an item whose name is not "-1".
        /// </summary>
        public DeserializedObjectFromFile<MarkingConfigVM> GetDefaultConfig()
        {
            try
            {
                var def = Configurations.FirstOrDefault(x => x.Item.ConfigurationName == _defaultConfigInfo.ConfigurationName);
                if (def != null && def.Item != null)
                {
                    def.Item.AddMissingConfigItems();
                    return def; 
                }
            }
            catch { }
            return Configurations.FirstOrDefault(x => x != null && x.Item != null && x.Item.ConfigurationName != "-1");
        }

        /// <summary>
        /// With refresh set, re-reads the stored default name from the directory before the lookup;
        /// the loaded configurations themselves are not reloaded.
        /// </summary>
        public DeserializedObjectFromFile<MarkingConfigVM>  GetDefaultConfig(bool refresh)
        {
            if(refresh)
            {
                _defaultConfigInfo = DefaultConfigurationNameProvider.GetDefaultConfigInfo(_path);
            }
            return GetDefaultConfig();
        }

        /// <summary>
        /// Returns the item itself, never null. It reloads when nothing is loaded, then tries the
        /// default name, then the first item; on failure or when there are no items it returns a
        /// new MarkingConfigVM.
        /// </summary>
        public MarkingConfigVM GetDefaultConfiggg()
        {
            try
            {
                if (_configurations.Count() == 0)
                {
                    ReLoad();
                }
                List<MarkingConfigVM> allConfigs = GetConfigBaseInfo();
                if (!CollectionUtils.IsNullOrEmptyIList(allConfigs))
                {
                    var gooda = allConfigs.FirstOrDefault(x => x.ConfigurationName == _defaultConfigInfo.ConfigurationName);
                    if (gooda != null)
                    {
                        gooda.AddMissingConfigItems();
                        return gooda;
                    }
                    else
                    {
                        gooda = GetConfigBaseInfo().First();
                        if(gooda != null)
                        {
                            gooda.AddMissingConfigItems();
                            return gooda;
                        }
                    }
                }
            }
            catch { }
            return new MarkingConfigVM();
        }

        /// <summary>
        /// Collects the non-null items and completes each one with AddMissingConfigItems. An
        /// exception partway through returns the items gathered so far.
        /// </summary>
        public List<MarkingConfigVM> GetConfigBaseInfo(bool addToCount = false)
        {
            List<MarkingConfigVM> configBase = new List<MarkingConfigVM>();
            try
            {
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
        /// When names repeat, the first match wins. It returns null when no entry has this name or
        /// the lookup throws.
        /// </summary>
        public MarkingConfigVM GetConfiguration(string name)
        {
            MarkingConfigVM res = null;
            try
            {
                res = Configurations.FirstOrDefault(x => x.Item.ConfigurationName == name).Item;
                if(res != null)
                {
                    res.AddMissingConfigItems();
                }
            }
            catch { }
            return res;
        }

        /// <summary>
        /// Builds a new repository on each call, so the directory is read again every time.
        /// </summary>
        public static MarkingConfigVM GetDefaultConfigStatic(string parentConfigDirectory)
        {
            MarkingConfigRepository repo = new MarkingConfigRepository(MarkingConfigVM.GetPath(parentConfigDirectory));
            return repo.GetDefaultConfiggg();
        }

        /// <summary>
        /// Returns null when nothing is loaded or no item has the stored default name; it does not
        /// fall back to another configuration.
        /// </summary>
        public MarkingConfigVM GetCurrentConfig()
        {
            MarkingConfigVM conifg = null;
            try
            {
                if (Configurations.Count() > 0)
                {
                    conifg = GetConfigBaseInfo().FirstOrDefault(x => x.ConfigurationName == _defaultConfigInfo.ConfigurationName);

                    if(conifg != null)
                    {
                        conifg.AddMissingConfigItems();
                    }
                }
            }
            catch { }
            return conifg;
        }
         
       
    }
}
