namespace LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags
{
    /// <summary>The settings a tagging rule tags its elements by.</summary>
    public class TaggingDetails
    {
        public TagPreferredPosition PreferredPosition { get; set; } = new TagPreferredPosition();
    }
}
