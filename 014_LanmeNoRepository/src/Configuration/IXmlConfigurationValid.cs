/*
 * Contract exposing a single read-write IsValid flag.
 */
namespace LanmeNo.Repository.Configuration 
{
    public interface IXmlConfigurationValid
    {
        bool IsValid { get; set; }
    }
}
