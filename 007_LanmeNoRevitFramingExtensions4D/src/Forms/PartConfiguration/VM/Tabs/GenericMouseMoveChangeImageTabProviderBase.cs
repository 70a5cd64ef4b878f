/*
 * Tab provider that takes tag, caption, image folder and image base name from its caller instead
 * of fixing them in code.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs
{
    public class GenericMouseMoveChangeImageTabProviderBase : MouseMoveChangeImageTabBase
    {
        public GenericMouseMoveChangeImageTabProviderBase(string tag, string displayName, string baseImagePath, string baseImageName)
        {
            this.TAG = tag;
            this.DisplayName = displayName;
            this.BaseImagePath = baseImagePath;
            // All four values are assigned before SetDefaultImages, because the image paths are
            // built from the folder and base name.
            this.BaseImageName = baseImageName;

            this.SetDefaultImages();
        }
    }
}
