/*
 * Configures the outer-sheathing tab for the sheathing layout: the same tag and folder as its
 * inner twin, with the outer caption and the Tab2 base name.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
namespace LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Layout

{
	public class SheatingLayoutOuterTabProvider : MouseMoveChangeImageTabBase
	{
		public SheatingLayoutOuterTabProvider()
		{
			TAG = "SheathingLayoutTab";
			DisplayName = FramingLocalizationUtils.GetString("globalCaptionOuterSheating");

			BaseImagePath =
				"pack://application:,,,/LanmeNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\SheathingLayout\\";
			BaseImageName = "Sheathing_LayoutTree_Tab2";
			// This call is last, so the folder and name are already assigned.
			SetDefaultImages();
		}

		public void RefreshTabImages(SheathingConfigurationVM settings)
		{
		}
	}
}
