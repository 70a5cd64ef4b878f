/*
 * Compares elements by the family name of their type, keying each element by its numeric id;
 * elements whose type is not a FamilySymbol all get the empty string as their value.
 */
using Autodesk.Revit.DB;
using LanmeNo.Utilities.Extensions;


namespace LanmeNo.Revit.FramingDimensioning.Common.Comparers.Equality.ElementEquality
{
    public class ElementEqualityComparerByFamilyName : CachedByValueEqualityComparer<Element,object>
    {
        protected override object GetId(Element item)
        {
            return item.Id.IntOrLong();
        }

        protected override object GetValue(Element item)
        {
            if (item.Document.GetElement(item.GetTypeId()) is FamilySymbol familySymbol)
            {
                return familySymbol.FamilyName;
            }

            return string.Empty;
        }
    }
}
