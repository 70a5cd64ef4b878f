/*
 * Whether the first stud spacing (DGL1 from the start, DGR1 from the end) applies to a spacing type:
 * it does for the types that lay their spacing from that end, or from both ends.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config
{
    public static class SpacingTypeFirstStudExtensions
    {
        public static bool IsSpacingFromStartValidForFirstStudSpacing(this SpacingType spacingType)
        {
            return spacingType == SpacingType.Start || spacingType == SpacingType.Both
                   || spacingType == SpacingType.FreeBoth || spacingType == SpacingType.FirstCentered;
        }

        public static bool IsSpacingFromEndValidForFirstStudSpacing(this SpacingType spacingType)
        {
            return spacingType == SpacingType.End || spacingType == SpacingType.Both
                   || spacingType == SpacingType.FreeBoth || spacingType == SpacingType.LastCentered;
        }
    }
}
