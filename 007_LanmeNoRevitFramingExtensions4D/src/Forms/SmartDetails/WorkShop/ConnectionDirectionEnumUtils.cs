/*
 * Groups of connection directions, as LocationEnumUtils groups the placement sides: top/bottom,
 * left/right and start/end (each side or both), and the end connections.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;

public static class ConnectionDirectionEnumUtils
{
    public static bool IsTopBottomFull(this ConnectionDirection enu)
        => enu is ConnectionDirection.TopAndBottom or ConnectionDirection.Top or ConnectionDirection.Bottom;

    public static bool IsLeftRightFull(this ConnectionDirection enu)
        => enu is ConnectionDirection.LeftAndRight or ConnectionDirection.Left or ConnectionDirection.Right;

    public static bool IsStartEndFull(this ConnectionDirection enu)
        => enu is ConnectionDirection.StartAndEnd or ConnectionDirection.Start or ConnectionDirection.End;

    public static bool IsEndConnection(this ConnectionDirection enu)
        => enu is ConnectionDirection.EndConnection or ConnectionDirection.EndConnectionStart
            or ConnectionDirection.EndConnectionEnd;
}
