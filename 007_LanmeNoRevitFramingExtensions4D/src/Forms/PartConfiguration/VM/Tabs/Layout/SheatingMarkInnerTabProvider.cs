/*
 * Configures the inner-sheathing tab for sheathing marks: it sets a tag, a caption found by
 * resource key, the picture folder and the Tab1 base name, then loads the default images.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
namespace LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Layout
{
	public class SheatingMarkInnerTabProvider : MouseMoveChangeImageTabBase
	{
		public SheatingMarkInnerTabProvider()
		{
			// The tag is spelled the same in the outer mark tab.
			TAG = "SheatingMarkTab";
			DisplayName = FramingLocalizationUtils.GetString("globalCaptionInnerSheating");

			BaseImagePath =
				"pack://application:,,,/LanmeNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\SheathingLayout\\";
			BaseImageName = "Sheathing_LayoutTree_Tab1";
			SetDefaultImages();
		}

		public void RefreshTabImages(SheathingConfigurationVM settings)
		{
		}
	}
}
