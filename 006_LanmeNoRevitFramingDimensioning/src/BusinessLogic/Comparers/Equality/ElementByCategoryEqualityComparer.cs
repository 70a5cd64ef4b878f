/*
 * Groups elements by category id: two elements with the same category compare equal, and the hash
 * comes from that same id, so grouping and Equals agree.
 */
using System.Collections.Generic;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality
{
    public class ElementByCategoryEqualityComparer : IEqualityComparer<Element>
    {
        public bool Equals(Element x, Element y)
        {
            return x.Category.Id.IntOrLong() == y.Category.Id.IntOrLong();
        }

        public int GetHashCode(Element obj)
        {
            return obj.Category.Id.IntOrLong().GetHashCode();
        }
    }
}
