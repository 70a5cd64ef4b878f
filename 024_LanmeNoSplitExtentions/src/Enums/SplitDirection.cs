/*
 * How split lines run: Vertical lines divide a profile from left to right, Horizontal lines from
 * bottom to top.
 */
namespace LanmeNo.SplitExtentions.Enums
{
    public enum SplitDirection
    {
        Vertical = 0,
        Horizontal = 1
    }
}
