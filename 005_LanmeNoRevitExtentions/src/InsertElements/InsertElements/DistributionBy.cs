namespace LanmeNo.Revit.Extentions.InsertElements.InsertElements
{
    /// <summary>
    /// What an insert rule distributes its elements along.
    /// </summary>
    public enum DistributionBy
    {
    }
}
