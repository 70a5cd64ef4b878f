/*
 * What the CNC exporter's configuration window shows for the selected configuration.
 */
using LanmeNo.CommonControls.UI.TreeConfiguration.Classes;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.CncExporter
{
    public class ConfigTreeWindowCncExporterVM : TreeWindowVM
    {
        public ConfigTreeWindowCncExporterVM(ConfigurationVM configuration) : base(configuration)
        {
        }
    }
}
