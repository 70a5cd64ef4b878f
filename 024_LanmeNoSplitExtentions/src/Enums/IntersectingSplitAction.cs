/*
 * What to do with a split point that falls on an insert: leave it out, or move it beside the
 * insert.
 */
namespace LanmeNo.SplitExtentions.Enums
{
    public enum IntersectingSplitAction
    {
        None = 0,
        Split = 1
    }
}
