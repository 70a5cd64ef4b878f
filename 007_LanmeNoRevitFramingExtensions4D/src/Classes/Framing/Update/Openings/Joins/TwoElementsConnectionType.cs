/*
 * How two framing members meet: not at all, at a corner (L), one ending along the other (T), or one passing through the other.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins
{
    public enum TwoElementsConnectionType
    {
        None,
        L,
        T,
        PassThrough
    }
}
