// Stands in for Revit's Autodesk.Revit.DB.ScheduleSortGroupField: sorts or groups a schedule by a field.
namespace Autodesk.Revit.DB
{
    public class ScheduleSortGroupField
    {
        public ScheduleSortGroupField() { }

        public ScheduleSortGroupField(ScheduleFieldId fieldId) { FieldId = fieldId; }

        public ScheduleSortGroupField(ScheduleFieldId fieldId, ScheduleSortOrder sortOrder)
        {
            FieldId = fieldId;
            SortOrder = sortOrder;
        }

        public ScheduleFieldId FieldId { get; set; }

        public ScheduleSortOrder SortOrder { get; set; } = ScheduleSortOrder.Ascending;

        public bool ShowHeader { get; set; }

        public bool ShowFooter { get; set; }

        public bool ShowBlankLine { get; set; }
    }
}
