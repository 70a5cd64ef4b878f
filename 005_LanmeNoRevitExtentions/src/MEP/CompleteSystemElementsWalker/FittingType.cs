namespace LanmeNo.Revit.Extentions.MEP.CompleteSystemElementsWalker
{
    /// <summary>
    /// The role a fitting (or an invisible point) plays in a sprinkler system tree.
    /// </summary>
    public enum FittingType
    {
        Unknown,
        Sprinkler,
        Distribution,
        Range,
        OnRange
    }
}
