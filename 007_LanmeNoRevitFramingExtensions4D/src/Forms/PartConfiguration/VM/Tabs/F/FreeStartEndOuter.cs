/*
 * Settings tab for the start-end connection of outer sheathing. It is built like the inner
 * variant, with its own caption, image folder and base image name, and loads its default images
 * last.
 */
using Ac.Mui;
using LanmeNo.CommonControls.UI.TreeConfiguration.Classes;
using System.Text;


namespace LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.F
{
    public class FreeStartEndOuter : MouseMoveChangeImageTabBase
    {
        public FreeStartEndOuter()
        {
            // This tag is shared with the free end-end tab and the start-end inner tab.
            TAG = "PartConnectionSettingsTab";
            DisplayName = Localization.GetString("globalCaptionStartEndConnectionOuterSheathing");
            BaseImagePath = @"pack://application:,,,/LanmeNo.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\Images\Tabs\EndConnection\Start-End-Connection-Outer\";
            BaseImageName = @"EndConnectionTree_Tab2";

            // Runs after both image fields are assigned, so the defaults come from this folder and
            // name.
            SetDefaultImages();
        }

        public void RefreshTabImages(SheathingConfigurationVM settings)
        {
        }
    }
}
