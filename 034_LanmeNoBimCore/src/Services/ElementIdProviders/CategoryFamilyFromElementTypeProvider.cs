/*
 * Gives an element a key made of its category and the family of its type, so that one element of
 * each family per category can stand for the others.
 */
using Autodesk.Revit.DB;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementUtils;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.BimCore.Services.ElementIdProviders
{
    public class CategoryFamilyFromElementTypeProvider : IValueProvider<Element, string>
    {
        public string Provide(Element item)
        {
            return $"{item.Category?.Id.IntOrLong()}-{ElementInfoUtils.GetFamilyNameFromElementType(item)}";
        }
    }
}
