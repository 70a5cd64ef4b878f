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
    public static partial class StudTypeUtilities
    {
        /// <summary>The cripples above and below an opening.</summary>
        public static bool IsTopBottomCripples(this StudType studType) =>
            studType == StudType.TopCrippleStud || studType == StudType.BottomCripleStud || studType == StudType.TopCrippleRidgeStud;

        /// <summary>The trimmers above and below an opening.</summary>
        public static bool IsTopBottomTrimmers(this StudType studType) => studType == StudType.TopTrimmerStud || studType == StudType.BottomTrimmerStud;

        /// <summary>The cripples and trimmers above and below an opening.</summary>
        public static bool IsTopBottomCripplesAntTrimmers(this StudType studType) => IsTopBottomCripples(studType) || IsTopBottomTrimmers(studType);

        /// <summary>The king and trimmer studs at the sides of an opening.</summary>
        public static bool IsKingTrimmer(this StudType studType) => studType == StudType.KingStud || studType == StudType.TrimmerStud;

        public static bool IsTopSupportHeader(this StudType studType) => studType == StudType.TopSupportHeaderStud;

        /// <summary>The members spanning an opening's top: headers, top support headers and header frames.</summary>
        public static bool IsHeaderLikeStud(this StudType studType) =>
            studType == StudType.HeaderStud || studType == StudType.TopSupportHeaderStud || studType == StudType.HeaderFrameStud || studType == StudType.HeaderFrameBottom;

        /// <summary>A single vertical nogging: one placed by the nogging rows, not a free one.</summary>
        public static bool IsVerticalNoggingSingle(this StudType studType) => studType == StudType.VerticalNoggingStud;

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

        /// <summary>A vertical nogging, placed by the nogging rows or free.</summary>
        public static bool IsVerticalNogging(this StudType studType) =>
            studType == StudType.VerticalNoggingStud || studType == StudType.VerticalFreeNoggingStud;

        public static bool IsVerticalFreeNogging(this StudType studType) => studType == StudType.VerticalFreeNoggingStud;

        public static bool IsHorizontalNogging(this StudType studType) =>
            studType == StudType.NoggingStud || studType == StudType.NoggingStud2;

        public static bool IsTopOrBottomPlate(this StudType studType) =>
            studType == StudType.TopStud || studType == StudType.BottomStud || studType == StudType.BottomPlate;

        public static bool IsBottomPlateOrBottomPad(this StudType studType) =>
            studType == StudType.BottomStud || studType == StudType.BottomPlate || studType == StudType.BottomPad;

        public static bool IsAnyKindOfBracing(this StudType studType) =>
            studType == StudType.BracingStud || studType == StudType.BracingGroupStud;

        /// <summary>A sill, or the bottom of a sill frame: joined as a sill, not as a header.</summary>
        public static bool IsSillLikeStud(this StudType studType) =>
            studType == StudType.SillStud || studType == StudType.SillFrameBottom;

        /// <summary>A member standing upright in the frame.</summary>
        public static bool IsVerticalElement(this StudType studType)
        {
            switch (studType)
            {
                case StudType.RegularStud:
                case StudType.VerticalStud:
                case StudType.KingStud:
                case StudType.TrimmerStud:
                case StudType.TopTrimmerStud:
                case StudType.BottomTrimmerStud:
                case StudType.TopCrippleStud:
                case StudType.BottomCripleStud:
                case StudType.TopCrippleRidgeStud:
                case StudType.RidgeStud:
                case StudType.WallEndStud:
                case StudType.WallEndFEnd:
                case StudType.WallEndLEnd:
                case StudType.WallStartSegmentStud:
                case StudType.WallEndSegmentStud:
                case StudType.TJoinStud:
                case StudType.VJoinStud:
                case StudType.CutOpeningStud:
                case StudType.VerticalNoggingStud:
                case StudType.VerticalFreeNoggingStud:
                case StudType.VerticalBlockStud:
                case StudType.AdditionalVerticalBlock:
                case StudType.VerAdditionalElementStud:
                case StudType.VerAdditionalElementSupportStud:
                case StudType.HeaderFrameStud:
                case StudType.SillFrameStud:
                    return true;
                default:
                    return false;
            }
        }
    }
}
