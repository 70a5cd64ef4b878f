/*
 * Sets up a tab for hip and valley configuration by assigning its tag, localized captions and
 * empty base image settings, then calling the inherited SetDefaultImages last.
 */
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Roof.HipValley
{
    public class HipValleyConfigVmTab : MouseMoveChangeImageTabBase
    {
        public HipValleyConfigVmTab()
        {
            TAG = "HipValleyConfigVmTab";
            DisplayName = Ac.Mui.Localization.GetString("globalCaptionHipValleyConfiguration");
            GroupBoxDisplayName = Ac.Mui.Localization.GetString("globalCaptionHipValleyConfiguration");
            // Base image path and name are set before SetDefaultImages, so that call runs after
            // every property is assigned.
            BaseImagePath = string.Empty;
            BaseImageName = string.Empty;
            SetDefaultImages();
        }

    }
}
