/*
 * Every element equals every other and shares one constant hash, so grouping with this comparer
 * puts all elements into a single group.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality
{
    public class ElementEmptyEqualityComparer : IEqualityComparer<Element>
    {
        public bool Equals(Element x, Element y)
        {
            return true;
        }

        public int GetHashCode(Element obj)
        {
            return -1;
        }
    }
}
