/*
 * Two IDirectoryRepository implementations. The dummy one stores nothing and returns fixed values.
 * XmlDirectoryRepository keeps each item as its own file, fileName + FileExtension under
 * RepositoryFullPath, and has its factory build a fresh XML reader for that path on every save or
 * load. Load falls back to a provider-built default and writes it back, and GetAll leaves the
 * directory scan to SerializedTypeProvider.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LanmeNo.Repository.Common;
using LanmeNo.Repository.Data.Factory.Interfaces;
using LanmeNo.Repository.Data.Xml;
using LanmeNo.Repository.Data.Xml.Interfaces;
using LanmeNo.Repository.Repositories.Interfaces;
using LanmeNo.Utilities;

namespace LanmeNo.Repository.Repositories.Implementations
{
    //<summary>
    //Class serves as repository of items represented through separate files with xml format in Directory.
    //</ summary>

    public class DummyDirectoryRepository<T> : IDirectoryRepository<T> where T : class
    {
        /// <summary>
        /// Defaults to the system temp directory, although no method of this class reads it.
        /// </summary>
        public string RepositoryFullPath { get; set; } = Path.GetTempPath();

        public string Save(string fileName, T item)
        {
            return string.Empty;
        }

        public T Load(string fileName)
        {
            return default(T);
        }

        public bool Delete(string fileName)
        {
            return false;
        }

        public List<T> GetAll()
        {
            // Returns a one-element list holding default(T), which is null for a class type,
            // rather than an empty list.
            return new List<T> { default(T) };
        }
    }

    public class XmlDirectoryRepository<T> : IDirectoryRepository<T>
    {
        public string RepositoryFullPath { get; set; }

        private IFactory<IXmlReader<T>, String> _xmlReaderFactory;
        private IFactory<T> _defaultSettingsProvider;

        public string FileExtension = ".xml";

        public string Save(string fileName, T configuration)
        {
            // For example, RepositoryFullPath "cfg" and fileName "main" give Path.Combine("cfg",
            // "main.xml").
            string savePath = Path.Combine(this.RepositoryFullPath, fileName + this.FileExtension);

            // A new reader is built for this path; an empty string tells the caller that
            // serialization failed.
            return _xmlReaderFactory.Construct(savePath).SerializeItem(configuration) ? savePath : "";
        }

        public XmlDirectoryRepository(string repositoryFullPath, IFactory<IXmlReader<T>, String> xmlReaderFactory)
        {
            this.RepositoryFullPath = repositoryFullPath;
            this._xmlReaderFactory = xmlReaderFactory;
        }

        public XmlDirectoryRepository(string repositoryFullPath, IFactory<IXmlReader<T>, String> xmlReaderFactory, IFactory<T> defaultSettingsProvider) : this(repositoryFullPath, xmlReaderFactory)
        {
            this._defaultSettingsProvider = defaultSettingsProvider;
        }

        public T Load(string fileName)
        {
            T item = _xmlReaderFactory.Construct(Path.Combine(this.RepositoryFullPath, fileName + FileExtension)).DeserializeItem();

            // When the file gives no item, the provider's default is written to disk so the next
            // Load finds it; the result of that save is ignored.
            if (item is null && _defaultSettingsProvider is not null)
            {
                item = _defaultSettingsProvider.Construct();

                Save(fileName, item);
            }

            return item;
        }

        public bool Delete(string fileName)
        {
            string path = Path.Combine(this.RepositoryFullPath, fileName + this.FileExtension);

            if (File.Exists(path))
            {
                File.Delete(path);

                // Checks again that the file is gone after the delete.
                return !File.Exists(path); //true control in directory
            }
            else
            { return false; }
        }

        public List<T> GetAll()
        {
            // Which files are read, and whether FileExtension counts, is up to
            // SerializedTypeProvider.
            SerializedTypeProvider typeProvider = new SerializedTypeProvider(this.RepositoryFullPath);

            return typeProvider.GetObjectsFromPath<T>(true);
        }
    }
}
