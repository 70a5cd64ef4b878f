/*
 * Settings kept once for each side of a sheathed wall: the outer and the inner sheathing, each with
 * its first and second layer.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    public class SheathingSidesSettings<T> where T : new()
    {
        public SheathingLayersSettings<T> OuterSheathing { get; set; } = new SheathingLayersSettings<T>();

        public SheathingLayersSettings<T> InnerSheathing { get; set; } = new SheathingLayersSettings<T>();
    }
}
