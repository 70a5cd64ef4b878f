// Stands in for Revit's Autodesk.Revit.DB.DisplayUnit.
namespace Autodesk.Revit.DB
{
    public enum DisplayUnit { IMPERIAL, METRIC }
}
