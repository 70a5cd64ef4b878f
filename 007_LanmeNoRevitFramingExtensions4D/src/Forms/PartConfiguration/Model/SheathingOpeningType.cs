/*
 * The kinds of opening a sheathing or paneling configuration keeps its own opening settings for.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    public enum SheathingOpeningType
    {
        Window,
        Door,
        Opening
    }
}
