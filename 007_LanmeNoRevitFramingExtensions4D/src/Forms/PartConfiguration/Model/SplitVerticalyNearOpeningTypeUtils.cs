/*
 * What a vertical split type beside an opening asks for.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    public static class SplitVerticalyNearOpeningTypeUtils
    {
        public static bool IsSplitRequired(this SplitVerticalyNearOpeningType type)
        {
            return type != SplitVerticalyNearOpeningType.None;
        }

        /// <summary>Whether the split line moves onto the nearest vertical element or king.</summary>
        public static bool IsNearestElementRequired(this SplitVerticalyNearOpeningType type)
        {
            return type == SplitVerticalyNearOpeningType.OnNearestVerticalElement || type == SplitVerticalyNearOpeningType.OnNearestKing;
        }
    }
}
