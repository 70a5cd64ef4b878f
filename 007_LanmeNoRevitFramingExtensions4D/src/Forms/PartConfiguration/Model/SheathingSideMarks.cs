/*
 * The marks given to the sheathing parts of one side of a wall, for its first and its second layer.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    public class SheathingSideMarks
    {
        public SheathingMarks FirstLayer { get; set; } = new SheathingMarks();

        public SheathingMarks SecondLayer { get; set; } = new SheathingMarks();
    }
}
