// Stands in for Revit's Autodesk.Revit.DB.ViewSchedule: a schedule view and its definition.
namespace Autodesk.Revit.DB
{
    public class ViewSchedule : View
    {
        public override ViewType ViewType { get; set; } = ViewType.Schedule;

        public ScheduleDefinition Definition { get; } = new ScheduleDefinition();

        public bool IsTitleblockRevisionSchedule { get; set; }
    }
}
