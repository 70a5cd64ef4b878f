namespace LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration
{
    /// <summary>
    /// What an insert rule distributes its elements along.
    /// </summary>
    public enum DistributionBy
    {
        Line,
        Perimeter,
        Point,
        HostType_Count,
        MaxSpacing,
        RoomPerimeter
    }
}
