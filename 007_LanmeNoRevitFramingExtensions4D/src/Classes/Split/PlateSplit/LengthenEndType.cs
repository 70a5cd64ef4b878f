/*
 * Which end of a split plate piece is lengthened.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Split.PlateSplit
{
    public enum LengthenEndType
    {
        None,
        Start,
        End
    }
}
