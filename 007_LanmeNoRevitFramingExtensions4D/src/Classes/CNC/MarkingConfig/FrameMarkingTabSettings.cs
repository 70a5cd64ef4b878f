/*
 * The tabs of the frame naming node of the marking configuration window.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    public class FrameMarkingTabSettings
    {
        public bool AddBundleNamingTab { get; set; }

        public bool AddComponentPanelNamingTab { get; set; }

        public string ComponentPanelNamingTabCaption { get; set; }
    }
}
