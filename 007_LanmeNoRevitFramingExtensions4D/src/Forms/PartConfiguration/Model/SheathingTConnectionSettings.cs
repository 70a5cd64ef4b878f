/*
 * The sheathing settings of a wall that ends against another wall's side (T join).
 */
namespace LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    public class SheathingTConnectionSettings
    {
        public SheathingLayersConnectionSettings Settings { get; set; } = new SheathingLayersConnectionSettings();
    }
}
