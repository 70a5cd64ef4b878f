/*
 * Stores items in one location, RepositoryFullPath, through an IXmlReaderWithMaybe. Get(id)
 * ignores its id and always reads RepositoryFullPath. Get() passes the file name without
 * extension, which does not change what is read, and turns the Maybe into a list. Reads and writes
 * pass RepositoryFullPath to the reader unchanged, while Delete removes RepositoryFullPath +
 * ".xml" and ignores its argument.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LanmeNo.CollectionExtensions;
using LanmeNo.Repository.Data.Xml.Interfaces;
using LanmeNo.Repository.Repositories.Interfaces;

namespace LanmeNo.Repository.Repositories.Implementations
{
    public class XmlFileRepositoryWithMaybe<T> : IRepositoryWithMaybe<T>
    {
        public string RepositoryFullPath { get; private set; }

        private IXmlReaderWithMaybe<T> _xmlReader;

        public XmlFileRepositoryWithMaybe(string repositoryFullPath, IXmlReaderWithMaybe<T> xmlReader)
        {
            RepositoryFullPath = repositoryFullPath;
            _xmlReader = xmlReader;
        }

        public List<T> Get()
        {
            return Get(Path.GetFileNameWithoutExtension(RepositoryFullPath)).ToList();
        }

        public Maybe<T> Get(string id)
        {
            return _xmlReader.DeserializeItem(RepositoryFullPath);
        }

        public void Delete(T configuration)
        {
            string filePath = RepositoryFullPath + ".xml";
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }
        }

        public void Save(T configuration)
        {
            _xmlReader.SerializeItem(configuration, RepositoryFullPath);
        }
    }
}
