// Stands in for Revit's Autodesk.Revit.DB.ScheduleHorizontalAlignment.
namespace Autodesk.Revit.DB
{
    public enum ScheduleHorizontalAlignment { Left, Center, Right }
}
