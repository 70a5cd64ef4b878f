/*
 * Keeps, of a wall's joins, only those of the L/T subtype the connection settings ask for
 * (LtJoinsConnectionSubtypeFilter): L joins meet end to end, T joins meet an end to the other
 * element's side. Joins of neither kind (in line, crossing) and free ends are kept. The filter holds
 * for wall hosts and L/T join directions only; the free, 180-degree and end-point directions and
 * horizontal joins of stacked walls pass unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using LanmeNo.Revit.InsertExtensions.Intersections;
using LanmeNo.Revit.InsertExtensions.Model.Base;
using LanmeNo.Revit.InsertExtensions.Model.DataObjects;
using LanmeNo.Revit.InsertExtensions.Model.Hosts;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.Revit.InsertExtensions.Innerjoins;

public class WallJoinsConnectionsEnforceConnectionSubtypeRule
{
    private readonly ElementHost _host;
    private readonly ConnectionDirection _connection;

    public WallJoinsConnectionsEnforceConnectionSubtypeRule(ElementHost host, ConnectionDirection connection)
    {
        _host = host;
        _connection = connection;
    }

    public List<ConnectionData> EnsureWallJoinsConnectionSubtype(List<ConnectionData> joins, ConnTypeSettings settings)
    {
        if (joins == null || !IsEnforced(settings))
            return joins;

        return joins.Where(j => IsKept(GetSubtype(j.ConnectionType), settings.LtJoinsConnectionSubtypeFilter)).ToList();
    }

    public List<EndConnectionData> EnsureWallJoinsConnectionSubtype(List<EndConnectionData> joins, ConnTypeSettings settings)
    {
        if (joins == null || !IsEnforced(settings))
            return joins;

        return joins.Where(j => j.ConnectToElementId == -1 ||
                                IsKept(GetSubtype(j.ConnectToElementId, j.ConnectedEndIndex, settings), settings.LtJoinsConnectionSubtypeFilter))
            .ToList();
    }

    private bool IsEnforced(ConnTypeSettings settings)
    {
        return settings != null && settings.LtJoinsConnectionSubtypeFilter != LTJoinsConnectionSubtype.All &&
               _host is WallHost &&
               _connection is not (ConnectionDirection.Free or ConnectionDirection.StartOfJoinedWall180Degree
                   or ConnectionDirection.EndOfJoinedWall180Degree or ConnectionDirection.InAngleOfJoinedEndings
                   or ConnectionDirection.AtEndpointConnection or ConnectionDirection.InStartEndTouchejointConnection
                   or ConnectionDirection.HorizontalJoinOfMultipleWalls);
    }

    private static bool IsKept(LTJoinsConnectionSubtype? subtype, LTJoinsConnectionSubtype filter)
        => subtype == null || subtype == filter;

    private static LTJoinsConnectionSubtype? GetSubtype(ConnectionDirection joinKind)
    {
        switch (joinKind)
        {
            case ConnectionDirection.LConnection:
            case ConnectionDirection.LButtConnection:
                return LTJoinsConnectionSubtype.LJoins;
            case ConnectionDirection.TConnection:
            case ConnectionDirection.TButtConnection:
            case ConnectionDirection.STConnection:
            case ConnectionDirection.STButtConnection:
                return LTJoinsConnectionSubtype.TJoins;
            default:
                return null;
        }
    }

    /// <summary>
    /// An end join is an L join when the host's end meets an end of the other element, a T join when
    /// it meets the other's side; in-line (parallel) joins have no subtype.
    /// </summary>
    private LTJoinsConnectionSubtype? GetSubtype(long otherId, int hostEnd, ConnTypeSettings settings)
    {
        try
        {
            var other = ElementHost.GetObjectHost(_host.Element.Instance.Document.GetElement(ElementIdWrapper.Create(otherId)));
            if (other == null)
                return null;

            var hostLine = ConnectionFinderByRule.GetMainElementLocationLineForConnectionAnalysis(_host);
            var otherLine = ConnectionFinderByRule.GetMainElementLocationLineForConnectionAnalysis(other);
            if (Math.Abs(hostLine.Direction.DotProduct(otherLine.Direction)) > 1 - 1e-6)
                return null;

            var endPoint = hostLine.GetEndPoint(hostEnd);
            var tolerance = (_host.Width + other.Width) / 2 + settings.MaximalSearchingDistance;
            var nearOtherEnd = Math.Min(endPoint.DistanceTo(otherLine.GetEndPoint(0)), endPoint.DistanceTo(otherLine.GetEndPoint(1)));
            return nearOtherEnd <= tolerance ? LTJoinsConnectionSubtype.LJoins : LTJoinsConnectionSubtype.TJoins;
        }
        catch
        {
            return null;
        }
    }
}
