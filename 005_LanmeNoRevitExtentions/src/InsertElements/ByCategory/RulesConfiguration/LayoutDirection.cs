namespace LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration
{
    /// <summary>
    /// The direction an insert rule lays its elements out in.
    /// </summary>
    public enum LayoutDirection
    {
        Clockwise,
        Counterclockwise,
        AntiClockwise = Counterclockwise,
        Normal,
        Inverted,
        EndToStart,
        Left,
        Right
    }
}
