/*
 * Kind of wall opening: window, door, system opening or undefined.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public enum WallOpeningType
    {
        Window,
        Door,
        SystemOpening,
        Undefined
    }
}
