// Stands in for Revit's Autodesk.Revit.DB.ScheduleFieldId.
namespace Autodesk.Revit.DB
{
    public class ScheduleFieldId
    {
        public ScheduleFieldId(int id) { IntegerValue = id; }

        public int IntegerValue { get; }

        public override bool Equals(object obj) => obj is ScheduleFieldId other && other.IntegerValue == IntegerValue;

        public override int GetHashCode() => IntegerValue;

        public static bool operator ==(ScheduleFieldId a, ScheduleFieldId b) => a is null ? b is null : a.Equals(b);

        public static bool operator !=(ScheduleFieldId a, ScheduleFieldId b) => !(a == b);
    }
}
