/*
 * Extra offset applied along a slope: none, half of the element depth, or the full depth; captions
 * are localized.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public enum AdditionalSlopedOffsetType
    {
        [Localized("globalCaptionNone", "None")]
        None,

        [Localized("globalCaptionAdditionalSlopedOffsetTypeHalfDepth", "Add half Depth")]
        HalfDepth,

        [Localized("globalCaptionOffsetAdditionalSlopedOffsetTypeFullDepth", "Add Depth")]
        FullDepth
    }
}
