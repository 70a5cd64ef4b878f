/*
 * Name and GUID pair; ConfigurationNameAndGuid implements it with GUID-based equality.
 */
namespace LanmeNo.Repository.Configuration.Interfaces
{
    public interface IConfiguration
    {
        string ConfigurationName { get; set; }
        string GUID { get; set; }
    }
}
