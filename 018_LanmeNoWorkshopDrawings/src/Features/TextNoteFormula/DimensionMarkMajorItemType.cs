/*
 * Lists the kinds of main item in a dimension mark: quantity, name and comment.
 */
namespace LanmeNo.WorkshopDrawings.Features.TextNoteFormula
{
    public enum DimensionMarkMajorItemType
    {
        Quantity,
        DimensionName,
        DimensionComment
    }
}
