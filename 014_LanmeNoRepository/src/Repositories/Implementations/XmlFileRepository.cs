/*
 * Reads and writes one XML file, set up through fluent setters that each return this. Load tries
 * the manual function or the reader, then the legacy function (resaving its result), then load
 * processing, then the default provider (also resaved). Save serializes through the reader only in
 * Full mode. Apart from the cases Save checks, the access mode also stops Load's write-backs in
 * Read mode, and Delete ignores it.
 */
using System;
using LanmeNo.Repository.Data.Factory.Interfaces;
using LanmeNo.Repository.Data.Xml.Implemantations;
using LanmeNo.Repository.Data.Xml.Interfaces;
using LanmeNo.Repository.Repositories.Interfaces;
using LanmeNo.Utilities;

namespace LanmeNo.Repository.Repositories.Implementations
{
    /// <summary>
    /// Used when we need access to XML configuration file with disk.
    /// </summary>
    public class XmlFileRepository<T> : IRepository<T> where T : class
    {
        /// <summary>
        /// The private constructor leaves the reader null, so this factory sets an XmlFullReader on
        /// the same path right away.
        /// </summary>
        public static XmlFileRepository<T> Create(string filePath)
        {
            return new XmlFileRepository<T>(filePath)
                .SetReader(new XmlFullReader<T>(filePath));
        }

        private string _fileFullPath;
        private IXmlReader<T> _xmlReader;
        private IFactory<T> _defaultSettingsProvider;
        private Func<string, T> _manualDeserializationFunc;
        private Func<string, T> _legacyDeserializationFunc;
        private AccessType _accessMode = AccessType.Full;
        /// <summary>
        /// Both start as identity functions, and the setters fall back to identity on null, so Load
        /// and Save always have a function to call.
        /// </summary>
        private Func<T, T> _loadProcessingFunc = item => item;
        private Func<T, T> _saveProcessingFunc = item => item;

        private XmlFileRepository(string fileFullPath)
        {
            _fileFullPath = fileFullPath;
        }

        public XmlFileRepository(string fileFullPath, IXmlReader<T> xmlReader)
        {
            _fileFullPath = fileFullPath;
            _xmlReader = xmlReader;
        }

        public XmlFileRepository<T> SetDefaultProvider(IFactory<T> defaultSettingsProvider)
        {
            _defaultSettingsProvider = defaultSettingsProvider;
            return this;
        }

        public XmlFileRepository<T> SetReader(IXmlReader<T> reader)
        {
            _xmlReader = reader;
            return this;
        }

        /// <summary>
        /// if function != null executed before default
        /// </summary>
        public XmlFileRepository<T> SetManualDeserializeFunc(Func<string, T> func)
        {
            _manualDeserializationFunc = func;
            return this;
        }

        /// <summary>
        /// function is called when value == default(T)
        /// </summary>
        public XmlFileRepository<T> SetLegacyDeserializeFunc(Func<string, T> func)
        {
            _legacyDeserializationFunc = func;
            return this;
        }

        public XmlFileRepository<T> SetAccessor(AccessType mode)
        {
            _accessMode = mode;
            return this;
        }

        public void SetAccessMode(AccessType mode)
        {
            this._accessMode = mode;
        }

        public AccessType GetAccessMode()
        {
            return this._accessMode;
        }

        public XmlFileRepository<T> SetLoadProcessingFunc(Func<T, T> func)
        {
            _loadProcessingFunc = func ?? (arg => arg);
            return this;
        }

        public XmlFileRepository<T> SetSaveProcessingFunc(Func<T, T> func)
        {
            _saveProcessingFunc = func ?? (arg => arg);
            return this;
        }

        public T Load()
        {
            // The manual function is used only when it is set and the file exists; in every other
            // case the reader deserializes.
            T item = _manualDeserializationFunc is null || !InputOutputUtilities.FileExists(_fileFullPath)
                ? _xmlReader.DeserializeItem()
                : _manualDeserializationFunc.Invoke(_fileFullPath);

            // Runs only when the first attempt gave null; a legacy result is saved at once in the
            // current format unless the mode is Read, and that save happens before load
            // processing.
            if (item is null && _legacyDeserializationFunc is not null)
            {
                item = _legacyDeserializationFunc.Invoke(_fileFullPath);

                //convert legacy file
                if (item is not null && _accessMode != AccessType.Read)
                {
                    Save(item);
                }
            }

            //process loaded
            item = _loadProcessingFunc?.Invoke(item);

            //not found any settings
            if (item is null && _defaultSettingsProvider is not null)
            {
                // The default is saved unless the mode is Read; in modes other than Full, Save
                // writes nothing.
                item = _defaultSettingsProvider.Construct();

                //attempt to save first history configuration
                if (_accessMode != AccessType.Read)
                {
                    Save(item);
                }
            }

            return item;
        }

        public bool Save(T item)
        {
            if (_accessMode == AccessType.Full)
            {
                // The save processing function is applied just before serializing, so the stored
                // form may differ from the item passed in.
                return _xmlReader.SerializeItem(_saveProcessingFunc?.Invoke(item));
            }
            else if (_accessMode == AccessType.Read)
            {
                return true;
            }
            return false;
        }

        public bool Delete()
        {
            if (System.IO.File.Exists(_fileFullPath))
            {
                System.IO.File.Delete(_fileFullPath);

                // Checks again that the file is gone after the delete.
                return !System.IO.File.Exists(_fileFullPath);//true control in directory
            }
            else
            { return false; }
        }
    }
}
