/*
 * Merges the joins that together make one crossing (X) of the host: an element crossing the host
 * in two pieces is found as two T joins at one place on the host, running off to opposite sides.
 * Such a pair becomes one X connection at the middle of the two points, tied to the first piece;
 * every other join is kept as found.
 */
using System.Collections.Generic;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using LanmeNo.Revit.InsertExtensions.Model.Base;
using LanmeNo.Revit.InsertExtensions.Model.DataObjects;

namespace LanmeNo.Revit.InsertExtensions.Innerjoins;

public class XTypeConnectionMergeConnectionsManager
{
    private readonly ElementHost _host;
    private readonly SDRule _rule;

    public XTypeConnectionMergeConnectionsManager(ElementHost host, SDRule rule)
    {
        _host = host;
        _rule = rule;
    }

    public List<ConnectionData> MergeXJoins(List<ConnectionData> joins, ConnTypeSettings settings)
    {
        if (joins == null)
            return null;

        settings ??= _rule.ConnTypeSettings;
        var tolerance = _host.Width / 2 + settings.MaximalSearchingDistance;
        var merged = new List<ConnectionData>();
        var used = new HashSet<ConnectionData>();

        foreach (var join in joins)
        {
            if (used.Contains(join))
                continue;

            var pair = join.ConnectionType == ConnectionDirection.TConnection
                ? joins.Find(x => x != join && !used.Contains(x) &&
                                  x.ConnectionType == ConnectionDirection.TConnection &&
                                  x.Point.DistanceTo(join.Point) <= tolerance &&
                                  x.ConnectedElementDirectionFromConnection.DotProduct(join.ConnectedElementDirectionFromConnection) < 0)
                : null;

            if (pair == null)
            {
                merged.Add(join);
                continue;
            }

            used.Add(pair);
            join.Point = (join.Point + pair.Point) / 2;
            join.OtherConnectedElementEndIndex = -1;
            join.ConnectionType = ConnectionDirection.XConnection;
            merged.Add(join);
        }

        return merged;
    }
}
