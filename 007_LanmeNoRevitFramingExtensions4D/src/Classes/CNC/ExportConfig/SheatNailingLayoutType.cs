/*
 * Selects how sheathing nails are laid out: default spacing, an extra nail at the end, or keeping
 * the maximal spacing.
 */
using LanmeNo.Wpf.Extensions.Attributes;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public enum SheatNailingLayoutType
    {
        [LocalizationKey("globalCaptionDefault", "Default")]
        Default,
        [LocalizationKey("globalCaptionAddEndNail", "Add Nail on End")]
        AddEndNail,
        [LocalizationKey("globalCaptionMaximalSpacing", "Maximal Spacing")]
        KeepMaximumSpacing,
        // Names the CNC export uses for the same values.
        FixedSpacing = Default, RandomAndMiddle = AddEndNail, AutoSpacing = KeepMaximumSpacing, ShiftedByin600mmWithashift = KeepMaximumSpacing
    }
}
