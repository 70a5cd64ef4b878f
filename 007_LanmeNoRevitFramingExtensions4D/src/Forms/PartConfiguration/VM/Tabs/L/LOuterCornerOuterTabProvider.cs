/*
 * Configures the dialog tab for outer sheathing at an L outer corner: it sets a tag, a translated
 * caption and the picture folder and base name, then has the base class load the default images.
 */
using Ac.Mui;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.L
{
	public class LOuterCornerOuterTabProvider : MouseMoveChangeImageTabBase
	{
		public LOuterCornerOuterTabProvider()
		{
			TAG = "PartConnectionSettingsTab";
			DisplayName = Localization.GetString("globalCaptionOuterOutterSheating");
			BaseImagePath =
				"pack://application:,,,/LanmeNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\L\\Outer-Corner-Outer-Sheating\\";
			BaseImageName = "LConnectionTree_Tab3";
			// This call comes last, after the folder and base name are assigned.
			SetDefaultImages();
		}

		public void RefreshTabImages(SheathingConfigurationVM settings)
		{
		}
	}
}
