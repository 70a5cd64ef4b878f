namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations
{
    /// <summary>
    /// Whether shared nested family instances are measured on their own or together with the
    /// instance they are nested in.
    /// </summary>
    public enum NestedElementsFiltering
    {
        EachElementSeparately,
        SharedNestedElementsAsMainElement,
    }
}
