namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations
{
    /// <summary>
    /// Which point-based details a face or host based rule keeps.
    /// </summary>
    public enum PointFaceOrHostBasedFilter
    {
        AllPoints,
        OnlyHosted,
        OnlyFaceBased,
    }
}
