/*
 * Loads and saves a single item through an IXmlReader, or through an optional deserialize function
 * that takes Url. Load tries the function or the reader, applies the load processing function to a
 * non-null result, and builds a default from the provider if still null. Save respects the access
 * mode, applying the save processing function before serializing in Full mode. Url is set only by
 * the constructors that take a string.
 */
using System;
using System.Net.Http;
using LanmeNo.Repository.Data.Factory.Interfaces;
using LanmeNo.Repository.Data.Xml.Interfaces;
using LanmeNo.Repository.Repositories.Interfaces;
using LanmeNo.Utilities;

namespace LanmeNo.Repository.Repositories.Implementations
{
    public class XmlCloudRepository<T> : IRepository<T> where T : new()
    {
        public string Url { get; private set; }

        private IXmlReader<T> _dataReader;
        public IXmlReader<T> DataReader => _dataReader;
        /// <summary>
        /// Starts at Full, so Save writes until SetAccessMode changes the mode.
        /// </summary>
        private AccessType _accessMode = AccessType.Full;

        private IFactory<T> _defaultSettingsProvider;
        private static System.Net.Http.HttpClient _httpClient = new System.Net.Http.HttpClient();
        private Func<string, T> _deserializeFunc;

        private Func<T, T> _loadProcessingFunc;
        private Func<T, T> _saveProcessingFunc;

        public XmlCloudRepository(IXmlReader<T> dataReader)
        {
            this._dataReader = dataReader;
        }

        public XmlCloudRepository(string repositoryConnectionString, IXmlReader<T> dataReader)
        {
            this.Url = repositoryConnectionString;
            this._dataReader = dataReader;
        }

        /// <summary>
        /// The string argument is stored as Url, the value handed to the deserialize function.
        /// </summary>
        public XmlCloudRepository(string repositoryFullPath, IXmlReader<T> xmlReader, IFactory<T> defaultSettingsProvider) : this(repositoryFullPath, xmlReader)
        {
            this._defaultSettingsProvider = defaultSettingsProvider;
        }

        public XmlCloudRepository(string repositoryFullPath, IXmlReader<T> xmlReader, IFactory<T> defaultSettingsProvider, Func<T, T> loadProcessingFunc, Func<T, T> saveProcessingFunc, Func<string, T> deserializeFunc = null)
            : this(repositoryFullPath, xmlReader, defaultSettingsProvider)
        {
            _loadProcessingFunc = loadProcessingFunc;
            _saveProcessingFunc = saveProcessingFunc;
            _deserializeFunc = deserializeFunc;
        }

        public bool Save(T item)
        {
            if (this._accessMode == AccessType.Full)
            {
                // Processing applies only to a non-null item, and its result, not the original, is
                // what gets serialized.
                if (item is not null && _saveProcessingFunc is not null)
                {
                    item = _saveProcessingFunc(item);
                }

                return _dataReader.SerializeItem(item);
            }
            else if (this._accessMode == AccessType.Read)
            {
                // Read mode reports success without writing anything, so callers treat the save as
                // done; every other mode except Full returns false.
                return true;
            }
            return false;
        }

        public T Load()
        {
            T item = default(T);

            try
            {
                // Exceptions from either source are swallowed and leave item as default(T).
                item = _deserializeFunc is not null
                    ? _deserializeFunc(Url)
                    : _dataReader.DeserializeItem();
            }
            catch
            {

            }

            if (item is not null && _loadProcessingFunc is not null)
            {
                item = _loadProcessingFunc(item);
            }

            // The provider's default is neither processed nor saved, unlike XmlFileRepository,
            // which writes it back.
            if (item is null && _defaultSettingsProvider is not null)
            {
                item = _defaultSettingsProvider.Construct();
            }

            return item;
        }

        public bool Delete()
        {
            // Always reports failure; nothing is removed.
            return false;
        }

        public void SetAccessMode(AccessType mode)
        {
            this._accessMode = mode;
        }

        public AccessType GetAccessMode()
        {
            return this._accessMode;
        }
    }
}
