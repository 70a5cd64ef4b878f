/*
 * The naming of an export configuration's files by name prefixes and a separator.
 */
using LanmeNo.CncUtils.Model.FileNamimg;

namespace LanmeNo.CncWood.ExporterConfiguration
{
    public partial class ExportConfiguration
    {
        public FileNamingConfiguration FileNamingConfig { get; set; } = new FileNamingConfiguration();
    }
}
