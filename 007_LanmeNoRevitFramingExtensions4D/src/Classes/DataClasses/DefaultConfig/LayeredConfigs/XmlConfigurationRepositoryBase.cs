/*
 * The XML configurations of a folder (opening or joined-opening configurations, one file each):
 * read from their files when the repository is made and on ReLoad, after which AfterReload lets a
 * repository of a kind keep its own configurations and check them. The folder's default
 * configuration is the one its default-name record names, or else the first.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LanmeNo.Repository.Common;
using LanmeNo.Repository.Configuration;
using LanmeNo.Repository.Repositories.Interfaces;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs
{
    public abstract class XmlConfigurationRepositoryBase<T> : IConfigurationFilesRepositorySimple<T> where T : class, IXmlConfigurationBase
    {
        private readonly string _path;
        private readonly DefaultConfigurationNameProvider _defaultConfigInfo;

        /// <summary>The folder the configurations are read from.</summary>
        public string PathToDirectory => _path;

        public IEnumerable<DeserializedObjectFromFile<T>> Configurations { get; set; } = new List<DeserializedObjectFromFile<T>>();

        protected XmlConfigurationRepositoryBase(string path, bool createDirectoryIfNotExists = true)
        {
            _path = path;
            try
            {
                if (createDirectoryIfNotExists)
                    Directory.CreateDirectory(_path);
                _defaultConfigInfo = DefaultConfigurationNameProvider.GetDefaultConfigInfo(_path);
            }
            catch
            {
            }
            ReLoad();
        }

        /// <summary>Reads the configurations from their files again (none when the folder is missing), then AfterReload.</summary>
        public void ReLoad()
        {
            try
            {
                Configurations = Directory.Exists(_path)
                    ? new SerializedTypeProvider(_path).GetObjectsAndFileInfoFromPath<T>(false)
                    : new List<DeserializedObjectFromFile<T>>();
            }
            catch
            {
                Configurations = new List<DeserializedObjectFromFile<T>>();
            }
            AfterReload();
        }

        /// <summary>Called after the configurations were read.</summary>
        public virtual void AfterReload()
        {
        }

        /// <summary>The configurations read (addToCount is not told apart).</summary>
        public List<T> GetConfigBaseInfo(bool addToCount = false) =>
            Configurations.Where(x => x?.Item != null).Select(x => x.Item).ToList();

        public DeserializedObjectFromFile<T> GetDefaultConfig()
        {
            var named = Configurations.FirstOrDefault(x => x?.Item != null && x.Item.ConfigurationName == _defaultConfigInfo?.ConfigurationName);
            return named ?? Configurations.FirstOrDefault(x => x?.Item != null);
        }
    }
}
