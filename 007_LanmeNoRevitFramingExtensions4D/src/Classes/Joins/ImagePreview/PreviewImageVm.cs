/*
 * The preview image a settings screen shows beside its values, named by its key among the tool's
 * images.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Joins.ImagePreview
{
    public class PreviewImageVm
    {
        public PreviewImageVm(string imageKey)
        {
            ImageKey = imageKey;
        }

        public string ImageKey { get; }
    }
}
