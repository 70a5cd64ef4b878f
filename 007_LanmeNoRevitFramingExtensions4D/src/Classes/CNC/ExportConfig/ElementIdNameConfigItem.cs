/*
 * Which value names the elements of one kind of host layer (HostNamingLayerType) in the CNC
 * export; by default their CNC part name and number (HostName).
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public class ElementIdNameConfigItem
    {
        public HostNamingLayerType HostLayerType { get; set; }

        public ElementIdNameType NameType { get; set; } = ElementIdNameType.HostName;
    }
}
