/*
 * Compares elements by the name of their type element, keyed by numeric element id.
 */
using Autodesk.Revit.DB;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.Revit.FramingDimensioning.Common.Comparers.Equality.ElementEquality
{
    internal class ElementEqualityComparerByTypeName : CachedByValueEqualityComparer<Element, object>
    {
        protected override object GetId(Element item)
        {
            return item.Id.IntOrLong();
        }

        protected override object GetValue(Element item)
        {
            var parameterValue = item.Document.GetElement(item.GetTypeId());
            // An element with no type element, such as one whose type id is invalid, gets the
            // empty string.
            return parameterValue != null ? parameterValue.Name : string.Empty;
        }
    }
}
