/*
 * Holds one plintus placement's line, family instance, number, room data and offset.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.Extentions.VB;

class zaltezaPlintusData
{
    public Line Line;
    public FamilyInstance FamilyInstance;
    public int Number;
    public string RoomNumber;
    public string RoomName;
    public double Offset;
}
