// Stands in for Revit's Autodesk.Revit.DB.SchedulableField: a parameter that can become a schedule column.
namespace Autodesk.Revit.DB
{
    public class SchedulableField
    {
        public SchedulableField() { }

        public SchedulableField(ScheduleFieldType fieldType, ElementId parameterId)
        {
            FieldType = fieldType;
            ParameterId = parameterId;
        }

        public ScheduleFieldType FieldType { get; } = ScheduleFieldType.Instance;

        public ElementId ParameterId { get; } = ElementId.InvalidElementId;

        /// <summary>Stand-in only: the name returned by GetName.</summary>
        public string Name { get; set; } = string.Empty;

        public string GetName(Document document) => Name;

        public override bool Equals(object obj) => obj is SchedulableField other && other.FieldType == FieldType && other.ParameterId == ParameterId;

        public override int GetHashCode() => ParameterId.GetHashCode();

        public static bool operator ==(SchedulableField a, SchedulableField b) => a is null ? b is null : a.Equals(b);

        public static bool operator !=(SchedulableField a, SchedulableField b) => !(a == b);
    }
}
