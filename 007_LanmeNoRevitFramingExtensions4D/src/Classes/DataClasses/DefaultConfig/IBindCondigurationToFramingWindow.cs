/*
 * Binds an XML configuration, for a given structural material and configuration type, to the
 * framing window as its current configuration.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs;
using Autodesk.Revit.DB.Structure;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public interface IBindCondigurationToFramingWindow
    {
        void BindCurrentConfig(IXmlConfigurationBase configBase,
            StructuralMaterialType materialType, ConfigurationType ct);
    }
}
