// Stands in for Revit's Autodesk.Revit.DB.ScheduleSortOrder.
namespace Autodesk.Revit.DB
{
    public enum ScheduleSortOrder { Ascending, Descending }
}
