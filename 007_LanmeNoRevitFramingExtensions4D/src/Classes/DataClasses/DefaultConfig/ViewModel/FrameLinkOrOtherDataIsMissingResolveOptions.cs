/*
 * Two answers when frame link or other data is missing: continue (value 0) or cancel (value 1).
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    public enum FrameLinkOrOtherDataIsMissingResolveOptions
    {

        [Localized("globalCaptionContinue", "Continue")]
        Continue = 0,
        [Localized("buttonCancel", "Cancel")]
        Cancel = 1,
    }
}
