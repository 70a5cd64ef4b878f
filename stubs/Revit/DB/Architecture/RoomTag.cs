// Stands in for Revit's Autodesk.Revit.DB.Architecture.RoomTag: a tag of a room, placed at its location point.
namespace Autodesk.Revit.DB.Architecture
{
    public class RoomTag : Element
    {
        public ElementId TaggedRoomId { get; set; } = ElementId.InvalidElementId;

        public bool HasLeader { get; set; }
    }
}
