namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.Enums
{
    /// <summary>
    /// Marks a measurement that equal ones were merged into.
    /// </summary>
    public enum MeasurementState
    {
        None,
        Unique,
    }
}
