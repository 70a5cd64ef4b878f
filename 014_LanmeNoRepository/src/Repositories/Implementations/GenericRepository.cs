/*
 * Abstract base for a directory of XML configurations, where subclasses supply the directory
 * through GetPath and can reshape results through virtual hooks. The parameterless constructor
 * runs Init, which gets the path, creates the directory, reads the default-name info and fills the
 * snapshot. The path constructor only stores the path and reloads, so `_defaultConfigInfo` stays
 * null unless it is set through DefaultConfigInfo. ReLoad passes what it reads through
 * OnAllConfigurationsWasReadFromRepository, and GetConfigBaseInfo passes its list through
 * OnConfigReturn. GetConfiguration searches memory, while GetConfigurationFromDisk reads a single
 * file fresh.
 */
using System.Collections.Generic;
using LanmeNo.Repository.Common;
using LanmeNo.Repository.Configuration;
using LanmeNo.Repository.Repositories.Interfaces;
using LanmeNo.Utilities;
using System.IO;
using System.Linq;

namespace LanmeNo.Repository.Repositories.Implementations
{
    public abstract class GenericRepository<T> : IConfigurationFilesRepositorySimple<T> where T : IXmlConfiguration, IXmlConfigurationWithPersistance<T>, new()
    {
        /// <summary>
        /// Called from Init, which can run inside the base constructor, before any derived
        /// constructor body, so an override must not depend on fields that body sets.
        /// </summary>
        public abstract string GetPath();

        private string _path;
        protected IEnumerable<DeserializedObjectFromFile<T>> _configurations = Enumerable.Empty<DeserializedObjectFromFile<T>>();

        private readonly string _excludeFile = "_Default_Configuration.xml";
        private DefaultConfigurationNameProvider _defaultConfigInfo;
        public DefaultConfigurationNameProvider DefaultConfigInfo { get => _defaultConfigInfo; set => _defaultConfigInfo = value; }

        //<summary>
        //Returns collection of deserialized configuration from files.
        //</ summary>
        public IEnumerable<DeserializedObjectFromFile<T>> Configurations => _configurations;

        /// <summary>
        /// Passing false skips Init, so a subclass can finish its own setup first and then call
        /// Init itself.
        /// </summary>
        public GenericRepository(bool init = true)
        {
            if (init)
            {
                Init();
            }
        }

        public GenericRepository(string path)
        {
            try
            {
                _path = path;
                ReLoad();
            }
            catch { }
        }

        /// <summary>
        /// Exceptions are swallowed; if GetPath throws, `_path` keeps its old value and nothing is
        /// reloaded.
        /// </summary>
        public void Init()
        {
            try
            {
                _path = GetPath();

                Directory.CreateDirectory(_path);

                _defaultConfigInfo = DefaultConfigurationNameProvider.GetDefaultConfigInfo(_path);

                ReLoad();
            }
            catch { }
        }

        //<summary>
        //Recalcuates configurations from files.
        //</ summary>
        public virtual void ReLoad()
        {
            SerializedTypeProvider typeProvider = new SerializedTypeProvider(_path);
            typeProvider.ExcludeNames = new List<string> { _excludeFile };
            // Passes false where ConfigurationFilesRepositorySimple passes true; the hook on the
            // next line may then filter or replace what was read.
            _configurations = typeProvider.GetObjectsAndFileInfoFromPath<T>(false);
            _configurations = OnAllConfigurationsWasReadFromRepository(Configurations);
        }

        public virtual bool SaveConfigurationWithInstanceLogic(T config, bool plsOnlyInstances = false)
        {
            return false;
        }

        protected virtual IEnumerable<DeserializedObjectFromFile<T>> OnAllConfigurationsWasReadFromRepository(IEnumerable<DeserializedObjectFromFile<T>> configs)
        {
            return configs;
        }

        //<summary>
        //Returns default configuration.
        //</ summary>
        public DeserializedObjectFromFile<T> GetDefaultConfig()
        {
            try
            {
                // A null `_defaultConfigInfo` or null Item throws here and is caught; the fallback
                // below skips null entries, null Items and the name "-1", and returns null if none
                // remain.
                var configToReturn = Configurations.FirstOrDefault(x => x.Item.ConfigurationName == _defaultConfigInfo.ConfigurationName);

                //try return config with name matching
                if (configToReturn is not null && configToReturn.Item is not null)
                {
                    return configToReturn;
                }
            }
            catch { }

            //try return first onw if not to empty
            return Configurations?.FirstOrDefault(x => x != null && x.Item != null && x.Item.ConfigurationName != "-1");
        }

        //<summary>
        //Returns default configuration.
        //</ summary>
        public T GetDefaultConfiggg()
        {
            try
            {
                // Any() stops at the first element, so a reload happens only when the snapshot is
                // empty.
                if (!_configurations.Any())
                {
                    ReLoad();
                }

                //try return config with name matching
                var configToReturn = GetConfigBaseInfo().FirstOrDefault(x => x.ConfigurationName == _defaultConfigInfo?.ConfigurationName);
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

            // Every path returns a non-null value, because an empty result or an exception ends
            // with a new T().
            return new T();
        }

        public virtual T GetNewDefaultConfig()
        { return new T(); }

        public virtual bool InsertToConfigurationsPartOrSheathing(T newConfig)
        {
            //nothing here
            return false;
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
                    if (configFromFile == null || configFromFile.Item == null)
                    {
                        continue;
                    }
                    resultList.Add(configFromFile.Item);
                }
            }
            catch { }

            // Both lookups in GetDefaultConfiggg read through this hook, so overriding
            // OnConfigReturn also changes which default is chosen.
            return OnConfigReturn(resultList);
        }

        public virtual List<T> OnConfigReturn(List<T> configs)
        { return configs; }

        public T GetConfiguration(string name)
        {
            // Searches only the in-memory snapshot and returns default(T) when no name matches.
            var found = Configurations?.FirstOrDefault(x => x.Item?.ConfigurationName == name);
            return found is not null ? found.Item : default(T);
        }

        public T GetConfigurationFromDisk(string name)
        {
            T item = default(T);

            try
            {
                // Bypasses the snapshot; with a null `_path` it falls back to GetPath, so name
                // "main" reads "<path>/main.xml", and any failure returns default(T).
                item = (T)AppDomainUtils.ApplicationData.DeserializeXmlFromPath(typeof(T), System.IO.Path.Combine(_path ?? GetPath(), name + ".xml"), false);
            }
            catch { }

            return item;
        }

        /// <summary>
        /// Write-only setter that replaces the snapshot directly, without passing through
        /// OnAllConfigurationsWasReadFromRepository.
        /// </summary>
        public IEnumerable<DeserializedObjectFromFile<T>> SetConfigurations
        {
            set => _configurations = value;
        }
    }
}
