/*
 * Tab provider for the inner-sheathing T connection. It sets the tag, localized caption, image
 * folder and base name, and builds the default hover images through the base class.
 */
using LanmeNo.CommonControls.UI.TreeConfiguration.Classes;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Wpf.Extensions.Base;
using Ac.Mui ;
using System.Windows;
using System.Windows.Media.Animation;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs
{
    public class ConnectionTabProvider : MouseMoveChangeImageTabBase
    {
        public ConnectionTabProvider()
        {
            // Same tag as the L and free-end connection providers.
            TAG = "PartConnectionSettingsTab";
            DisplayName = Localization.GetString("globalCaptionTConnectionInnerSheating");
            // Under the wall image root; GetBaseImagePath replaces that root for floor hosts or
            // steel tools.
            BaseImagePath = "pack://application:,,,/LanmeNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\T\\";
            BaseImageName = "TConnectionTree_Tab1";

            // Uses the folder and name set above; the outer default ends in
            // TConnectionTree_Tab1_3D.png.
            SetDefaultImages();
        }

        public void RefreshTabImages(SheathingConfigurationVM settings)
        {
            
        }
    }
}
