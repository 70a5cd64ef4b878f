/*
 * Lists the distinct category, family and type name combinations of the active document's placed
 * elements.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace LanmeNo.Revit.Extentions.UValue.Utils
{
    /// <summary>Reads what the model uses.</summary>
    public static class ElementGetter
    {
        /// <summary>The categories, families and types the active document's elements are placed with, each once.</summary>
        public static List<ElementCategoryFamilyType> GetAllModelCategoriesFamiliesAndTypes(UIApplication uiApp)
        {
            // Requires an open document: ActiveUIDocument is null when none is active.
            Document doc = uiApp.ActiveUIDocument.Document;
            // Elements with no category, or whose type is not an ElementType, are dropped;
            // Distinct compares the tuples by their three names, so two walls of one type give a
            // single entry.
            return new FilteredElementCollector(doc).WhereElementIsNotElementType().ToElements()
                .Where(e => e.Category != null)
                .Select(e => (e.Category.Name, Type: doc.GetElement(e.GetTypeId()) as ElementType))
                .Where(x => x.Type != null)
                .Select(x => (x.Name, x.Type.FamilyName, TypeName: x.Type.Name))
                .Distinct()
                .Select(x => new ElementCategoryFamilyType { elementCategory = x.Name, familyName = x.FamilyName, familyType = x.TypeName })
                .ToList();
        }
    }
}
