/*
 * Mutable record for a connection at one end of an element: the layout end, the end index, the
 * searching direction, the target element id, an offset and the direction toward the connected
 * element.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;

namespace LanmeNo.Revit.InsertExtensions.Model.DataObjects;

public class EndConnectionData
{
    public LayoutDirection? ConnectionEnd { get; set; }
    public int ConnectedEndIndex { get; set; }
    public XYZ SearchingDirection { get; set; }
    public long ConnectToElementId { get; set; }
    public double Offset { get; set; }
    public XYZ DirectionFromIntersectionToConnectedElement { get; set; }
}
