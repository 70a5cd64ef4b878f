namespace LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration
{
    /// <summary>
    /// How the elements of an insert rule are spaced: by a fixed distance or a fixed number (Fixed).
    /// </summary>
    public enum LayoutRule
    {
        Undefined,
        FixedDistance,
        FixedNumber,
        Fixed = FixedNumber,
        FixedNumberOfRows,
        MaximumHorizontalSpacing,
        MaximumSpacing,
        DistByLayoutCount,
        DistByLength,
        Distance,
        Quantity,
        Spacing
    }
}
