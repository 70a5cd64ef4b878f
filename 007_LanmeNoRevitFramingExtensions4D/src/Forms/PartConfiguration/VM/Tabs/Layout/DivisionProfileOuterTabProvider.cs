/*
 * Configures the outer-sheathing tab for division profiles, with the same tag and folder as the
 * inner tab but its own caption and the Tab2 base name.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Layout
{
	public class DivisionProfileOuterTabProvider : MouseMoveChangeImageTabBase
	{
		public DivisionProfileOuterTabProvider()
		{
			TAG = "DivisionProfileTab";
			DisplayName = FramingLocalizationUtils.GetString("globalCaptionOuterSheating");

			// This is a WPF pack URI to a resource built into the add-in's assembly, and it ends
			// with a separator.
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
