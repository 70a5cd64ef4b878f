namespace LanmeNo.Revit.Extentions.InsertElements.InsertElements
{
    /// <summary>
    /// The axis or plane an insert rule distributes its elements on.
    /// </summary>
    public enum DistributionOn
    {
    }
}
