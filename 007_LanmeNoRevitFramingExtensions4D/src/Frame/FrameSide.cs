/*
 * The side of a frame an element, opening or setting belongs to; FrameSideUtilities reads the
 * one-letter codes ("L", "R", "C", ...) of the configurations into it.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Frame
{
    public enum FrameSide
    {
        Undefined,
        Left,
        Right,
        Center,
        LeftAndRight,
        Sided,
        Bottom,
        Automatic,
        ExternalAutomatic,
        Distance,
        AutomaticSideAndExternalHorizontalCenter
    }
}
