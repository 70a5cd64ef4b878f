/*
 * Which side of a member something lies on: a side of its section (left, right, top, bottom),
 * the machine's fence or table side, or a compass side.
 */
namespace LanmeNo.Geometry
{
    public enum PositionSide
    {
        None,
        Left,
        Right,
        Top,
        Bottom,
        Fence,
        Table,
        South,
    }
}
