// Stands in for Revit's Autodesk.Revit.DB.Architecture.Room. Whether a point is inside is answered from the room's bounding box (as set).
namespace Autodesk.Revit.DB.Architecture
{
    public class Room : SpatialElement
    {
        public GeometryElement ClosedShell { get; set; }

        public double UnboundedHeight { get; set; }

        public bool IsPointInRoom(XYZ point) => new BoundingBoxContainsPointFilter(point).PassesFilter(this);
    }
}
