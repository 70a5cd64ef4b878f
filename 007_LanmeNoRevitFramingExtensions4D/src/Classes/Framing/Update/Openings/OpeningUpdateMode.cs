/*
 * Which elements of a joined opening an update rebuilds: all of them, only the horizontal ones or only the vertical ones.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings
{
    public enum OpeningUpdateMode
    {
        Total,
        OnlyHorizontalElements,
        OnlyVerticalElements
    }
}
