/*
 * Extends XmlFullReader<T> with a fallback chain. When the main file is missing or yields null,
 * each additional reader is asked in list order and the first non-null result wins. With
 * serializeOnResult set, that result is written to the main path through the base SerializeItem,
 * whose return value is ignored.
 */
using LanmeNo.CollectionExtensions; using LanmeNo.Utilities;
using System.Collections.Generic;
using LanmeNo.Repository.Data.Xml.Interfaces;

namespace LanmeNo.Repository.Data.Xml.Implemantations 
{
    public class XmlFullReaderAdditionalReaders<T> : XmlFullReader<T> where T : class
    {
        private bool _checkForCanDeserialize = false;
        List<IXmlReader<T>> _additionalReaders;
        bool _serializeOnResult = false;

        public XmlFullReaderAdditionalReaders(string repositoryPath, List<IXmlReader<T>> additionalReaders, bool serializeOnResult, bool checkForCanDeserialize)
            : base(repositoryPath, checkForCanDeserialize)
        {
            _serializeOnResult = serializeOnResult;
            _checkForCanDeserialize = checkForCanDeserialize;
            _additionalReaders = additionalReaders;
        }

        public override T DeserializeItem()
        {
            T deserializedConfigurations = null;
            // If an additional reader throws, the catch ends the chain and later readers are not
            // tried; if writing the found result throws, that result is still returned.
            try
            {
                if (InputOutputUtilities.FileExists(XmlFilePath))
                {
                    deserializedConfigurations = SerializationUtils.Serializer.DeserializeXml(typeof(T), XmlFilePath, false, _checkForCanDeserialize) as T;
                }

                // A null or empty reader list means no fallback, so the main file's result,
                // possibly null, is returned.
                if (deserializedConfigurations == null && !_additionalReaders.IsNullOrEmptyIList())
                {
                    foreach (var reader in _additionalReaders)
                    {
                        deserializedConfigurations = reader.DeserializeItem();
                        if (deserializedConfigurations != null)
                        {
                            if (_serializeOnResult) SerializeItem(deserializedConfigurations);
                            break;
                        }
                    }
                }
            }
            catch
            {
            }

            return deserializedConfigurations;
        }
    }
}
