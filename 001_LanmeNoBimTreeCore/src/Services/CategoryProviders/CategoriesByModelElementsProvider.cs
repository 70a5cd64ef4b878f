/*
 * The model categories that elements of the documents (the host and its links) belong to, each
 * once; element types are not counted.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.BimCore.Services.CategoryProviders;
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
            return ModelCategories.OfAllDocuments(_docH);
        }
    }
}
