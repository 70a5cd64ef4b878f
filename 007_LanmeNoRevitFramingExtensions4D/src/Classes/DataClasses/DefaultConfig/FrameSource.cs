/*
 * Selects whether values are taken from the main frame or from the frame currently being
 * processed.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm;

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
