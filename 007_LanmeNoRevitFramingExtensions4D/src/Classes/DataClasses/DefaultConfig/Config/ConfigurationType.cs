/*
 * Kinds of framing configuration a layer can use; captions differ from member names, so Wood
 * appears as Frame, WoodNailer as Vertical Nailer and Siding as Horizontal Siding.
 */
using LanmeNo.Wpf.Extensions.Attributes;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config
{
    public enum ConfigurationType
    {
        [LocalizationKey("enumFrameLayerTypeFrame", "Frame")]
        Wood,
        [LocalizationKey("enumValueSteelFrame", "Steel Frame")]
        Steel,
        [LocalizationKey("enumWoodLog", "Wood Log")]
        WoodLog,
        [LocalizationKey("enumFrameLayerTypeNailer", "Vertical Nailer")]
        WoodNailer,
        [LocalizationKey("enumFrameLayerTypeSiding", "Horizontal Siding")]
        Siding,
        [LocalizationKey("enumFrameLayerTypeBatting", "Batten")]
        Batting,
        /// <summary>
        /// NONE is not the first member, so default(ConfigurationType) is Wood rather than NONE.
        /// </summary>
        [LocalizationKey("enumValueInvalid", "-- None --")]
        NONE,
        [LocalizationKey("enumFrameLayerTypeSecondaryFrame","Secondary Frame")]
        SecondaryFrame,
        [LocalizationKey("enumFrameLayerTypeVerticalSiding", "Vertical Siding")]
        VerticalSiding,
        [LocalizationKey("enumFrameLayerTypeFreestanding", "Freestanding")]
        Freestanding,
        /// <summary>The nailer layer running across the frame, which the CNC export keeps apart from the vertical one.</summary>
        [LocalizationKey("enumFrameLayerTypeHorizontalNailer", "Horizontal Nailer")]
        HorizontalNailer,
        // The build modes 002's screw calculation filters frames by.
        BUILD_INFILLS_WITHOUT_PLACEHOLDERS_FOR_MAIN_FRAMING_ELEMENTS,
        PLACE_HOLDER_CONSIDER_BUILD_IN_PLACE
    }
}
