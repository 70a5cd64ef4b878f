/*
 * Element identification tab for the advanced CNC settings. It is built the same way as
 * ElementIdNameConfigTab, with a fixed tag, a caption looked up by code and the CNC mark image,
 * followed by the default images.
 */
using LanmeNo.CommonControls.UI.TreeConfiguration.Classes;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using System.Text;


namespace LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Cnc
{
    public class ElementNamingConfigTab : MouseMoveChangeImageTabBase
    {
        public ElementNamingConfigTab()
        {
            // This tag is identical to ElementIdNameConfigTab's, so the tag alone does not tell
            // the two tabs apart.
            TAG = "ElementIdNameConfigTab";
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionElementIdentification", "Element Identification");
            BaseImagePath = @"pack://application:,,,/LanmeNo.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\Images\Tabs\CNC\";
            BaseImageName = @"CNC_Mark_Tab";

            SetDefaultImages();
        }

        public void RefreshTabImages(AdvancedConfigVM settings)
        {
        }
    }
}
