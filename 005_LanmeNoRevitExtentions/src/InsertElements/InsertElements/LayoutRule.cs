namespace LanmeNo.Revit.Extentions.InsertElements.InsertElements
{
    /// <summary>
    /// How the elements of an insert rule are spaced: by a fixed distance or a fixed number.
    /// </summary>
    public enum LayoutRule
    {
        Undefined,
        FixedDistance,
        FixedNumber
    }
}
