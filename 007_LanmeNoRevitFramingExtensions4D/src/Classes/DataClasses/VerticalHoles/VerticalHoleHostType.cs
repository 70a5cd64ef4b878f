/*
 * Hosts a vertical hole can sit in; Invalid is 0, the default value.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.VerticalHoles
{
    public enum VerticalHoleHostType
    {
        Invalid,
        Top,
        Bottom,
        Nogging,
        AdditionalHorizontal,
    }
}
