/*
 * The side of its host at which a smart detail is placed: one side (left, right, top, bottom, start
 * or end) or both sides of one axis (left and right, top and bottom, start and end).
 */
namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop
{
    public enum Location
    {
        Left,
        Right,
        LeftAndRight,
        Top,
        Bottom,
        TopAndBottom,
        Start,
        End,
        StartAndEnd
    }
}
