// Stands in for Revit's Autodesk.Revit.DB.BooleanOperationsType: the kind of solid boolean.
namespace Autodesk.Revit.DB
{
    public enum BooleanOperationsType
    {
        Union,
        Intersect
    }
}
