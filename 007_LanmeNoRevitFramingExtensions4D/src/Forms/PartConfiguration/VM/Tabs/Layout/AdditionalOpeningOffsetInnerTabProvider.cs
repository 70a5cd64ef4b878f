/*
 * Configures the inner-sheathing tab for additional opening offsets: it sets a tag, a translated
 * caption and the picture folder and base name, then loads the default images.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
namespace LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Layout
{
	public class AdditionalOpeningOffsetInnerTabProvider : MouseMoveChangeImageTabBase
	{
		public AdditionalOpeningOffsetInnerTabProvider()
		{
			TAG = "AdditionalOpeningOffsetTab";
			DisplayName = FramingLocalizationUtils.GetString("globalCaptionInnerSheating");

			BaseImagePath =
				"pack://application:,,,/LanmeNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\SheathingLayout\\";
			// The outer counterpart uses Tab2 from the same folder.
			BaseImageName = "Sheathing_LayoutTree_Tab1";
			SetDefaultImages();
		}

		public void RefreshTabImages(SheathingConfigurationVM settings)
		{
		}
	}
}
