/*
 * Questions about a member's role (StudType) that the nogging settings ask.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Mark
{
    public static class StudTypeUtilities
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
    }
}
