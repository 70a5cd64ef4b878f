namespace LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration
{
    /// <summary>
    /// The axis or plane (or host) an insert rule distributes its elements on.
    /// </summary>
    public enum DistributionOn
    {
        XAxis,
        YAxis,
        ZAxis,
        XYPlane,
        XZPlane,
        YZPlane,
        OnWall,
        OnWall_And_Passing_SpacingRules,
        OnRoom_Passing_DistributedOnRoomPerimeter
    }
}
