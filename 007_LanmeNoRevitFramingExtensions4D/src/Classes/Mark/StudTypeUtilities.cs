/*
 * Questions about a member's role (StudType) that the nogging settings ask.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Mark
{
    public static class StudTypeUtilities
    {
        /// <summary>A single vertical nogging: one placed by the nogging rows, not a free one.</summary>
        public static bool IsVerticalNoggingSingle(this StudType studType) => studType == StudType.VerticalNoggingStud;
    }
}
