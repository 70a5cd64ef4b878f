/*
 * Questions about a member's role (StudType) that the nogging, plate and type settings ask, and
 * its display name.
 */
using System.Text.RegularExpressions;
using Ac.Mui;
using Autodesk.Revit.DB.Structure;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Mark
{
    public static class StudTypeUtilities
    {
        /// <summary>A single vertical nogging: one placed by the nogging rows, not a free one.</summary>
        public static bool IsVerticalNoggingSingle(this StudType studType) => studType == StudType.VerticalNoggingStud;

        /// <summary>A horizontal nogging (of the first or second nogging rows).</summary>
        public static bool IsHorizontalNogging(this StudType studType) => studType == StudType.NoggingStud || studType == StudType.NoggingStud2;

        /// <summary>A top or bottom plate (the top and bottom "studs" of the frame are its plates).</summary>
        public static bool IsTopOrBottomPlate(StudType studType) =>
            studType == StudType.TopStud || studType == StudType.BottomStud || studType == StudType.BottomPlate;

        /// <summary>
        /// The member role's display name (localized by "enumStudType" and the member's name, or else
        /// the member's name in words), followed by suffix. The configuration type and material are
        /// those the name is shown for; the names do not differ by them.
        /// </summary>
        public static string GetEnumName(StudType studType, ConfigurationType ct = ConfigurationType.Wood,
            StructuralMaterialType mt = StructuralMaterialType.Wood, string suffix = "")
        {
            string name = studType.ToString();
            string words = Regex.Replace(name, "(?<=[a-z0-9])(?=[A-Z])", " ");
            return Localization.GetString("enumStudType" + name, words) + suffix;
        }

        /// <summary>A top cover or a bottom pad: a plate laid on a top or bottom plate.</summary>
        public static bool IsTopCoverOrBottomPad(this StudType studType) => studType == StudType.TopCover || studType == StudType.BottomPad;

        /// <summary>The plate a top cover (the top plate) or a bottom pad (the bottom plate) lies on; any other type stays itself.</summary>
        public static StudType GetTopBottomPlateFromPadCover(this StudType studType) =>
            studType == StudType.TopCover ? StudType.TopStud : studType == StudType.BottomPad ? StudType.BottomStud : studType;
    }
}
