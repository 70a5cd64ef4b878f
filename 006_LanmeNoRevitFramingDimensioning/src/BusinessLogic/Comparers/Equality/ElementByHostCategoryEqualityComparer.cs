/*
 * Compares elements by the category of their host, so instances hosted by two different walls
 * compare equal.
 */
using System.Collections.Generic;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality
{
    public class ElementByHostCategoryEqualityComparer : IEqualityComparer<Element>
    {
        public bool Equals(Element x, Element y)
        {
            return GetCategory(x) == GetCategory(y);
        }

        public int GetHashCode(Element obj)
        {
            return GetCategory(obj).GetHashCode();
        }

        /// <summary>
        /// Elements that are not family instances, and family instances without a host, all map to
        /// -1 and so fall into one group.
        /// </summary>
        private long GetCategory(Element element)
        {
            var host = GetHost(element);
            if (host == null)
            {
                return -1;
            }

            return host.Category.Id.IntOrLong();
        }

        private Element GetHost(Element element)
        {
            if (!(element is FamilyInstance))
            {
                return null;
            }

            var familyInstance = element as FamilyInstance;
            return familyInstance.Host;
        }
    }
}
