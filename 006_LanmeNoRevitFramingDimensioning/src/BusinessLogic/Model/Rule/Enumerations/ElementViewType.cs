namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations
{
    /// <summary>
    /// How an element lies in the view: along the view's right or up direction, cut by the view,
    /// at an angle, parallel to a section, or measured to its nearest element.
    /// </summary>
    public enum ElementViewType
    {
        Horizontal,
        Vertical,
        Section,
        Diagonal,
        ParallelSection,
        NearestElement,
    }
}
