/*
 * Sets up a hip and valley marks tab with the same steps as the configuration tab, differing only
 * in its tag and tab caption.
 */
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Roof.HipValley
{
    public class HipValleyMarkConfigurationTab : MouseMoveChangeImageTabBase
    {
        public HipValleyMarkConfigurationTab()
        {
            TAG = "HipValleyMarkConfigurationTab";

            DisplayName = Ac.Mui.Localization.GetString("globalCaptionMarks");
            // Only the tab caption changes to marks, while the group box keeps the hip and valley
            // configuration caption.
            GroupBoxDisplayName = Ac.Mui.Localization.GetString("globalCaptionHipValleyConfiguration");

            BaseImagePath = string.Empty;
            BaseImageName = string.Empty;
            SetDefaultImages();
        }
    }
}
