/*
 * Lists the ways a spacing can be applied along a run: to the first end, the last end or both,
 * from the middle, or by centring an element or a gap. Every member has an explicit number from 0
 * to 12, so stored numeric values keep their meaning even if members are reordered.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using System.ComponentModel;
using LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config
{
    public enum SpacingType
    {
        [Description("Use for First")]
        [Localized("globalCaptionUseForFirst", "Use for First")]
        Start = 0,
        [Description("Use for Last")]
        [Localized("globalCaptionUseForLast", "Use for Last")]
        End = 1,
        [Description("Use for Both")]
        [Localized("globalCaptionUseForBoth", "Use for Both")]
        Both = 2,
        [Description("Use Free for Both")]
        [Localized("globalCaptionUseForBothxxxx", "Use Free for Both")]
        FreeBoth = 3,
        /// <summary>
        /// From here through ByMiddleAndArray, members carry only a Description, so a lookup by
        /// Localized attribute finds nothing for them.
        /// </summary>
        [Description("From First Selected")]
        FromSelected = 4,
        [Description("Middle")]
        Middle = 5,
        [Description("Maximal Spacing")]
        MaximalSpacing = 6,
        [Description("From Middle")]
        ArrayFromMiddle = 7,
        [Description("By Middle and Array")]
        ByMiddleAndArray = 8,
        /// <summary>
        /// The last four members carry only a Localized attribute and no Description.
        /// </summary>
        [Localized("globalCaptionStudInCenter", "Stud in Center")]
        ElementInCenter = 9,
        [Localized("globalCaptionSpacingInCenter", "Spacing in Center")]
        SpacingInCenter = 10,
        [Localized("globalCaptionStudLastCentered", "Last Centered")]
        LastCentered = 11,
        [Localized("globalCaptionStudFirstCentered", "First Centered")]
        FirstCentered = 12,
    }
}
