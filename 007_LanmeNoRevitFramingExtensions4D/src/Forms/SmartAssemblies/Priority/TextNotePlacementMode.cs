/*
 * Lists the ways text notes can be placed, each with a localization key and a caption. The members
 * take values 0 to 6 in declaration order, so DefaultSmartAssemblies is 0 and is the default.
 */
using LanmeNo.Wpf.Extensions.Attributes;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartAssemblies.Priority
{
    public enum TextNotePlacementMode
    {
        [LocalizationKey("globalCaptionDefaultSmartAssemblies", "Default Smart Assemblies (old way)")]
        DefaultSmartAssemblies,
        [LocalizationKey("globalCaptionHorizontalNotesOnLeft", "Horizontal Notes on Left")]
        HorizontalOnLeft,
        [LocalizationKey("globalCaptionHorizontalNotesOnRight", "Horizontal Notes on Right")]
        HorizontalOnRight,
        [LocalizationKey("globalCaptionBottomNotesOnLeftTopNotesOnRight", "Bottom Notes on Left / Top Notes on Right")]
        BottomNotesOnLeftTopNotesOnRight,
        [LocalizationKey("globalCaptionTextNotesCounterclockwise", "Counterclockwise")]
        Counterclockwise,
        [LocalizationKey("globalCaptionTextNotesClockwise", "Clockwise")]
        Clockwise,
        /// <summary>
        /// Value 6. Adding members after this one keeps the earlier numbers; inserting a member
        /// above it shifts them.
        /// </summary>
        [LocalizationKey("globalCaptionTextNotesByShortDimensions", "Notes by Short Dimensions")]
        DefaultSmartAssembliesWithShortDimensions
    }
}
