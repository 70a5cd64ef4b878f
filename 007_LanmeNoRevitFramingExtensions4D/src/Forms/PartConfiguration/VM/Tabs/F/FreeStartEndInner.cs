/*
 * Settings tab for the start-end connection of inner sheathing. The constructor fixes a tag, a
 * localized caption, and the image folder and base name, then loads the default images.
 */
using Ac.Mui;
using LanmeNo.CommonControls.UI.TreeConfiguration.Classes;
using System.Text;


namespace LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.F
{
    public class FreeStartEndInner : MouseMoveChangeImageTabBase
    {
        public FreeStartEndInner()
        {
            // This tag is shared with the free end-end tab and the start-end outer tab.
            TAG = "PartConnectionSettingsTab";
            DisplayName = Localization.GetString("globalCaptionStartEndConnectionInnerSheathing");
            BaseImagePath = @"pack://application:,,,/LanmeNo.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\Images\Tabs\EndConnection\Start-End-Connection-Inner\";
            BaseImageName = @"EndConnectionTree_Tab1";

            // Runs after both image fields are assigned, so the defaults come from this folder and
            // name.
            SetDefaultImages();
        }

        public void RefreshTabImages(SheathingConfigurationVM settings)
        {
        }
    }
}
