/*
 * The origin point setting of an export configuration: what an exported frame's origin is taken
 * from.
 */
namespace LanmeNo.CncWood.ExporterConfiguration
{
    public partial class ExportConfiguration
    {
        public FramesOriginPointSetup FramesOriginPointSetup { get; set; } = new FramesOriginPointSetup();
    }
}
