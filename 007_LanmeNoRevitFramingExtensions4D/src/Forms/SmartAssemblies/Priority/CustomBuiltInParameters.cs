/*
 * Lists the parameters a user can choose in the priority settings, each with a caption given
 * through Localized. Every member has an explicit value, so reordering members keeps their
 * numbers, but changing a number changes what any stored integer means.
 */
using LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartAssemblies.Priority
{
    public enum CustomBuiltInParameters
    {   
        /// <summary>
        /// The "-- None --" choice is -9 rather than 0, so default(CustomBuiltInParameters) equals
        /// no declared member.
        /// </summary>
        [Localized("xx", "-- None --")]
        INVALID = -9,
        [Localized("xx","Family Name")]
        FamilyName = -99,
        [Localized("xx", "Family Name and Type")]
        FamilyNameAndType = -999,
        [Localized("xx", "Type")]
        Type = -9999,
        [Localized("xx", "Assembly Code")]
        UNIFORMAT_CODE = -1002500,
        [Localized("xx", "Assembly Description")]
        UNIFORMAT_DESCRIPTION = -1002501,
        [Localized("xx", "Description")]
        ALL_MODEL_DESCRIPTION = -1010103,
        [Localized("xx", "Keynote")]
        KEYNOTE_PARAM = -1140422,
        [Localized("xx", "Model")]
        ALL_MODEL_MODEL = -1010109,
        [Localized("xx", "Type Comments")]
        ALL_MODEL_TYPE_COMMENTS = -1010105,
        [Localized("xx", "Type Mark")]
        ALL_MODEL_TYPE_MARK = -1001405,
        [Localized("xx", "Cost")]
        DOOR_COST = -1001205,
        [Localized("xx", "Manufacturer")]
        ALL_MODEL_MANUFACTURER = -1010108,
        [Localized("xx", "URL")]
        ALL_MODEL_URL = -1010104,
        [Localized("xx", "Width x Height")]
        CustomWidthAndHeight = -888,
        [Localized("xx", "Rebar Number")]
        RebarNumber = -115461
    }
}
