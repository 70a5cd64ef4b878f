/*
 * Reads and writes one object of type T as a whole XML file at a fixed path through
 * SerializationUtils.Serializer. DeserializeItem returns null when the file is missing or any
 * error occurs. SerializeItem creates the target folder first and reports success as a bool. The
 * two-argument constructor turns on a can-deserialize check that is passed to the deserializer,
 * and DeserializeItem is virtual so subclasses can add fallbacks.
 */
using LanmeNo.CollectionExtensions; using LanmeNo.Utilities;
using System;
using System.Collections.Generic;
using System.IO;
using LanmeNo.Repository.Data.Xml.Interfaces;

namespace LanmeNo.Repository.Data.Xml.Implemantations
{
    public class XmlFullReader<T> : IXmlReader<T> where T : class
    {
        private bool _checkForCanDeserialize = false;
        public string XmlFilePath { get; private set; }

        public XmlFullReader(string repositoryPath)
        {
            XmlFilePath = repositoryPath;
        }

        public static XmlFullReader<T> Create(string xmlFilePath)
        {
            return new XmlFullReader<T>(xmlFilePath);
        }

        public XmlFullReader(string repositoryPath, bool checkForCanDeserialize)
            : this(repositoryPath)
        {
            _checkForCanDeserialize = checkForCanDeserialize;
        }

        public virtual T DeserializeItem()
        {
            T deserializedConfigurations = null;
            try
            {
                if (InputOutputUtilities.FileExists(XmlFilePath))
                {
                    deserializedConfigurations = SerializationUtils.Serializer.DeserializeXml(typeof(T), XmlFilePath, false, _checkForCanDeserialize) as T;
                }
            }
            catch
            {
            }

            return deserializedConfigurations;
        }

        public bool SerializeItem(T item)
        {
            // Directory creation runs outside the try, so its exceptions reach the caller instead
            // of producing false.
            CreateDirectoryIfNotExist(XmlFilePath);

            try
            {
                SerializationUtils.Serializer.SerializeXml(item, XmlFilePath);
                return true;
            }
            catch (Exception e)
            {
            }

            return false;
        }

        private void CreateDirectoryIfNotExist(string fullPath)
        {
            var directory = Path.GetDirectoryName(fullPath);
            // Path.GetDirectoryName gives an empty string for a bare name such as "config.xml",
            // and then nothing is created.
            if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }
        }
    }
}
