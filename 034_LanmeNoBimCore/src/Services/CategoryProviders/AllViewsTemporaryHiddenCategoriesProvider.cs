/*
 * The categories a quick-hide tree can offer: the model categories of the elements of the
 * documents (the host and its links) that the active view can hide for now (temporary hide), each
 * once; element types are not counted.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementExtentions;

namespace LanmeNo.BimCore.Services.CategoryProviders
{
    public class AllViewsTemporaryHiddenCategoriesProvider : IProvider<IEnumerable<Category>>
    {
        private readonly DocumentContainer _docH;

        public AllViewsTemporaryHiddenCategoriesProvider(DocumentContainer docH)
        {
            _docH = docH;
        }

        public IEnumerable<Category> Provide()
        {
            var view = _docH.ActiveView;
            return ModelCategories.OfAllDocuments(_docH)
                .Where(c => view == null || view.CanCategoryBeHiddenTemporary(c.Id))
                .ToList();
        }
    }
}
