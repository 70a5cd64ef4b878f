/*
 * Ways to space cripples, from centred or end-based placement to maximal spacing, numbered 0 to 6.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public enum CrippleSpacingType
    {
        Centered = 0,
        FromStart = 1,
        FromEnd =2,
        OffsetFromStart = 3,
        MaxSpacing = 4,
        CenteredMaxSpacing = 5,
        CenteredCripple = 6,
    }
}
