namespace LanmeNo.Revit.Extentions.ExplodeWall
{
    /// <summary>
    /// Which wall of a decomposed wall the openings are placed into.
    /// </summary>
    public enum DecomposeWallConfigurationType
    {
        PutOpeningsToExternalLayer,
        PutOpeningsToStructuralWall,
        PutOpeningsToClosestWall
    }
}
