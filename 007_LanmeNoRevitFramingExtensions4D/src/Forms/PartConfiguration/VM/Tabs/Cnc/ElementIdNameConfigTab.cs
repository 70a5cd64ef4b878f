/*
 * Element identification tab for sheathing settings. It sets a fixed tag, a caption looked up by
 * code with an English text as second argument, and the CNC mark image, then loads the default
 * images.
 */
using LanmeNo.CommonControls.UI.TreeConfiguration.Classes;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using System.Text;


namespace LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Cnc
{
    public class ElementIdNameConfigTab : MouseMoveChangeImageTabBase
    {
        public ElementIdNameConfigTab()
        {
            // ElementNamingConfigTab uses this same tag, caption and image, and differs only in
            // the settings type its RefreshTabImages takes.
            TAG = "ElementIdNameConfigTab";
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionElementIdentification", "Element Identification");
            BaseImagePath = @"pack://application:,,,/LanmeNo.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\Images\Tabs\CNC\";
            BaseImageName = @"CNC_Mark_Tab";

            SetDefaultImages();
        }

        public void RefreshTabImages(SheathingConfigurationVM settings)
        {
        }
    }
}
