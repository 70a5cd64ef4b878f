/*
 * The paneling settings of a corner join (L or V), for the outer and for the inner corner.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    public class PanelingCornerConnectionSettings
    {
        public SheathingLayersConnectionSettings OuterCorner { get; set; } = new SheathingLayersConnectionSettings();

        public SheathingLayersConnectionSettings InnerCorner { get; set; } = new SheathingLayersConnectionSettings();
    }
}
