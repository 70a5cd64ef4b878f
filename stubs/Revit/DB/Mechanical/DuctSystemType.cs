// Stands in for Revit's Autodesk.Revit.DB.Mechanical.DuctSystemType: callers only read and compare it.
namespace Autodesk.Revit.DB.Mechanical
{
    public enum DuctSystemType
    {
    }
}
