/*
 * Questions about a member's role (StudType) that the nogging settings ask.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Mark
{
    public static class StudTypeUtilities
    {
        /// <summary>A single vertical nogging: one placed by the nogging rows, not a free one.</summary>
        public static bool IsVerticalNoggingSingle(this StudType studType) => studType == StudType.VerticalNoggingStud;

        /// <summary>A top cover or a bottom pad: a plate laid on a top or bottom plate.</summary>
        public static bool IsTopCoverOrBottomPad(this StudType studType) => studType == StudType.TopCover || studType == StudType.BottomPad;

        /// <summary>The plate a top cover (the top plate) or a bottom pad (the bottom plate) lies on; any other type stays itself.</summary>
        public static StudType GetTopBottomPlateFromPadCover(this StudType studType) =>
            studType == StudType.TopCover ? StudType.TopStud : studType == StudType.BottomPad ? StudType.BottomStud : studType;
    }
}
