/*
 * The sheathing settings of a wall end joined to nothing: at the start and at the end of a free wall,
 * and at the free start/end of a wall for its outer and its inner sheathing.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    public class SheathingFreeEndConnectionSettings
    {
        public SheathingLayersConnectionSettings FreeEndConnectionSheatingSettings { get; set; } = new SheathingLayersConnectionSettings();

        public SheathingLayersConnectionSettings FreeEndEndConnectionSheatingSettings { get; set; } = new SheathingLayersConnectionSettings();

        public SheathingLayersConnectionSettings StartEndConnectionOuterSheatingSettings { get; set; } = new SheathingLayersConnectionSettings();

        public SheathingLayersConnectionSettings StartEndConnectionInnerSheatingSettings { get; set; } = new SheathingLayersConnectionSettings();
    }
}
