// Stands in for Revit's Autodesk.Revit.DB.Mechanical.DuctType: a duct type.
namespace Autodesk.Revit.DB.Mechanical
{
    public class DuctType : MEPCurveType
    {
    }
}
