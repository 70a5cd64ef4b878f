namespace LanmeNo.Revit.Extentions.MEP.CompleteSystemElementsWalker
{
    /// <summary>
    /// The role a pipe plays in a sprinkler system tree.
    /// </summary>
    public enum PipeAssignedType
    {
        Unknown,
        Sprinkler,
        Distribution,
        Range
    }
}
