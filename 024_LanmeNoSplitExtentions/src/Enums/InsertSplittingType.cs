/*
 * How a host is split at an insert: around it, straight through it, or not at all.
 */
namespace LanmeNo.SplitExtentions.Enums
{
    public enum InsertSplittingType
    {
        DoNotSplit = 0,
        Arround = 1,
        Throught = 2
    }
}
