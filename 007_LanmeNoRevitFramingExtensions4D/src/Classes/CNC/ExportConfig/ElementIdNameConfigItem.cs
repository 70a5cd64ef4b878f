/*
 * The value that names the exported elements of one kind of host layer.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public class ElementIdNameConfigItem
    {
        public HostNamingLayerType HostLayerType { get; set; }

        public ElementIdNameType NameType { get; set; }
    }
}
