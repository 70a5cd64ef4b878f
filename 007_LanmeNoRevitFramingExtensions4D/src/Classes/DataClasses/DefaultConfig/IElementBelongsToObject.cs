/*
 * Reports whether an element, given by its GUID string, belongs to this object.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public interface IElementBelongsToObject
    {
        bool ElementBelongs(string elementGuid);
    }
}
