/*
 * The numeric value of an element id, as a long whatever the Revit version (the id's Value), so that
 * ids can be compared with built-in category and parameter numbers and kept as plain numbers.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Utilities.Extensions
{
    public static class ElementIdExtensions
    {
        public static long IntOrLong(this ElementId id) => id.Value;

        public static long IntOrLong(this BuiltInCategory category) => (long)category;
    }
}
