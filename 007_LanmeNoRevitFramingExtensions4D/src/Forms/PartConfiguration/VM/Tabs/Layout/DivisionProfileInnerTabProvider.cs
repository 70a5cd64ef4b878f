/*
 * Configures the inner-sheathing tab for division profiles: a tag, a caption looked up by resource
 * key, the picture folder and the Tab1 base name, then the default images.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
namespace LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Layout
{
	public class DivisionProfileInnerTabProvider : MouseMoveChangeImageTabBase
	{
		public DivisionProfileInnerTabProvider()
		{
			// The outer division profile tab sets the same tag.
			TAG = "DivisionProfileTab";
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
