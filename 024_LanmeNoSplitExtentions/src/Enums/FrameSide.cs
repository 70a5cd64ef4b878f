/*
 * The side of a frame or profile that a split point, split line or layout curve belongs to.
 */
namespace LanmeNo.SplitExtentions.Enums
{
    public enum FrameSide
    {
        Undefined = 0,
        Left = 1,
        Right = 2,
        Center = 3,
        Bottom = 4,
        Top = 5,
        LeftAndRight = 6,
        Distance = 7
    }
}
