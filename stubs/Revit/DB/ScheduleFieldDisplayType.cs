// Stands in for Revit's Autodesk.Revit.DB.ScheduleFieldDisplayType.
namespace Autodesk.Revit.DB
{
    public enum ScheduleFieldDisplayType { Standard, Totals, MinMax, Max, Min }
}
