/*
 * The orderings of an export configuration: of the exported frames and of their members.
 */
using LanmeNo.CncWood.ExporterConfiguration.OrderFramesBy;

namespace LanmeNo.CncWood.ExporterConfiguration
{
    public partial class ExportConfiguration
    {
        public FramesOrderBy FramesOrderingSetup { get; set; } = new FramesOrderBy();

        public FramesOrderBy MembersOrderingSetup { get; set; } = new FramesOrderBy();
    }
}
