/*
 * Turns the alignment captions of the shown fields into numbers for drawing:
 * 0 centre, 1 left, 2 right.
 */
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.Extentions.DrawDataTable
{
    public static class PopulateAlignmentSettings
    {
        public const int Center = 0;
        public const int Left = 1;
        public const int Right = 2;

        public static List<int> PopulateAlignmentSettingsForHeaders(List<DataFormattingSettings> settings) =>
            settings.Where(x => !x.hidden).Select(x => ToAlignment(x.alignment)).ToList();

        public static List<int> PopulateAlignmentSettingsForText(List<DataFormattingSettings> settings) =>
            settings.Where(x => !x.hidden).Select(x => ToAlignment(x.alignmentText)).ToList();

        /// <summary>The captions are those the form lists (centre, left, right); anything else centres.</summary>
        private static int ToAlignment(string caption)
        {
            if (caption == Localization.GetString("globalCaptionLeft")) return Left;
            if (caption == Localization.GetString("globalCaptionRight")) return Right;
            return Center;
        }
    }
}
