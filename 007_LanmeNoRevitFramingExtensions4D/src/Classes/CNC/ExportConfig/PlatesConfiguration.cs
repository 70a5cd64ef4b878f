/*
 * The plate settings of the main frame: the types the plates are written as.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public class PlatesConfiguration
    {
        public PlatesTypesConfiguration PlatesTypes { get; set; } = new PlatesTypesConfiguration();
    }
}
