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
    }
}
