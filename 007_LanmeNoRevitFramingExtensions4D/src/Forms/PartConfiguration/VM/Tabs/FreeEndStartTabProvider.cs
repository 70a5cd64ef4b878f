/*
 * Tab provider for free-end connection sheathing. It sets the tag, localized caption, image folder
 * and image base name, and then builds the default inner and outer tab images through the base
 * class. Hovering a setting group later swaps those images.
 */
using LanmeNo.CommonControls.UI.TreeConfiguration.Classes;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Wpf.Extensions.Base;
using System.Windows;
using System.Windows.Media.Animation;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs
{
    public class FreeEndStartTabProvider : MouseMoveChangeImageTabBase
    {
        public FreeEndStartTabProvider()
        {
            // Shares this tag with the T and L connection tab providers.
            TAG = "PartConnectionSettingsTab";
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionFreeEndConnectionSheathing", "");
            // Starts with the wall image root, so GetBaseImagePath can swap it for a floor or
            // steel root.
            BaseImagePath = "pack://application:,,,/LanmeNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\EndConnection\\Free-End-Outer-Inner\\";
            BaseImageName = "EndConnectionTree_Tab3";

            // Runs after both path and name are set, because both go into the image paths; for a
            // wall with a non-steel tool the inner image is the folder plus
            // EndConnectionTree_Tab3_2D.png.
            SetDefaultImages();
        }
        
        public void RefreshTabImages(SheathingConfigurationVM settings)
        {
        }

    }
}
