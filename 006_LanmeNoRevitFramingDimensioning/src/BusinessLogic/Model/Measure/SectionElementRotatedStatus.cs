namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure
{
    /// <summary>
    /// For an element cut by a section: whether it is rotated in the view and, if so, whether it
    /// is measured by the view's axes or by its own.
    /// </summary>
    public enum SectionElementRotatedStatus
    {
        None,
        SectionElementRotatedButMeasureByView,
        SectionElementRotatedMeasureByElement,
    }
}
