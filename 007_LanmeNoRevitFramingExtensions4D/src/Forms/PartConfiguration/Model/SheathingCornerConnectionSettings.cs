/*
 * The sheathing settings of a corner join (L or V): for the outer corner and the inner corner of the
 * join, the settings of the outer and of the inner sheathing.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    public class SheathingCornerConnectionSettings
    {
        public SheathingLayersConnectionSettings OuterCornerOuterSheatingSettings { get; set; } = new SheathingLayersConnectionSettings();

        public SheathingLayersConnectionSettings OuterCornerInnerSheatingSettings { get; set; } = new SheathingLayersConnectionSettings();

        public SheathingLayersConnectionSettings InnerCornerOuterSheatingSettings { get; set; } = new SheathingLayersConnectionSettings();

        public SheathingLayersConnectionSettings InnerCornerInnerSheatingSettings { get; set; } = new SheathingLayersConnectionSettings();
    }
}
