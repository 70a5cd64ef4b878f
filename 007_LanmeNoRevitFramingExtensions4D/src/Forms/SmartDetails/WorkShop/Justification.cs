/*
 * How the points of a smart-detail layout are justified on the host: none, centred, after the
 * start or the end, along a direction, or on the axis, bottom, left or right.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop
{
    public enum Justification
    {
        None,
        Center,
        According_Start,
        According_End,
        Direction,
        Axis,
        Bottom,
        Left,
        Right
    }
}
