/*
 * Builder that collects the parts of an XML file repository for one file path and hands them to
 * XmlFileRepository<T>. Create is the only way to get an instance. Each Set call stores one part,
 * replaces any earlier value, and returns the builder for chaining. Build fills in an
 * XmlFullReader<T> over the same path when no reader was set, and passes the default provider and
 * both processing functions on as they are, null included.
 */
using LanmeNo.Repository.Configuration;
using LanmeNo.Repository.Configuration.Interfaces;
using LanmeNo.Repository.Data.Factory.Interfaces;
using LanmeNo.Repository.Data.Xml.Implemantations;
using LanmeNo.Repository.Data.Xml.Interfaces;
using LanmeNo.Repository.Repositories.Implementations;
using LanmeNo.Repository.Repositories.Interfaces;

namespace LanmeNo.Repository.Data.Factory.Implemantations
{
    public class RepositoryXmlBuilder<T> where T : class
    {
        string _filePath;
        IFactory<T> _defaultProvider;
        IXmlReader<T> _reader;

        System.Func<T, T> _loadProcessingFunc;
        System.Func<T, T> _saveProcessingFunc;

        RepositoryXmlBuilder(string filePath)
        {
            _filePath = filePath;
        }

        public static RepositoryXmlBuilder<T> Create(string filePath)
        {
            return new RepositoryXmlBuilder<T>(filePath);
        }

        public RepositoryXmlBuilder<T> SetDefaultProvider(IFactory<T> defaultSettingsProvider)
        {
            _defaultProvider = defaultSettingsProvider;
            return this;
        }

        public RepositoryXmlBuilder<T> SetReader(IXmlReader<T> reader)
        {
            _reader = reader;
            return this;
        }

        public RepositoryXmlBuilder<T> SetLoadProcessingFunc(System.Func<T, T> func)
        {
            _loadProcessingFunc = func;
            return this;
        }

        public RepositoryXmlBuilder<T> SetSaveProcessingFunc(System.Func<T, T> func)
        {
            _saveProcessingFunc = func;
            return this;
        }

        public IRepository<T> Build()
        {
            if (_reader == null)
            {
                
                // The default reader is stored in the field, so later Build calls on this builder
                // reuse the same reader instance.
                _reader = new XmlFullReader<T>(_filePath);
            }

            return XmlFileRepository<T>.Create(_filePath)
                .SetReader(_reader)
                .SetDefaultProvider(_defaultProvider)
                .SetLoadProcessingFunc(_loadProcessingFunc)
                .SetSaveProcessingFunc(_saveProcessingFunc);
        }
    }
}
