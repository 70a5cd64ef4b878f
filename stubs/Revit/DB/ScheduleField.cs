// Stands in for Revit's Autodesk.Revit.DB.ScheduleField: a column of a schedule.
namespace Autodesk.Revit.DB
{
    public class ScheduleField
    {
        internal ScheduleField(ScheduleFieldId fieldId, SchedulableField schedulableField)
        {
            FieldId = fieldId;
            ParameterId = schedulableField?.ParameterId ?? ElementId.InvalidElementId;
            ColumnHeading = schedulableField?.Name ?? string.Empty;
        }

        public ScheduleFieldId FieldId { get; }

        public ElementId ParameterId { get; }

        public string ColumnHeading { get; set; }

        public bool IsHidden { get; set; }

        public string GetName() => ColumnHeading;
    }
}
