namespace LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags
{
    /// <summary>Where a tagging rule places its tags: whether they keep clear of each other, and which way they move to.</summary>
    public class TagPreferredPosition
    {
        public bool AvoidTagOverlap { get; set; }

        public TagginRuleAvoidTagOverlap TagginRuleAvoidTagOverlap { get; set; } = TagginRuleAvoidTagOverlap.Horizontally;
    }
}
