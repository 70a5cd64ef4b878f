// Stands in for Revit's Autodesk.Revit.DB.GeometryCreationUtilities.
namespace Autodesk.Revit.DB
{
    public static class GeometryCreationUtilities
    {
    }
}
