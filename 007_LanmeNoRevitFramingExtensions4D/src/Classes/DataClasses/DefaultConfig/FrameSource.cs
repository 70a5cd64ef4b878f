/*
 * Selects whether values are taken from the main frame or from the frame currently being
 * processed.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public enum FrameSource
    {
        [Localized("globalCaptionMainFrame", "Main Frame")]
        MainFrame,

        [Localized("globalCaptionCurrentFrame", "Current Frame")]
        CurrentFrame
    }
}
