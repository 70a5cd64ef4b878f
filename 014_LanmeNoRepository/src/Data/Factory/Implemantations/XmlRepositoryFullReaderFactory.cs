/*
 * Factories that map a file path to an IRepository<T>. XmlRepositoryFullReaderFactory builds a new
 * XML file repository per path through RepositoryXmlBuilder with its default reader, sharing one
 * default provider across all repositories it creates. DummyRepositoryFactory returns a new
 * DymmyRepository on every call, whatever the path.
 */
using LanmeNo.Repository.Data.Factory.Interfaces;
using LanmeNo.Repository.Repositories;
using LanmeNo.Repository.Repositories.Interfaces;

namespace LanmeNo.Repository.Data.Factory.Implemantations
{
    public class XmlRepositoryFullReaderFactory<T> : IFactory<IRepository<T>, string> where T : class
    {
        IFactory<T> _defaultSettingsProvider;
        public XmlRepositoryFullReaderFactory(IFactory<T> defaultSettingsProvider = null)
        {
            _defaultSettingsProvider = defaultSettingsProvider;
        }

        public IRepository<T> Construct(string filePath)
        {
            return RepositoryXmlBuilder<T>.Create(filePath)
                .SetDefaultProvider(_defaultSettingsProvider)
                .Build();
        }
    }

    public class DummyRepositoryFactory<T> : IFactory<IRepository<T>, string> where T : class
    {
        IFactory<T> _defaultSettingsProvider;
        public DummyRepositoryFactory(IFactory<T> defaultSettingsProvider = null)
        {
            _defaultSettingsProvider = defaultSettingsProvider;
        }

        public IRepository<T> Construct(string filePath)
        {
            return new DymmyRepository<T>();
        }
    }

    /// <summary>
    /// Stores nothing: Save and Delete report false, Load returns null, the access mode is always
    /// None, and setting it has no effect.
    /// </summary>
    public class DymmyRepository<T> : IRepository<T> where T : class
    {
        public void SetAccessMode(AccessType mode)
        {
            
        }
        public AccessType GetAccessMode()
        {
            return AccessType.None;
        }
        public bool Save(T item)
        {
            return false;
        }
        public T Load()
        {
            return null;
        }
        public bool Delete()
        {
            return false;
        }
    }
}
