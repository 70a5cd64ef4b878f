/*
 * Adds a check for whether a horizontal additional element type marks an element added as
 * external.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;

public static class AdditionalHorizontalElementTypeExtensions
{
    public static bool IsExternal(this AdditionalHorizontalElementType enu)
    {
        return enu == AdditionalHorizontalElementType.AddedAsExternalElement;
    }
}
