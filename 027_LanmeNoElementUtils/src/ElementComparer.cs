/*
 * Compares Revit elements by their UniqueId strings rather than by reference, so separate Element
 * objects for the same model element count as equal.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

namespace LanmeNo.ElementUtils
{
    public class ElementComparer<elementType> : IEqualityComparer<elementType> where elementType : Element
    {
        private static ElementComparer<elementType> _instance;

        /// <summary>
        /// Built on first read and reused by later reads.
        /// </summary>
        public static ElementComparer<elementType> Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ElementComparer<elementType>();
                }
                return _instance;
            }
        }

        public bool Equals(elementType x, elementType y)
        {
            // Two nulls are equal; one null and one element are not.
            if (x != null && y != null)
            {
                return x.UniqueId.Equals(y.UniqueId);
            }
            else if (x == null && y == null)
            {
                return true;
            }
            return false;
        }

        public int GetHashCode(elementType obj)
        {
            if (obj != null)
            {
                return obj.UniqueId.GetHashCode();
            }
            // Unlike Equals, a null throws here, so collections using this comparer must not hold
            // null keys.
            throw new Exception("GetHashCode obj is Null!");
        }
    }
}
