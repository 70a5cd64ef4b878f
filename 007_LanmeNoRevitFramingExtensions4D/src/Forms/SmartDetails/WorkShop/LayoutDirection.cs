/*
 * How a smart detail rule lays its details out along an axis: centred (None, also read as
 * Center), from the start, from the end, from both ends, at the host's gravity point, at the real
 * intersection found, or at the connected end or centre of a connection. None, at 0, is what an
 * unset value reads as.
 * Where along its layout line a smart-detail rule sets out its details: from the start, the end or
 * both, from the gravity point, a real intersection, the connection, a middle, given points, or
 * the older set-out names (According_Start/End, Direction, Side_Point, Axis, Bottom, Right).
 * None, at 0, is what an unset value reads as.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop
{
    public enum LayoutDirection
    {
        None,
        Center = None,
        Start,
        End,
        StartEnd,
        ByGravityPoint,
        RealIntersection,
        ConnectedEnd,
        ConnectionCenter
        ConnectionCenter,
        ConnectedEnd,
        Center,
        Middle,
        DirectionMiddle,
        LineMiddle,
        StartPoint,
        EndPoint,
        StartEndPoint,
        MUL,
        According_Start,
        According_End,
        Direction,
        Side_Point,
        Axis,
        Bottom,
        Right
    }
}
