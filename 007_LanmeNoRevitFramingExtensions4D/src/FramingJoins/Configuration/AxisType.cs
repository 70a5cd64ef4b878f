namespace LanmeNo.Revit.FramingExtensions4D.FramingJoins.Configuration
{
    /// <summary>
    /// The join's axis a configured element is moved along: X or Y direction of the join.
    /// </summary>
    public enum AxisType
    {
        X,
        Y
    }
}
