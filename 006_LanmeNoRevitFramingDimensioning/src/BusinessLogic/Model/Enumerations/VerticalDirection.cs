namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations
{
    /// <summary>
    /// The side a horizontal dimension line goes to: beside the totals, by the element's center, or
    /// beside the measurement itself.
    /// </summary>
    public enum VerticalDirection
    {
        Bottom,
        Top,
        ByElement,
        ByMeasure,
        BottomByMeasure,
        TopByMeasure,
        Up,
        Down,
    }
}
