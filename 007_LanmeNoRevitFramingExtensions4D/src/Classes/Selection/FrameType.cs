/*
 * What a picked framing member led to: a frame end join, an opening, the frame itself, or nothing known.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Selection
{
    public enum FrameType
    {
        Unidentified,
        Frame,
        Opening,
        Join
    }
}
