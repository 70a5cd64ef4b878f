namespace LanmeNo.Revit.Extentions.MEP.CompleteSystemElementsWalker
{
    /// <summary>
    /// How a range (a row of sprinkler pipes) joins its distribution fitting:
    /// in its middle (Centerd) or at one end (Sided).
    /// </summary>
    public enum RangeConnectionType
    {
        Unknown,
        Centerd,
        Sided
    }
}
