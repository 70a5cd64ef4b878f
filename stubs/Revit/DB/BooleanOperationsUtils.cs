// Stands in for Revit's Autodesk.Revit.DB.BooleanOperationsUtils.
namespace Autodesk.Revit.DB
{
    public static class BooleanOperationsUtils
    {
    }
}
