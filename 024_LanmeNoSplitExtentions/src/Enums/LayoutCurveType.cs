/*
 * The kind of layout curve a split leaves on a host face: a region border or a panel border.
 */
namespace LanmeNo.SplitExtentions.Enums
{
    public enum LayoutCurveType
    {
        Undefined = 0,
        Region = 1,
        Panel = 2
    }
}
