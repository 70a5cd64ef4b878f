/*
 * The opening width settings a sheathing layer (by its index) was split with around an opening.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    public class LayerOpeningSettings
    {
        public int LayerIndex { get; set; }

        public OpeningWidthSettings Settings { get; set; }
    }
}
