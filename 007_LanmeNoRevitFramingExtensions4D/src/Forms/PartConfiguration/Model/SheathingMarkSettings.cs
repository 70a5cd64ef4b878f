/*
 * The marks given to the sheathing parts, for the outer and the inner sheathing of a wall.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    public class SheathingMarkSettings
    {
        public SheathingSideMarks OuterSheathing { get; set; } = new SheathingSideMarks();

        public SheathingSideMarks InnerSheathing { get; set; } = new SheathingSideMarks();
    }
}
