/*
 * Makes an element id from a number, whatever the Revit version (new ElementId(long)).
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Utilities.Extensions
{
    public static class ElementIdWrapper
    {
        public static ElementId Create(this long id) => new ElementId(id);
    }
}
