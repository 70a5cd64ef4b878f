/*
 * Extends IConfiguration with a read-write IsPedefinedConfig flag.
 */
namespace LanmeNo.Repository.Configuration
{
    public interface IXmlConfiguration : Interfaces.IConfiguration
    {
        bool IsPedefinedConfig { get; set; }
    }
}
