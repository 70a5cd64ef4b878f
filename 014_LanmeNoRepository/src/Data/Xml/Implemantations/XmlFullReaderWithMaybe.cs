/*
 * Reads and writes whole XML files of type T at paths given per call, wrapping each read in
 * Maybe<T>. DeserializeItems reads each path in order and keeps the values that DeserializeItem's
 * Maybe passes to Do. Only a missing file gives None; a file that exists but fails to deserialize
 * goes to Maybe<T>.Some with null.
 */
using LanmeNo.CollectionExtensions; using LanmeNo.Utilities;
using System.Collections.Generic;
using System.IO;
using LanmeNo.Repository.Data.Xml.Interfaces;

namespace LanmeNo.Repository.Data.Xml.Implemantations 
{
    public class XmlFullReaderWithMaybe<T> : IXmlReaderWithMaybe<T> where T : class
    {
        public XmlFullReaderWithMaybe(string repositoryPath)
        {
            RepositoryPath = repositoryPath;
        }

        public string RepositoryPath { get; private set; }

        public List<T> DeserializeItems(IEnumerable<string> fullPaths)
        {
            List<T> configurations = new List<T>();
            foreach (var oneFile in fullPaths)
            {
                DeserializeItem(oneFile).Do(c => configurations.Add(c));
            }

            return configurations;
        }

        public Maybe<T> DeserializeItem(string fullPath)
        {
            if (!File.Exists(fullPath))
            {
                return Maybe<T>.None();
            }

            T deserializedConfigurations = null;
            try
            {
                deserializedConfigurations = SerializationUtils.Serializer.DeserializeXml(typeof(T), fullPath, false, false) as T;
            }
            catch
            {
            }
            return Maybe<T>.Some(deserializedConfigurations);
        }

        public void SerializeItem(T item, string fullPath)
        {
            string fullPathNew = fullPath;
            // Folder creation runs outside the try, so its exceptions reach the caller. Serializer
            // errors are swallowed, and the caller gets no sign of them.
            CreateDirectoryIfNotExist(fullPathNew);

            try
            {
                SerializationUtils.Serializer.SerializeXml(item, fullPathNew);
            }
            catch
            {
            }
        }

        private void CreateDirectoryIfNotExist(string fullPath)
        {
            var directory = Path.GetDirectoryName(fullPath);
            // An empty directory part, as for a bare file name, means nothing is created.
            if(!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }
        }
    }
}
