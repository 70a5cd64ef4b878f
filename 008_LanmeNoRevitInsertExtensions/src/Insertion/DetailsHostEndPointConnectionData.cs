/*
 * What a detail placed at a host's connection knows of that connection: which end of the host and
 * of the other element meet, whether it is a butt join, the direction from the intersection to the
 * connected element and the connection's kind.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;

namespace LanmeNo.Revit.InsertExtensions.Insertion
{
    public class DetailsHostEndPointConnectionData
    {
        public int ConnectedEndIndex { get; set; }
        public int ConnectedEndIndexForWritingStartEnd { get; set; }
        public int OtherConnectedElementEndIndex { get; set; }
        public bool IsButtJoin { get; set; }
        public XYZ DirectionFromIntersectionToConnectedElement { get; set; }
        public ConnectionDirection ConnectionType { get; set; }
    }
}
