namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations
{
    /// <summary>
    /// Whether a section measures all elements, only those facing the view, or only the others.
    /// </summary>
    public enum MeasureFrontBackElements
    {
        AllElements,
        OnlyFront,
        OnlyBack,
    }
}
