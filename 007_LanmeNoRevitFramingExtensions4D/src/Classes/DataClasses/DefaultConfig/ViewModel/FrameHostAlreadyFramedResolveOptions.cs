/*
 * Choices offered when a host already has framing: skip it, delete and reframe, or update the
 * existing frame, numbered 0 to 2 with localized captions.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    public enum FrameHostAlreadyFramedResolveOptions
    {
        [Localized("globalCaptionSkipFrame", "Skip Frame")]
        Skip =0,
        [Localized("globalCaptionDeleteAndReframe", "Delete and Reframe")]
        Delete = 1,
        [Localized("globalCaptionUpdateFrame", "Update Frame")]
        Update = 2,
    }
}
