namespace LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    /// <summary>
    /// How a paneling layer is split around openings, by the kind of opening: each kind holds its bands of
    /// opening widths with the offsets used for them.
    /// </summary>
    public class PanelingAdditionalOpeningOffset
    {
        public SheathingOpeningLayerSettings Window { get; set; } = new SheathingOpeningLayerSettings();

        public SheathingOpeningLayerSettings Door { get; set; } = new SheathingOpeningLayerSettings();

        public SheathingOpeningLayerSettings Opening { get; set; } = new SheathingOpeningLayerSettings();
    }
}
