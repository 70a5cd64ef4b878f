/*
 * The main frame settings of an advanced configuration: its nailing filters and how the bottom and
 * top plates are nailed to the studs.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public partial class MainFrameConfiguration
    {
        public MainFrameFilters Filters { get; set; } = new MainFrameFilters();

        public PlatesToStudsNailingConfiguration BottomPlatesNailingSettings { get; set; } = new PlatesToStudsNailingConfiguration();

        public PlatesToStudsNailingConfiguration TopPlatesNailingSettings { get; set; } = new PlatesToStudsNailingConfiguration();
    }
}
