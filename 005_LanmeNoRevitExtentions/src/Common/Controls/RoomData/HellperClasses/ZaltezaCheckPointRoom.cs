using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;

namespace LanmeNo.Revit.Extentions.Common.Controls.RoomData.HellperClasses
{
    /// <summary>
    /// A room found beside an element, with the point at which it was found.
    /// </summary>
    public class ZaltezaCheckPointRoom
    {
        public Room Room { get; set; }
        public XYZ CheckPoint { get; set; }

        public ZaltezaCheckPointRoom(Room room, XYZ checkPoint)
        {
            Room = room;
            CheckPoint = checkPoint;
        }
    }
}
