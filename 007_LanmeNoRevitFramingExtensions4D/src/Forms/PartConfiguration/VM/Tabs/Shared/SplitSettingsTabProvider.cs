/*
 * Tab provider for the special-layout split settings. It sets the tag, caption with an English
 * fallback, image folder and base name, and builds the default hover images through the base
 * class.
 */
using LanmeNo.CommonControls.UI.TreeConfiguration.Classes;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Wpf.Extensions.Base;
using System.Windows;
using System.Windows.Media.Animation;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Shared
{
    public class SplitSettingsTabProvider : MouseMoveChangeImageTabBase
    {
        public SplitSettingsTabProvider()
        {
            TAG = "SplitSettingsTab";
            // The second argument is the caption used when the key has no translation, going by
            // the call's form.
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionSpecialLayout", "Special Layout");
            // Under the wall image root, so floor or steel tools get the matching root from
            // GetBaseImagePath.
            BaseImagePath = "pack://application:,,,/LanmeNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\SheathingLayout\\";
            BaseImageName = "Sheathing_LayoutTree_Tab2";

            // Uses the values set above; the inner default is the folder plus
            // Sheathing_LayoutTree_Tab2_2D.png.
            SetDefaultImages();
        }

        public void RefreshTabImages(SheathingConfigurationVM settings)
        {
        }
    }
}
