/*
 * Tells whether a dimension comes from the element, the user or the core layer.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    public enum DimensionType
    {
        ByElement,
        ByUser,
        ByCoreLayer
    }
}
