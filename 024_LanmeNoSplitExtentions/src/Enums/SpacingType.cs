/*
 * How the spacing of split points is laid along a layout curve. The numbers are those the
 * framing settings give the same kinds of spacing, so stored values keep their meaning.
 */
namespace LanmeNo.SplitExtentions.Enums
{
    public enum SpacingType
    {
        Start = 0,
        End = 1,
        Both = 2,
        FreeBoth = 3,
        MaximalSpacing = 6,
        ArrayFromMiddle = 7,
        ByMiddleAndArray = 8
    }
}
