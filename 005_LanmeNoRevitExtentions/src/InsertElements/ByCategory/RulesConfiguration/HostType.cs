namespace LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration
{
    /// <summary>
    /// The kind of host an insert rule's family type is placed on. The first five are the ones the rule grid offers.
    /// </summary>
    public enum HostType
    {
        Point,
        Line,
        Face,
        Ceiling,
        Wall,
        None,
        LocationPoint,
        AreaPlan,
        ByFace,
        CeilingFace,
        WallFace,
        Detail,
        Floor,
        FloorHost,
        Floor_Insert,
        HorWall,
        VertWall,
        WallCategory,
        Wall_Insert,
        Wall_WindowHost,
        IndependentCeiling,
        IndependentPoint,
        Multiple,
        NotHostElement
    }
}
