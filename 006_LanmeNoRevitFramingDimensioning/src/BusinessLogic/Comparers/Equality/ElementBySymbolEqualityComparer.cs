/*
 * Compares elements by the type id read from ELEM_TYPE_PARAM, while GetId supplies the element id
 * to the base class.
 */
using LanmeNo.Revit.FramingDimensioning.Common.Comparers.Equality;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality
{
    public class ElementBySymbolEqualityComparer : CachedByValueEqualityComparer<Element, long>
    {
        protected override object GetId(Element item)
        {
            return item.Id.IntOrLong();
        }

        protected override long GetValue(Element item)
        {
            return GetSymbolId(item);
        }

        public long GetSymbolId(Element element)
        {
            var parameter = element.get_Parameter(BuiltInParameter.ELEM_TYPE_PARAM);
            // Elements without the parameter all get -1 and so compare equal to each other.
            return parameter?.AsElementId().IntOrLong() ?? -1;
        }
    }
}
