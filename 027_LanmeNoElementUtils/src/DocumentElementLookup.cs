/*
 * Looks elements of one class up in a document: all of them, or the first whose name matches.
 * Element types are included, so image types, bar types and the like are found too.
 */
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;

namespace LanmeNo.ElementUtils
{
    public static class DocumentElementLookup
    {
        public static List<T> GetElementsByClass<T>(this Document document) where T : Element =>
            new FilteredElementCollector(document).OfClass(typeof(T)).Cast<T>().ToList();

        /// <summary>The first element of the class with exactly this name, or null.</summary>
        public static T GetElementByName<T>(this Document document, string name) where T : Element =>
            document.GetElementsByClass<T>().FirstOrDefault(e => e.Name == name);
    }
}
