/*
 * Machine nailing tab for sheathing. The constructor sets the tag, uses the same localized caption
 * for both the tab and its group box, and points at the CNC nailing image before loading the
 * default images.
 */
using LanmeNo.CommonControls.UI.TreeConfiguration.Classes;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Cnc
{
    public class CncNailingTab : MouseMoveChangeImageTabBase
    {
        #region Constructors

        public CncNailingTab()
        {
            TAG = "CncNailingTab";
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionSheathingCncNailing");
            GroupBoxDisplayName = FramingLocalizationUtils.GetString("globalCaptionSheathingCncNailing");
            BaseImagePath =
                @"pack://application:,,,/LanmeNo.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\Images\Tabs\CNC\";
            BaseImageName = @"CNC_Nailing_Tab1";

            // Runs after the image folder and base name are set, so the defaults come from them.
            SetDefaultImages();
        }

        #endregion
    }
}
