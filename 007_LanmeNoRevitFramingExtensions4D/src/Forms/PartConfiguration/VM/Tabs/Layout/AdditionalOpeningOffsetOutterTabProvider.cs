/*
 * Configures the outer-sheathing tab for additional opening offsets. It mirrors the inner tab,
 * with the same tag and picture folder, but has its own caption and the Tab2 image base name.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Layout
{
	public class AdditionalOpeningOffsetOutterTabProvider : MouseMoveChangeImageTabBase
	{
		public AdditionalOpeningOffsetOutterTabProvider()
		{
			TAG = "AdditionalOpeningOffsetTab";
			DisplayName = FramingLocalizationUtils.GetString("globalCaptionOuterSheating");

			BaseImagePath =
				"pack://application:,,,/LanmeNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\SheathingLayout\\";
			BaseImageName = "Sheathing_LayoutTree_Tab2";
			// This call comes after the path and name are set.
			SetDefaultImages();
		}

		public void RefreshTabImages(SheathingConfigurationVM settings)
		{
		}
	}
}
