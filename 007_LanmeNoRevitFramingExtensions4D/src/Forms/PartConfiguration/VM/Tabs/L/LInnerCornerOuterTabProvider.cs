/*
 * Tab provider for inner-corner outer sheathing in an L connection. It sets the tag, localized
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
    public class LInnerCornerOuterTabProvider : MouseMoveChangeImageTabBase
    {
        public LInnerCornerOuterTabProvider()
        {
            // Same tag as the other connection tab providers.
            TAG = "PartConnectionSettingsTab";
            DisplayName = Localization.GetString("globalCaptionInnerOuterSheating");
            // Under the wall image root; GetBaseImagePath replaces that root for floor hosts or
            // steel tools.
            BaseImagePath = "pack://application:,,,/LanmeNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\L\\Inner-Corner-Outer-Sheating\\";
            BaseImageName = "LConnectionTree_Tab4";

            // Uses the folder and name set above; the inner default ends in
            // LConnectionTree_Tab4_2D.png.
            SetDefaultImages();
        }

        public void RefreshTabImages(SheathingConfigurationVM settings)
        {
            
        }
    }
}
