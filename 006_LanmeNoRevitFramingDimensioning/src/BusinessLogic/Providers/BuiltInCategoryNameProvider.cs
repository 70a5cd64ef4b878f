/*
 * Finds a built-in category in the document's category settings and returns its name, or null when
 * the lookup yields no category.
 */
using Autodesk.Revit.DB;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Providers
{
    public class BuiltInCategoryNameProvider : IValueProvider<BuiltInCategory, string>
    {
        Document _document;
        public BuiltInCategoryNameProvider(Document document)
        {
            _document = document;
        }
        public string Provide(BuiltInCategory category)
        {
            ElementIdWrapper.Create((long)category);
            var fastCat = _document.Settings.Categories.get_Item(category);
            return fastCat?.Name;
        }
    }
}
