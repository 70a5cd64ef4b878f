/*
 * Stores configurations as one XML file each in a folder whose path is asked of the provider on
 * every call, so the folder may change between calls. A file's name without its extension is the
 * configuration's name. Save writes Name.xml, while Get(name) and Delete rebuild that same path
 * from a name. Listing reads every .xml file in the folder, and a derived class can adjust each
 * loaded object through AfterDeserialize.
 */
using LanmeNo.CollectionExtensions;
using LanmeNo.Common.ValueProviders.Implementations;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Config;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.DataRepositories;
using LanmeNo.Utilities.SerializationUtils;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace LanmeNo.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories
{
    public class ConfigurationFileRepository<T> : IRepository<T> where T : class, IConfiguration
    {
        private readonly IProvider<string> _repositoryPathProvider;

        public ConfigurationFileRepository(string repositoryPath)
            : this(new QuickProvider<string>(repositoryPath)) { }

        public ConfigurationFileRepository(IProvider<string> repositoryPathProvider)
        {
            _repositoryPathProvider = repositoryPathProvider;
        }


        public List<T> Get()
        {
            var configNames = GetFileNames();
            return DeserializeConfigurations(configNames.Select(n => Path.GetFileNameWithoutExtension(n)));
        }

        public Maybe<T> Get(string name) => DeserializeConfiguration(name);

        public void Delete(object name)
        {
            // The name is turned into text with ToString and given the .xml extension, and a
            // missing file is simply ignored.
            var filePath = $"{Path.Combine(_repositoryPathProvider.Provide(), name.ToString())}.xml";
            if (File.Exists(filePath))
                File.Delete(filePath);
        }

        public void Save(T configuration)
        {
            // The folder is created first so that the first save into a new folder can write its
            // file.
            GetDirectory();
            SerializeConfiguration(configuration);
        }

        private List<T> DeserializeConfigurations(IEnumerable<string> configNames)
        {
            var configurations = new List<T>();

            // A file that has gone between listing and reading yields None here and is skipped
            // instead of added.
            foreach (var n in configNames)
                DeserializeConfiguration(n).Do(c => configurations.Add(c));

            return configurations;
        }

        private Maybe<T> DeserializeConfiguration(string configName)
        {
            var path = $"{Path.Combine(_repositoryPathProvider.Provide(), configName)}.xml";
            if (!File.Exists(path))
                return Maybe<T>.None();

            var config = Serializer.DeserializeXml(typeof(T), path) as T;

            AfterDeserialize(config);

            return Maybe<T>.Some(config);
        }

        /// <summary>
        /// Any exception while building the path or writing the file is passed on, so Save
        /// reports the failure to its caller in both cases.
        /// </summary>
        private void SerializeConfiguration(T configuration)
        {
            try
            {
                var path = $"{Path.Combine(_repositoryPathProvider.Provide(), configuration.Name)}.xml";

                Serializer.SerializeXml(configuration, path);
            }
            catch { throw; }
        }

        private IEnumerable<string> GetFileNames()
        {
            var folderPath = _repositoryPathProvider.Provide();

            // A null or missing folder gives an empty list instead of an exception.
            if (folderPath == null || !Directory.Exists(folderPath))
                return Enumerable.Empty<string>();

            var di = new DirectoryInfo(folderPath);

            // Full paths are returned lazily; Get strips them to bare names so
            // DeserializeConfiguration can recombine them with the folder.
            return di.EnumerateFiles("*.xml").Select(f => f.FullName);
        }


        /// <summary>
        /// Hook called with each object right after its file is read; the default does nothing.
        /// </summary>
        protected virtual void AfterDeserialize<T0>(T0 config) { }

        private void GetDirectory()
        {
            var path = _repositoryPathProvider.Provide();
            // A null path is skipped, so nothing is created for it.
            if (!Directory.Exists(path) && path != null)
                Directory.CreateDirectory(path);
        }
    }
}
