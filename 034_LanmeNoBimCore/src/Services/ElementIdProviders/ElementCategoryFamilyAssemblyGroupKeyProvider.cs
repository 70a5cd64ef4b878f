/*
 * Gives an element a key made of its category, its family, and the assembly and group it belongs
 * to: elements of one kind that sit in the same assembly and group share a key (and so the same
 * parameters), whatever their type or place.
 */
using Autodesk.Revit.DB;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementUtils;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.BimCore.Services.ElementIdProviders
{
    public class ElementCategoryFamilyAssemblyGroupKeyProvider : IValueProvider<Element, string>
    {
        /// <summary>"category id-family-assembly id-group id"; the family is the loaded family's id, else the type's family name.</summary>
        public string Provide(Element item)
        {
            string family = item is FamilyInstance fi && fi.Symbol?.Family != null
                ? fi.Symbol.Family.Id.IntOrLong().ToString()
                : ElementInfoUtils.GetFamilyNameFromElementType(item);
            return $"{item.Category?.Id.IntOrLong()}-{family}-{item.AssemblyInstanceId.IntOrLong()}-{item.GroupId.IntOrLong()}";
        }
    }
}
