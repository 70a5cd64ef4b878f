namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.Enums
{
    /// <summary>
    /// What a measurement stands for, which decides how far it is offset and how it is placed.
    /// </summary>
    public enum MeasurementCategory
    {
        Standard,
        TotalHorizontal,
        TotalVertical,
        Opening,
        CutMeasurement,
        Sloped,
    }
}
