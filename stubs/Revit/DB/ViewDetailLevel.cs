// Stands in for Revit's Autodesk.Revit.DB.ViewDetailLevel: how detailed geometry is asked for.
namespace Autodesk.Revit.DB
{
    public enum ViewDetailLevel
    {
        Undefined,
        Coarse,
        Medium,
        Fine
    }
}
