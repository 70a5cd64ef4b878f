namespace LanmeNo.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// How one node of the framing settings tree is shown: its caption, its tree icon (a pack URI) and the
    /// name of its preview image in the add-in's image resources.
    /// </summary>
    public class TreeNodeInfo
    {
        public TreeNodeInfo(string displayName, string resourceImage, string previewResourceImage)
        {
            DisplayName = displayName;
            ResourceImage = resourceImage;
            PreviewResourceImage = previewResourceImage;
        }

        public string DisplayName { get; set; }

        public string ResourceImage { get; set; }

        public string PreviewResourceImage { get; set; }
    }
}
