/*
 * How a smart detail rule lays its details out along an axis: centred (None, also read as
 * Center), from the start, from the end, from both ends, at the host's gravity point, at the real
 * intersection found, or at the connected end or centre of a connection; after them the middles,
 * given points and the older set-out names that 008's layouter reads. None, at 0, is what an unset
 * value reads as. The layouter's StartPoint, EndPoint, StartEndPoint and Middle are the rule's
 * Start, End, StartEnd and ByGravityPoint under the names it reads.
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
        ConnectionCenter,
        DirectionMiddle,
        LineMiddle,
        MUL,
        According_Start,
        According_End,
        Direction,
        Side_Point,
        Axis,
        Bottom,
        Right,
        StartPoint = Start,
        EndPoint = End,
        StartEndPoint = StartEnd,
        Middle = ByGravityPoint
    }
}
