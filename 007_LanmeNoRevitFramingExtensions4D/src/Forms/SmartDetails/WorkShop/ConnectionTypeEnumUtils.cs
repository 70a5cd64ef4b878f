/*
 * Groups of connection search types: any search at all (not none), and the vertical and the
 * horizontal searches.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;

public static class ConnectionTypeEnumUtils
{
    public static bool IsValidConnection(this ConnectionType enu) => enu != ConnectionType.none;

    public static bool IsVertical(this ConnectionType enu)
        => enu is ConnectionType.Vertical or ConnectionType.VerticalNoIntersection
            or ConnectionType.VerticalOwnNestedConnections or ConnectionType.VerticalConnections
            or ConnectionType.VerticalParallelElementBelowAbove;

    public static bool IsHorizontal(this ConnectionType enu)
        => enu is ConnectionType.Horizontal or ConnectionType.HorizontalNoIntersection
            or ConnectionType.HorizontalOwnNestedConnections or ConnectionType.HorizontalConnections
            or ConnectionType.HorizontalRealIntersection or ConnectionType.HorizontalGapIntersection
            or ConnectionType.HorizontalParallelElement;
}
