/*
 * How the end of a frame member is lengthened: to a plane of its own, or to a plane other elements
 * (the joined host's mitre, a joined member) give it.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter
{
    public enum EndLengthenType
    {
        Lengthened,
        ExternallyLengthenedByOtherElements
    }
}
