/*
 * Which end of the run a spacing type lays its spacing from: the first end (Use for First, and First
 * Centered, which centres the first stud after spacing from the start) or the last end (Use for Last,
 * Last Centered).
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config
{
    public static class SpacingTypeExtensions
    {
        public static bool IsFromStart(this SpacingType spacingType)
        {
            return spacingType == SpacingType.Start || spacingType == SpacingType.FirstCentered;
        }

        public static bool IsFromEnd(this SpacingType spacingType)
        {
            return spacingType == SpacingType.End || spacingType == SpacingType.LastCentered;
        }

        /// <summary>Whether the first stud spacing from the start (DGL1) applies: spacing from the start, or from both ends.</summary>
        public static bool IsSpacingFromStartValidForFirstStudSpacing(this SpacingType spacingType)
        {
            return spacingType.IsFromStart() || spacingType == SpacingType.Both || spacingType == SpacingType.FreeBoth;
        }

        /// <summary>Whether the first stud spacing from the end (DGR1) applies: spacing from the end, or from both ends.</summary>
        public static bool IsSpacingFromEndValidForFirstStudSpacing(this SpacingType spacingType)
        {
            return spacingType.IsFromEnd() || spacingType == SpacingType.Both || spacingType == SpacingType.FreeBoth;
        }
    }
}
