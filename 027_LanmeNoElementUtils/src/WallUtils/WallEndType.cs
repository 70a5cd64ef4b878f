/*
 * Enumerates wall end positions 0–2, with negative values for special states.
 */
namespace LanmeNo.ElementUtils.WallUtils
{
    public enum WallEndType
    {
        Invalid = -1,
        Start = 0,
        End = 1,
        Midlle= 2,
        Undefined = -2,
        None = -3,
        NoWallEnd = -4
    }
}
