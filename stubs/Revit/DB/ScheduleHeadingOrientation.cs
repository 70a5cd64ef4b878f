// Stands in for Revit's Autodesk.Revit.DB.ScheduleHeadingOrientation.
namespace Autodesk.Revit.DB
{
    public enum ScheduleHeadingOrientation { Horizontal, Vertical }
}
