namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.Combination
{
    /// <summary>
    /// Joins two measurements into one.
    /// </summary>
    public interface IMeasureJoinRule
    {
        Measurement Join(Measurement measurement1, Measurement measurement2);
    }
}
