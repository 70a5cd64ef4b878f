/*
 * Settings kept once for each of the two sheathing layers on one side of a wall.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    public class SheathingLayersSettings<T> where T : new()
    {
        public T FirstLayer { get; set; } = new T();

        public T SecondLayer { get; set; } = new T();
    }
}
