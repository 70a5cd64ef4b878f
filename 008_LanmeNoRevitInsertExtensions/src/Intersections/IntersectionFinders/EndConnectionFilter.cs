/*
 * Drops end connections whose end is outranked by another joint. For each connection, its
 * ConnectedEndIndex selects one of four direction arrays, and the finder is asked whether a
 * connection exists on those directions. Two passes run in order: first for straight 180-degree
 * joints, then for side, T and L joints. Any exception returns the input unchanged.
 */
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using LanmeNo.Revit.InsertExtensions.Model.Base;
using LanmeNo.Revit.InsertExtensions.Model.DataObjects;
using LanmeNo.Revit.InsertExtensions.Model.Hosts;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.InsertExtensions.Intersections.IntersectionFinders;

public class EndConnectionFilter
{
    private readonly ConnectionFinderByRule _connectionFinder;

    private readonly ConnectionDirection[] _higherPriorityStartConnections =
        [ConnectionDirection.Start180Pos, ConnectionDirection.End180Neg];

    private readonly ConnectionDirection[] _higherPriorityEndConnections =
        [ConnectionDirection.End180Pos, ConnectionDirection.Start180Neg];

    /// <summary>
    /// The Lt arrays add the left and right directions at the same end to the two 180-degree
    /// directions.
    /// </summary>
    private readonly ConnectionDirection[] _higherPriorityLtStartConnections =
        [
            ConnectionDirection.StartLeft,
            ConnectionDirection.StartRight,
            ConnectionDirection.Start180Pos,
            ConnectionDirection.End180Neg,
        ];

    private readonly ConnectionDirection[] _higherPriorityLtEndConnections =
        [
            ConnectionDirection.EndLeft,
            ConnectionDirection.EndRight,
            ConnectionDirection.End180Pos,
            ConnectionDirection.Start180Neg,
        ];

    public IEnumerable<EndConnectionData> FilterOutIfHasOtherConnections(IEnumerable<EndConnectionData> connections)
    {
        try
        {
            var newConnectionsList = connections.ToList();
            // Walks backwards so RemoveAt does not shift indexes still to be visited; an end index
            // of 1 selects the end arrays, and any other value selects the start arrays.
            for (int i = newConnectionsList.Count - 1; i >= 0; i--)
            {
                var directions = newConnectionsList[i].ConnectedEndIndex == 1
                    ? _higherPriorityEndConnections
                    : _higherPriorityStartConnections;

                if (_connectionFinder.HasConnectionOnDirections(directions))
                {
                    newConnectionsList.RemoveAt(i);
                }
            }

            // Runs only on what the first pass kept, so a connection removed there is not checked
            // again.
            for (int i = newConnectionsList.Count - 1; i >= 0; i--)
            {
                var directions = newConnectionsList[i].ConnectedEndIndex == 1
                    ? _higherPriorityLtEndConnections
                    : _higherPriorityLtStartConnections;

                if (_connectionFinder.HasTOrLOrStConnections(directions))
                {
                    newConnectionsList.RemoveAt(i);
                }
            }

            return newConnectionsList;
        }
        catch
        {
            //Ignored
        }

        // Reached only after an exception, so the caller gets the original sequence rather than a
        // partly filtered list.
        return connections;
    }
}
