namespace LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags
{
    /// <summary>Which way a tag is moved to get clear of the tags it overlaps.</summary>
    public enum TagginRuleAvoidTagOverlap
    {
        Horizontally,
        Vertically,
        VerticallyAndHorizontally
    }
}
