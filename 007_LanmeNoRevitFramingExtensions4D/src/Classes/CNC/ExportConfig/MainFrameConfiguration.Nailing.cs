/*
 * The main frame settings the CNC export reads besides the plates-to-studs nailing: the nailing of
 * the rotated top plates and of the pads, and the types the pads and plates are written as.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public partial class MainFrameConfiguration
    {
        public PlatesToStudsNailingConfiguration RotatedPlatesNailingSettings { get; set; } = new PlatesToStudsNailingConfiguration();

        public PadsNailingConfiguration PadsNailingSettings { get; set; } = new PadsNailingConfiguration();

        public PadsConfiguration PadsSettings { get; set; } = new PadsConfiguration();

        public PlatesConfiguration PlatesSettings { get; set; } = new PlatesConfiguration();

        public bool PerformBottomPlatesToStudsNailing() => BottomPlatesNailingSettings?.Perform == true;

        public bool PerformTopPlatesToStudsNailing() => TopPlatesNailingSettings?.Perform == true;
    }
}
