/*
 * Wraps each category from the injected category provider in a CategoryVM and returns them sorted
 * by name with an alphanumeric comparer. Every CategoryVM from one enumeration shares a single
 * ElementsProviderByCategories built over all documents of the container, filtered by
 * CategoryNotTypeElementsFilterProvider(false).
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.BimTreeCore.Models.Categories;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.BimCore.Services.ElementFilterProviders;
using LanmeNo.BimCore.Services.ElementProviders;
using LanmeNo.ElementExtentions;
using LanmeNo.Utilities.Comparers;


namespace LanmeNo.BimTreeCore.Services.CategoryProviders
{
    public class CategoriesVMProvider : IProvider<IEnumerable<CategoryVM>>
    {
        DocumentContainer _docH;

        IProvider<IEnumerable<Category>> _categoriesProvider;

        public CategoriesVMProvider(DocumentContainer docH, IProvider<IEnumerable<Category>> categoriesProvider)
        {
            this._docH = docH;
            this._categoriesProvider = categoriesProvider;
        }

        public IEnumerable<CategoryVM> Provide()
        {
            // Collect is lazy, so the inner provider is only queried when this result is
            // enumerated; OrderBy then buffers the whole sequence before yielding.
            return Collect().OrderBy(x => x.Name,(IComparer<string>)new AlphanumComparatorIvariantCultureInfo<string>());
        }

        private IEnumerable<CategoryVM> Collect()
        {
            var cats = _categoriesProvider.Provide();
            // Created once per enumeration and handed to every CategoryVM, not rebuilt per
            // category.
            ElementsProviderByCategories elementsProviderByCategories =
                new ElementsProviderByCategories(_docH.AllDocumentsInfo, new CategoryNotTypeElementsFilterProvider(false)
                    );
            foreach (var cat in cats)
            {
                yield return new CategoryVM
                {
                    Cat = cat,
                    ElementsByCategoriesProvider = elementsProviderByCategories
                };
            }
        }
    }
}
