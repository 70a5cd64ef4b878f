/*
 * The model categories that elements belong to, each once (the category providers share these).
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementExtentions;

namespace LanmeNo.BimCore.Services.CategoryProviders
{
    public static class ModelCategories
    {
        public static List<Category> Of(IEnumerable<Element> elements)
        {
            return elements
                .Select(e => e.Category)
                .Where(c => c != null && c.CategoryType == CategoryType.Model)
                .GroupBy(c => c.Id.Value)
                .Select(g => g.First())
                .ToList();
        }

        /// <summary>Those of the elements (element types left out) of the documents: the host and its links.</summary>
        public static List<Category> OfAllDocuments(DocumentContainer docH)
        {
            return Of(docH.AllDocumentsInfo
                .Where(info => info.Doc != null)
                .SelectMany(info => new FilteredElementCollector(info.Doc).WhereElementIsNotElementType()));
        }
    }
}
