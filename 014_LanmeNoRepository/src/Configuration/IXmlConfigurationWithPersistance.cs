/*
 * Persist takes an optional name, defaulting to empty, and reports success as a bool.
 */
namespace LanmeNo.Repository.Configuration
{
    public interface IXmlConfigurationWithPersistance<T> where T : IXmlConfiguration
    {
        bool Persist(string name = "");
    }
}
