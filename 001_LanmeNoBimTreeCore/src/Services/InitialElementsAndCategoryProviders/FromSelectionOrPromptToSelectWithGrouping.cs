/*
 * Chooses the starting elements and categories. If the current UI selection holds valid elements,
 * those elements and their categories are returned. Otherwise a modal picker lists categories
 * found among model elements, and the user's choice becomes the result. Cancelling the dialog
 * returns null, so callers must handle a null result.
 */
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.BimCore.Data;
using LanmeNo.BimCore.Models.BimElement;
using LanmeNo.BimCore.Services.CategoryProviders;
using LanmeNo.BimCore.Utils;
using LanmeNo.BimTreeCore.Models.Categories;
using LanmeNo.BimTreeCore.Services.CategoryProviders;
using LanmeNo.BimTreeCore.UI.Categories;
using LanmeNo.ElementExtentions;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.BimTreeCore.Services.InitialElementsAndCategoryProviders
{
    public class FromSelectionOrPromptToSelectWithGrouping : IInitialManageBimDataProvider
    {
        public ElementsAndCategories Provide(DocumentContainer item)
       
        {
            var elements = SelectionUtils.GetValidSelectedElements(item.UiDoc).ToList();
            if (elements.Any())
            {
                // Category ids are cast to BuiltInCategory here; AvailableCategories stays unset
                // on this path.
                return new ElementsAndCategories
                {
                    Categories = CategoryUtils.GetCategories(elements).Select(x => (BuiltInCategory)x.Id.IntOrLong()),
                    Elements = elements
                };
            }

            var catsProvider = new CategoriesVMProvider(item, new CategoriesByModelElementsProvider(item));
            var viewModel = CategoriesSelectionWithGroupingViewModel.InitFull(item, catsProvider);


            CategoriesWithGroupingSelectMainView window = new CategoriesWithGroupingSelectMainView(viewModel);
            bool? dialogResult = window.ShowDialog();
            // ShowDialog gives null or false unless the window closed with DialogResult true; both
            // cases fall through to null.
            if (dialogResult.HasValue && dialogResult.Value)
            {
                viewModel = window?.DataContext as CategoriesSelectionWithGroupingViewModel;
                return new ElementsAndCategories
                {
                    Categories = viewModel?.SelectedBuiltInCategories,
                    AvailableCategories = viewModel?.AllCategories
                };
            }

            return null;
        }
    }
}
