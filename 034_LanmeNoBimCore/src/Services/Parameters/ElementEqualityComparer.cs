/*
 * Treats two Revit elements as equal when the numeric values of their ids match, and hashes that
 * same value so hash-based collections agree.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.BimCore.Services.Parameters
{
    public class ElementEqualityComparer : IEqualityComparer<Element>
    {
        public bool Equals(Element x, Element y)
        {
            return x.Id.IntOrLong() == y.Id.IntOrLong();
        }

        public int GetHashCode(Element obj)
        {
            return obj.Id.IntOrLong().GetHashCode();
        }
    }
}
