// Stands in for Revit's Autodesk.Revit.DB.ViewSchedule: a schedule view and its definition.
namespace Autodesk.Revit.DB
{
    public class ViewSchedule : View
    {
        public override ViewType ViewType { get; set; } = ViewType.Schedule;

        public ScheduleDefinition Definition { get; }

        public ViewSchedule() { Definition = new ScheduleDefinition(this); }

        /// <summary>A new schedule of the category (InvalidElementId: a multi-category schedule), added to the document.</summary>
        public static ViewSchedule CreateSchedule(Document document, ElementId categoryId)
        {
            ViewSchedule schedule = document.AddElement(new ViewSchedule());
            schedule.Definition.CategoryId = categoryId ?? ElementId.InvalidElementId;
            return schedule;
        }

        public bool IsTitleblockRevisionSchedule { get; set; }

        public ElementId BodyTextTypeId { get; set; } = ElementId.InvalidElementId;

        public ElementId HeaderTextTypeId { get; set; } = ElementId.InvalidElementId;

        public ElementId TitleTextTypeId { get; set; } = ElementId.InvalidElementId;

        /// <summary>Stand-in only: the schedule's rows are not kept, so there is nothing to refresh.</summary>
        public void RefreshData()
        {
        }
    }
}
