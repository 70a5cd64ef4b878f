/*
 * How the studs at a frame end are laid out, named by their counts along the frame's axes: "1Y0X"
 * is one stud in the frame's plane and none across it, "A" marks an additional stud, "Metal" the
 * steel variant. _CustomJoin hands the end to a custom join configuration; _0Y0X0Z marks an end
 * whose layout was never chosen (the frame settings take the default then); splitAroundPrevious
 * frames the end of a split host around the previous host's end.
 */
namespace LanmeNo.Revit.FramingExtensions4D.FramingJoins
{
    public enum FrameEndType
    {
        _0Y0X0Z,
        _0Y0X,
        _0Y0XMetal,
        _1Y0X,
        _1Y0XMetal,
        _1Y1XA,
        _1Y1XAMetal,
        _2Y1XA,
        _2YSDDD0XSpecial,
        splitAroundPrevious,
        _CustomJoin
    }
}
