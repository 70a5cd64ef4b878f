/*
 * Groups the connection directions of a smart detail rule: the simple top and bottom sides, the
 * sides of one axis (top/bottom, left/right), the double-sided directions that stand for a pair,
 * the joint connections (T, L, end, X and split T) and their start or end variations, which rules
 * keep in their simple form. Also tells which directions a rule's connection type offers.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;

public static class ConnectionDirectionEnumUtils
{
    public static bool IsTopSimple(this ConnectionDirection direction) => direction == ConnectionDirection.Top;

    public static bool IsBottomSimple(this ConnectionDirection direction) => direction == ConnectionDirection.Bottom;

    public static bool IsTopAndBottomSimple(this ConnectionDirection direction) => direction == ConnectionDirection.TopAndBottom;

    public static bool IsTopBottomFull(this ConnectionDirection direction)
        => direction is ConnectionDirection.Top or ConnectionDirection.Bottom or ConnectionDirection.TopAndBottom;

    public static bool IsLeftRightFull(this ConnectionDirection direction)
        => direction is ConnectionDirection.Left or ConnectionDirection.Right or ConnectionDirection.LeftAndRight;

    public static bool IsStartEndFull(this ConnectionDirection direction)
        => direction is ConnectionDirection.Start or ConnectionDirection.End or ConnectionDirection.StartAndEnd;

    public static bool IsDoubleSidedDirection(this ConnectionDirection direction)
        => direction is ConnectionDirection.TopAndBottom or ConnectionDirection.LeftAndRight or ConnectionDirection.StartAndEnd
            or ConnectionDirection.TopAndBottomOwnFaces or ConnectionDirection.StartAndEndOwnFaces
            or ConnectionDirection.TopAndBottomByIntersectionPointBased or ConnectionDirection.LeftAndRightByIntersectionPointBased
            or ConnectionDirection.TopAndBottomByIntersectionPointBasedOwnHosted or ConnectionDirection.LeftAndRightByIntersectionPointBasedOwnHosted;

    /// <summary>
    /// The start or end form of a joint connection; rules keep the simple form.
    /// </summary>
    public static bool IsStartOrEndConnectionVariation(this ConnectionDirection direction)
        => direction is ConnectionDirection.TButtConnectionStart or ConnectionDirection.TButtConnectionEnd
            or ConnectionDirection.LButtStartConnection or ConnectionDirection.LButtEndConnection
            or ConnectionDirection.EndConnectionStart or ConnectionDirection.EndConnectionEnd
            or ConnectionDirection.LConnectionStart or ConnectionDirection.LConnectionEnd
            or ConnectionDirection.STStartConnection or ConnectionDirection.STEndConnection
            or ConnectionDirection.STButtStartConnection or ConnectionDirection.STButtEndConnection;

    public static ConnectionDirection ConvertToSimpleConnectionFromStartOrEndConnection(this ConnectionDirection direction)
    {
        switch (direction)
        {
            case ConnectionDirection.TButtConnectionStart:
            case ConnectionDirection.TButtConnectionEnd:
                return ConnectionDirection.TButtConnection;
            case ConnectionDirection.LButtStartConnection:
            case ConnectionDirection.LButtEndConnection:
                return ConnectionDirection.LButtConnection;
            case ConnectionDirection.EndConnectionStart:
            case ConnectionDirection.EndConnectionEnd:
                return ConnectionDirection.EndConnection;
            case ConnectionDirection.LConnectionStart:
            case ConnectionDirection.LConnectionEnd:
                return ConnectionDirection.LConnection;
            case ConnectionDirection.STStartConnection:
            case ConnectionDirection.STEndConnection:
                return ConnectionDirection.STConnection;
            case ConnectionDirection.STButtStartConnection:
            case ConnectionDirection.STButtEndConnection:
                return ConnectionDirection.STButtConnection;
            default:
                return direction;
        }
    }

    /// <summary>
    /// A joint between two elements (T, L, end, X or split T, butt or not, at either end).
    /// </summary>
    public static bool IsConnection(this ConnectionDirection direction)
        => direction.IsStartOrEndConnectionVariation()
           || direction is ConnectionDirection.TConnection or ConnectionDirection.TButtConnection
               or ConnectionDirection.LConnection or ConnectionDirection.LButtConnection
               or ConnectionDirection.EndConnection or ConnectionDirection.XConnection
               or ConnectionDirection.STConnection or ConnectionDirection.STButtConnection;

    /// <summary>
    /// The single sides a double-sided direction stands for, then the direction itself.
    /// </summary>
    public static IEnumerable<ConnectionDirection> GetLocationOrLocations(this ConnectionDirection direction)
    {
        switch (direction)
        {
            case ConnectionDirection.TopAndBottom:
                yield return ConnectionDirection.Top;
                yield return ConnectionDirection.Bottom;
                break;
            case ConnectionDirection.LeftAndRight:
                yield return ConnectionDirection.Left;
                yield return ConnectionDirection.Right;
                break;
            case ConnectionDirection.StartAndEnd:
                yield return ConnectionDirection.Start;
                yield return ConnectionDirection.End;
                break;
            case ConnectionDirection.TopAndBottomOwnFaces:
                yield return ConnectionDirection.TopOwnFaces;
                yield return ConnectionDirection.BottomOwnFaces;
                break;
        }
        yield return direction;
    }

    /// <summary>
    /// Whether the rule's connection type offers the direction: joints for L/T joins, the faces of
    /// the face connections, the perimeter of a floor perimeter, the start and end of start/end
    /// connections, the top and bottom of vertical ones and the left and right of horizontal ones;
    /// T &amp; B and L &amp; R connections also offer their intersection-point directions.
    /// </summary>
    public static bool IsConnectionRuleAllowed(this ConnectionDirection direction, ConnTypeSettings model, BuiltInCategory bicOfConfiguration)
    {
        if (direction.IsStartOrEndConnectionVariation())
            return false;

        var connectionType = model.ConnectionType;
        if (connectionType.IsLtJoins())
            return direction.IsConnection() || direction == ConnectionDirection.FreeEndPoint;

        switch (connectionType)
        {
            case ConnectionType.TopAndBottomFaces:
                return direction.IsTopBottomFull()
                       || direction is ConnectionDirection.TopOwnFaces or ConnectionDirection.BottomOwnFaces
                           or ConnectionDirection.TopOtherFaces or ConnectionDirection.BottomOtherFaces
                           or ConnectionDirection.TopAndBottomOwnFaces;
            case ConnectionType.StartAndEndFaces:
                return direction.IsStartEndFull() || direction == ConnectionDirection.StartAndEndOwnFaces;
            case ConnectionType.FloorPerimeter:
                return direction == ConnectionDirection.Perimeter;
            case ConnectionType.StartEndConnections:
            case ConnectionType.StartEndVirtualIntersection:
                return direction.IsStartEndFull();
            case ConnectionType.VerticalConnections:
                return direction.IsTopBottomFull()
                       || direction is ConnectionDirection.TopByIntersectionPointBased or ConnectionDirection.BottomByIntersectionPointBased
                           or ConnectionDirection.TopAndBottomByIntersectionPointBased
                           or ConnectionDirection.TopByIntersectionPointBasedOwnHosted or ConnectionDirection.BottomByIntersectionPointBasedOwnHosted
                           or ConnectionDirection.TopAndBottomByIntersectionPointBasedOwnHosted;
            case ConnectionType.HorizontalConnections:
                return direction.IsLeftRightFull()
                       || direction is ConnectionDirection.LeftByIntersectionPointBased or ConnectionDirection.RightByIntersectionPointBased
                           or ConnectionDirection.LeftAndRightByIntersectionPointBased
                           or ConnectionDirection.LeftByIntersectionPointBasedOwnHosted or ConnectionDirection.RightByIntersectionPointBasedOwnHosted
                           or ConnectionDirection.LeftAndRightByIntersectionPointBasedOwnHosted;
        }

        if (connectionType.IsVertical())
            return direction.IsTopBottomFull();

        if (connectionType is ConnectionType.Horizontal or ConnectionType.HorizontalNoIntersection
            or ConnectionType.HorizontalOwnNestedConnections or ConnectionType.HorizontalRealIntersection)
            return direction.IsLeftRightFull();

        return false;
    }

    public static bool IsEndConnection(this ConnectionDirection direction)
        => direction is ConnectionDirection.EndConnection or ConnectionDirection.EndConnectionStart
            or ConnectionDirection.EndConnectionEnd;
}
