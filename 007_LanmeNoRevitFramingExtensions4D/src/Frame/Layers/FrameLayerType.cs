/*
 * The role a layer of a wall, floor or roof type plays in framing: the frame itself, nailers,
 * sidings, battens, wood logs, sheathing and paneling. INVALID marks a layer with no role; the
 * other names the parts use for it (None, Null, Undefined, Unknown, Unidentified) stand for the
 * same value, as all and All do. The CNC export names the roles in its own words (MainFrame,
 * Sheathing, HorizontalSidings, ...), which stand for the same values; HorizontalNailer is the
 * nailer layer running across the frame, which the export keeps apart from the vertical one.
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
        all = All,
        [LocalizationKey("enumFrameLayerTypeHorizontalNailer", "Horizontal Nailer")]
        HorizontalNailer,
        MainFrame = Frame, Framing = Frame, FrameLayer = Frame,
        Stud = Frame, Header = Frame, HeaderJack = Frame, RimJoist = Frame,
        DownFrame = SecondaryFrame, SubFrameLayer = SecondaryFrame,
        VerticalNailers = Nailer, VerticalNailing = Nailer, VerticalBlock = Nailer, VerticalNailerLayer = Nailer,
        HorizontalNailers = HorizontalNailer, Nailing = HorizontalNailer, HorizontalBlock = HorizontalNailer, HorizontalNailerLayer = HorizontalNailer,
        HorizontalSiding = Siding, HorizontalSidings = Siding, HorizontalSidingLayer = Siding,
        VerticalSidings = VerticalSiding, VerticalSidingLayer = VerticalSiding,
        Sheathing = Sheeting, Sheating = Sheeting,
        MainSheathing = Sheeting2, LongSheathing = Sheeting2, CorrugatedSheathing = Sheeting2,
        Panel = Paneling, PanelLayer = Paneling,
        NotSpecified = INVALID, Uknown = INVALID, Machining = INVALID
    }
}
