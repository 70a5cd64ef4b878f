/*
 * Returns no elements, only the default categories as the selected set and, sorted by name, those
 * from AllViewsTemporaryHiddenCategoriesProvider as the available set. Both are materialized with
 * ToList, so each provider runs once.
 */
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.BimCore.Data;
using LanmeNo.BimCore.Services.CategoryProviders;
using LanmeNo.ElementExtentions;

namespace LanmeNo.BimTreeCore.Services.InitialElementsAndCategoryProviders
{
    public class FromSelectionWithGrouping : IInitialManageBimDataProvider
    {
        public ElementsAndCategories Provide(DocumentContainer item)
        {
            return new ElementsAndCategories
            {
                Categories = new DefaultCategoriesProvider(item).Provide().ToList(),
                AvailableCategories = new AllViewsTemporaryHiddenCategoriesProvider(item).Provide()
                    .OrderBy(o => o.Name).ToList()
            };
        }
    }
}
