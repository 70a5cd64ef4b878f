/*
 * Questions about a member's role (StudType) that the nogging settings ask.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Mark
{
    public static class StudTypeUtilities
    {
        /// <summary>A single vertical nogging: one placed by the nogging rows, not a free one.</summary>
        public static bool IsVerticalNoggingSingle(this StudType studType) => studType == StudType.VerticalNoggingStud;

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
