// Stands in for Revit's Autodesk.Revit.DB.ScheduleFilter: keeps the schedule rows whose field value meets a test.
namespace Autodesk.Revit.DB
{
    public class ScheduleFilter
    {
        public ScheduleFilter() { }

        public ScheduleFilter(ScheduleFieldId fieldId, ScheduleFilterType filterType, string value)
        {
            FieldId = fieldId;
            FilterType = filterType;
            Value = value;
        }

        public ScheduleFieldId FieldId { get; set; }

        public ScheduleFilterType FilterType { get; set; } = ScheduleFilterType.Equal;

        private object Value { get; set; }

        public string GetStringValue() => Value as string;

        public void SetValue(string value) => Value = value;
    }
}
