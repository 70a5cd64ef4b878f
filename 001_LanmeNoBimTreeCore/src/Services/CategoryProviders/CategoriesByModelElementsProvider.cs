/*
 * The model categories that elements of the documents (the host and its links) belong to, each
 * once; element types are not counted.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementExtentions;

namespace LanmeNo.BimTreeCore.Services.CategoryProviders
{
    public class CategoriesByModelElementsProvider : IProvider<IEnumerable<Category>>
    {
        private readonly DocumentContainer _docH;

        public CategoriesByModelElementsProvider(DocumentContainer docH)
        {
            _docH = docH;
        }

        public IEnumerable<Category> Provide()
        {
            return _docH.AllDocumentsInfo
                .Where(info => info.Doc != null)
                .SelectMany(info => new FilteredElementCollector(info.Doc).WhereElementIsNotElementType())
                .Select(e => e.Category)
                .Where(c => c != null && c.CategoryType == CategoryType.Model)
                .GroupBy(c => c.Id.Value)
                .Select(g => g.First())
                .ToList();
        }
    }
}
