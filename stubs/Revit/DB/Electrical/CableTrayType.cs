// Stands in for Revit's Autodesk.Revit.DB.Electrical.CableTrayType: a cable tray type.
namespace Autodesk.Revit.DB.Electrical
{
    public class CableTrayType : MEPCurveType
    {
    }
}
