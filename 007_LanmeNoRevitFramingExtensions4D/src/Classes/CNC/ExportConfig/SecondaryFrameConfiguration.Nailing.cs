/*
 * How a secondary frame is nailed to the frame under it, and what the CNC export writes its
 * members as.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public partial class SecondaryFrameConfiguration
    {
        public FramingNailConfiguration FramingNailSettings { get; set; } = new FramingNailConfiguration();

        public SecondaryFramingElementsType SecondaryFrameElementsAs { get; set; }
    }
}
