/*
 * The settings of one kind of top or bottom plate (plates, covers, pads; sloped or not) in a frame
 * configuration: the block (custom connection) whose items are the plates laid side by side, and how
 * they are placed and cut (PlateBlockSettings).
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model
{
    public class PlateSettings
    {
        public CustomConnectionBase Block { get; set; } = new CustomConnectionBase();

        public PlateBlockSettings Settings { get; set; } = new PlateBlockSettings();
    }
}
