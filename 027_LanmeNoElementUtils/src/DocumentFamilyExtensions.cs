/*
 * Finds a family loaded in a document by its name.
 */
using System.Linq;
using Autodesk.Revit.DB;

namespace LanmeNo.ElementUtils
{
    public static class DocumentFamilyExtensions
    {
        /// <summary>The loaded family of that name, or null when the document has none.</summary>
        public static Family GetFamilyByName(this Document doc, string familyName) =>
            new FilteredElementCollector(doc).OfClass(typeof(Family)).Cast<Family>().FirstOrDefault(f => f.Name == familyName);
    }
}
