/*
 * Configures the outer-sheathing tab for sheathing marks, sharing the tag and picture folder with
 * the inner tab but using the outer caption and the Tab2 base name.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Layout
{
	public class SheatingMarkOuterTabProvider : MouseMoveChangeImageTabBase
	{
		public SheatingMarkOuterTabProvider()
		{
			TAG = "SheatingMarkTab";
			// The caption key is shared with the other outer-sheathing tabs.
			DisplayName = FramingLocalizationUtils.GetString("globalCaptionOuterSheating");

			BaseImagePath =
				"pack://application:,,,/LanmeNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\SheathingLayout\\";
			BaseImageName = "Sheathing_LayoutTree_Tab2";
			SetDefaultImages();
		}

		public void RefreshTabImages(SheathingConfigurationVM settings)
		{
		}
	}
}
