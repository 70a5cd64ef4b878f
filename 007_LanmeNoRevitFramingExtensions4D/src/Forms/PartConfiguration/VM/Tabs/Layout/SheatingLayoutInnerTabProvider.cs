/*
 * Configures the inner-sheathing tab for the sheathing layout: a tag, a translated caption, and
 * the folder and Tab1 base name of its pictures, before the default images load.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
namespace LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Layout
{
	public class SheatingLayoutInnerTabProvider : MouseMoveChangeImageTabBase
	{
		public SheatingLayoutInnerTabProvider()
		{
			// The outer layout tab shares this tag.
			TAG = "SheathingLayoutTab";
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
