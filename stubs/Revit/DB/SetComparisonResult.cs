// Stands in for Revit's Autodesk.Revit.DB.SetComparisonResult: how two geometries meet.
namespace Autodesk.Revit.DB
{
    public enum SetComparisonResult
    {
        Disjoint,
        Overlap,
        Subset,
        Superset,
        Equal
    }
}
