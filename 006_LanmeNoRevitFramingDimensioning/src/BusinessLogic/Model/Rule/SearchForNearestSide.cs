namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    /// <summary>
    /// Where a dimension to a nearest element ends on it: at its center (location line) or at its
    /// side nearest to the measured element.
    /// </summary>
    public enum SearchForNearestSide
    {
        Center,
        NearestSide,
    }
}
