/*
 * Why a split was made: a T join, a gap in the layer, a split of the top and bottom plates, a
 * split of the noggings.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Split
{
    public enum SplitReasons
    {
        None,
        TJoin,
        GapInLayer,
        TopBottomPlateSplit,
        NoggingSplit
    }
}
