namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations
{
    /// <summary>
    /// Whether a rule measures all elements, only those the view plane cuts, or only the others.
    /// </summary>
    public enum IncludeElementsForMeasure
    {
        All,
        Intersecting,
        NotIntersecting,
    }
}
