namespace LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>How an assembly schedule counts its rows: by element type, or by assembly type.</summary>
    public enum ScheduleCountType
    {
        ByType,
        ByAssemblyType
    }
}
