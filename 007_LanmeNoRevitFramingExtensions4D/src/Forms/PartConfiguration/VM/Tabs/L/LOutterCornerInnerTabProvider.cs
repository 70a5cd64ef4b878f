/*
 * Tab provider for outer-corner inner sheathing in an L connection. It sets the tag, localized
 * caption, image folder and base name, and builds the default hover images through the base class.
 */
using LanmeNo.CommonControls.UI.TreeConfiguration.Classes;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Wpf.Extensions.Base;
using Ac.Mui ;
using System.Windows;
using System.Windows.Media.Animation;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.L
{
    public class LOutterCornerInnerTabProvider : MouseMoveChangeImageTabBase
    {
        public LOutterCornerInnerTabProvider()
        {
            // Same tag as the other connection tab providers.
            TAG = "PartConnectionSettingsTab";
            DisplayName = Localization.GetString("globalCaptionOuterInnerSheating");
            // Under the wall image root; GetBaseImagePath replaces that root for floor hosts or
            // steel tools.
            BaseImagePath = "pack://application:,,,/LanmeNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\L\\Outer-Corner-Inner-Sheating\\";
            BaseImageName = "LConnectionTree_Tab1";

            // Uses the folder and name set above; the outer default ends in
            // LConnectionTree_Tab1_3D.png.
            SetDefaultImages();
        }

        public void RefreshTabImages(SheathingConfigurationVM settings)
        {
            
        }
    }
}
