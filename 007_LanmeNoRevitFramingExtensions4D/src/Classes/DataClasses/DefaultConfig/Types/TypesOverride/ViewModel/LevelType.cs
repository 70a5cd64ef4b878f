/*
 * Picks the lowest (0) or the topmost (1) level.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.ViewModel
{
    public enum LevelType
    {
        MostLowest = 0,
        MostTop = 1,
    }
}
