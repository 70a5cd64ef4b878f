/*
 * The role a layer of a wall, floor or roof type plays in framing: the frame itself, nailers,
 * sidings, battens, wood logs, sheathing and paneling. INVALID marks a layer with no role; the
 * other names the parts use for it (None, Null, Undefined, Unknown, Unidentified) stand for the
 * same value, as all and All do.
 */
using LanmeNo.Wpf.Extensions.Attributes;

namespace LanmeNo.Revit.FramingExtensions4D.Frame.Layers
{
    public enum FrameLayerType
    {
        [LocalizationKey("enumFrameLayerTypeInvalid", "-- None --")]
        INVALID = -1,
        [LocalizationKey("enumFrameLayerTypeFrame", "Frame")]
        Frame,
        [LocalizationKey("enumFrameLayerTypeNailer", "Vertical Nailer")]
        Nailer,
        [LocalizationKey("enumFrameLayerTypeSiding", "Horizontal Siding")]
        Siding,
        [LocalizationKey("enumFrameLayerTypeVerticalSiding", "Vertical Siding")]
        VerticalSiding,
        [LocalizationKey("enumFrameLayerTypeWood Log", "Wood Log")]
        WoodLog,
        [LocalizationKey("enumFrameLayerTypeBatting", "Batten")]
        Batting,
        [LocalizationKey("enumFrameLayerTypeSheeting", "Sheathing")]
        Sheeting,
        [LocalizationKey("enumFrameLayerTypeSheeting2", "Sheathing 2")]
        Sheeting2,
        [LocalizationKey("enumFrameLayerTypeSecondaryFrame", "Secondary Frame")]
        SecondaryFrame,
        [LocalizationKey("enumFrameLayerTypePaneling", "Paneling")]
        Paneling,
        All,
        None = INVALID,
        Null = INVALID,
        Undefined = INVALID,
        Unknown = INVALID,
        Unidentified = INVALID,
        all = All
    }
}
