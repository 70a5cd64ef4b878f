namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations
{
    /// <summary>
    /// The side a vertical dimension line goes to: beside the totals, by the element's center, or
    /// beside the measurement itself.
    /// </summary>
    public enum HorizontalDirection
    {
        Left,
        Right,
        ByElement,
        ByMeasure,
        LeftByMeasure,
        RightByMeasure,
    }
}
