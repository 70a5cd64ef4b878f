/*
 * Returns the numeric id of an element's category through IntOrLong. An element whose Category is
 * null throws, since Category is not checked.
 */
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Providers.ElementValueProviders
{
    public class ElementCategoryProvider : IValueProvider<Element, long>
    {
        public long Provide(Element item)
        {
            return item.Category.Id.IntOrLong();
        }
    }
}
