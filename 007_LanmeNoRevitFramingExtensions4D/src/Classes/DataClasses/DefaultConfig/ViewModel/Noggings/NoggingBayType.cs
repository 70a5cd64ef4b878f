/*
 * Nogging bay types: long, short, or split at a double member; Long is explicitly 0, so Short is 1
 * and SplitAtDouble is 2.
 */
using LanmeNo.Wpf.Extensions.Attributes;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    public enum NoggingBayType
    {

        [LocalizationKey("globalCaptionBayTypeLong", "Long")]
        Long =0,
        [LocalizationKey("globalCaptionBayTypeShort", "Short")]
        Short,
        [LocalizationKey("globalCaptionBayTypeSplitAtDouble", "Split at Double")]
        SplitAtDouble,
    }
}
