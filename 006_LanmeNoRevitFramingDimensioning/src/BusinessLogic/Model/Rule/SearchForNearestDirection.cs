namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    /// <summary>
    /// On which sides of the measured element nearest elements are searched for.
    /// </summary>
    public enum SearchForNearestDirection
    {
        OnBothSides,
        OnNearestSide,
        OnLeftSide,
        OnRightSide,
    }
}
