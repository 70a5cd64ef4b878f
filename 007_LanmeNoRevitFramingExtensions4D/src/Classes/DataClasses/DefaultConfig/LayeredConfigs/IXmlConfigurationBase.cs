/*
 * A framing configuration kept in an XML file of its folder (frame, opening or details
 * configuration): its name and GUID, whether it ships with the tool, and whether all the types it
 * names were found in the project.
 */
using LanmeNo.Repository.Configuration;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs
{
    public interface IXmlConfigurationBase : IXmlConfiguration, IXmlConfigurationValid
    {
    }
}
