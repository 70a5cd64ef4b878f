/*
 * The CNC part name and number of an element (or its id when it has none), read from the element.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.ElementExtentions.StorageClasses.CNC
{
    public static class CncPartIdExtensions
    {
        public static string GetCNCPartNameOrId(this Element elem) => CNCElementCollection.GetCNCPartNameOrId(elem);

        public static string GetCNCPartNumberOrId(this Element elem) => CNCElementCollection.GetCNCPartNumberOrId(elem);
    }
}
