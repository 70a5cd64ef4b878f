/*
 * Selects where layout markings are placed: the left or right side, the inner or outer face, the
 * side of a connected member, or the studs side.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    
    public enum LayoutMarkingSideEnum
    {
        [Localized("globalCaptionLeft", "Left")]
        Left,
        [Localized("globalCaptionRight", "Right")]
        Right,
        [Localized("globalCaptionInner", "Inner")]
        Inner,
        [Localized("globalCaptionOuter", "Outer")]
        Outer,
        /// <summary>
        /// Its caption is the shorter word Connected rather than the member name.
        /// </summary>
        [Localized("globalCaptionByConnectedMember", "Connected")]
        ByConnectedMember,
        [Localized("globalCaptionFromStudsSide", "Studs")]
        FromStudsSide,
        // Names the CNC export reads the same sides under; each keeps the reference side (BTL 1-4)
        // the export gives it: Right 2, Left 4, Inner 1, Outer 3, the last two from the cut side.
        RightSide = Right, SideOne = Right, BottomOfMemberDoesntApplyInLayout = Right,
        LeftSide = Left, SideTwo = Left, TopOfMemberDoesntApplyInLayout = Left,
        Top = Inner, BottomSide = Inner, DatumCenterlineDoesntApplyInLayout = Inner,
        TopSide = Outer, ElementCenterlineDoesntApplyInLayout = Outer,
        ElementCenterlineToCutSideCenterline = ByConnectedMember, DatumCenterlineToCutSideCenterline = FromStudsSide
    }
}
