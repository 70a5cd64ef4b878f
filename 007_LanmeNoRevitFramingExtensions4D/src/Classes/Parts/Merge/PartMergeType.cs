/*
 * Whether and in which order split sheathing parts are merged back into sheets: along the width
 * (horizontally), along the height (vertically), or both in either order.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Merge
{
    public enum PartMergeType
    {
        None,
        HorizontalFirstVerticalSecond,
        VerticalFirstHorizontalSecond,
        VerticallyOnly,
        HorizontallyOnly
    }
}
