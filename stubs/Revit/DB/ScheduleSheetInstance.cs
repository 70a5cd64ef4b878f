// Stands in for Revit's Autodesk.Revit.DB.ScheduleSheetInstance: a schedule placed on a sheet (its owner view).
namespace Autodesk.Revit.DB
{
    public class ScheduleSheetInstance : Element
    {
    }
}
