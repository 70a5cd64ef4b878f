/*
 * What produced a split point: a bottom or top ridge connection of the profile, or an opening.
 */
namespace LanmeNo.SplitExtentions.Enums
{
    public enum SplitBy
    {
        Undefined = 0,
        BottomIntersection = 1,
        TopIntersection = 2,
        Opening = 3
    }
}
