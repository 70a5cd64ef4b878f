namespace LanmeNo.Revit.FramingExtensions4D.FramingJoins.Configuration
{
    /// <summary>
    /// Where a configured join element sits across the joined wall: E at the edge (half the sided width plus half
    /// the element), EC at the edge's centre line, C in the centre, SD/SDR at the side by the join's distance,
    /// SA/SAB by the element height.
    /// </summary>
    public enum ConfigType
    {
        E,
        EC,
        C,
        SD,
        SDR,
        SA,
        SAB
    }
}
