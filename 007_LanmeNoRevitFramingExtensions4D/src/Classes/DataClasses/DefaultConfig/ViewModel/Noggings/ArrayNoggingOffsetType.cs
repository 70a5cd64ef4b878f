/*
 * Reference line on the layer that array nogging offsets are measured from: its centre, top or
 * bottom, with Center as value 0.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    public enum ArrayNoggingOffsetType
    {
        [Localized("globalCaptionArrayNoggingOffsetTypeCenter", "Center")]
        OnLayerCenter = 0,
        [Localized("globalCaptionArrayNoggingOffsetTypeTop", "Top")]
        OnLayerTop = 1,
        [Localized("globalCaptionArrayNoggingOffsetTypeBottom", "Bottom")]
        OnLayerBottom = 2,
    }
}
