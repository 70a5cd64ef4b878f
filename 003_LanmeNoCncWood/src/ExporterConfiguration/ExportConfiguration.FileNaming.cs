/*
 * The naming of an export configuration's files and folders by parameters.
 */
using LanmeNo.CncWood.ExporterConfiguration.FileNamings;

namespace LanmeNo.CncWood.ExporterConfiguration
{
    public partial class ExportConfiguration
    {
        public FileNamingByParamsConfiguration FileNamingConfigByParams { get; set; } = new FileNamingByParamsConfiguration();
    }
}
