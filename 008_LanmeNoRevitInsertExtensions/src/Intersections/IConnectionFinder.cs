/*
 * Finds the elements connected to a host in a given connection direction, and the host's connection ends.
 */
using System.Collections.Generic;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using LanmeNo.Revit.InsertExtensions.Model.DataObjects;

namespace LanmeNo.Revit.InsertExtensions.Intersections
{
    public interface IConnectionFinder
    {
        IEnumerable<ConnectionData> GetConnectedElements(ConnectionDirection connectionDirection);

        IEnumerable<EndConnectionData> GetConnectionEnds(ConnectionDirection connectionDirection);
    }
}
