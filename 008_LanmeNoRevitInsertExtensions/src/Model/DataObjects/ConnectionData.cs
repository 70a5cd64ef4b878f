/*
 * Mutable record of how one element connects to another at a point. It holds the end indices on
 * both sides, directions from the connection toward the connected element, the connection
 * direction and the connection type; callers set every property.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.InsertExtensions.Model.DataObjects;

public class ConnectionData
{
    public FramingExtensions4D.Forms.SmartDetails.WorkShop.Location? ConnectionDirection { get; set; }
    public long ConnectToElementId { get; set; }
    public XYZ Point { get; set; }
    public int ConnectedEndIndex { get; set; }
    public int ConnectedEndIndexForWritingStartEnd { get; set; }
    public int OtherConnectedElementEndIndex { get; set; }
    public XYZ ConnectedElementDirectionFromConnection { get; set; }
    public XYZ DirectionFromIntersectionToConnectedElementByMainElementVectors { get; set; }
    public FramingExtensions4D.Forms.SmartDetails.WorkShop.ConnectionDirection ConnectionType { get; set; }
}
