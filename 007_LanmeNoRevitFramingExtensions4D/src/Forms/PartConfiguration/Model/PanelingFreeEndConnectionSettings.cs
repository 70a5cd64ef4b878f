/*
 * The paneling settings of a wall end joined to nothing: at the start and at the end of a free wall,
 * and at a free start/end.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    public class PanelingFreeEndConnectionSettings
    {
        public PartConnectionSettings FreeEndConnectionSheatingSettings { get; set; } = new PartConnectionSettings();

        public PartConnectionSettings FreeEndEndConnectionSheatingSettings { get; set; } = new PartConnectionSettings();

        public SheathingLayersConnectionSettings StartEndConnectionSheatingSettings { get; set; } = new SheathingLayersConnectionSettings();
    }
}
