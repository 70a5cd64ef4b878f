/*
 * Equality for Revit elements, either by element id or by the value of one built-in parameter.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using LanmeNo.ElementUtils;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.Revit.FramingDimensioning.Common.Comparers.Equality.ElementEquality
{
    public class ElementEqualityComparer : IEqualityComparer<Element>
    {
        public bool Equals(Element x, Element y)
        {
            // Ids are compared as numbers through IntOrLong, so elements from different documents
            // that share an id compare equal.
            return x.Id.IntOrLong() == y.Id.IntOrLong();
        }

        public int GetHashCode(Element obj)
        {
            return obj.Id.IntOrLong().GetHashCode();
        }
    }

    public class ElementEqualityComparerByBuiltInParam : CachedByValueEqualityComparer<Element, object>
    {
        readonly BuiltInParameter _parameter;

        public ElementEqualityComparerByBuiltInParam(BuiltInParameter parameter)
        {
            _parameter = parameter;
        }
        /// <summary>
        /// The numeric id keys both caches, so each element's parameter value is read once.
        /// </summary>
        protected override object GetId(Element item) => item.Id.IntOrLong();

        /// <summary>
        /// Uses the instance value when it is present. Otherwise it reads the parameter from the
        /// element returned by GetObjectTypeAsElement, so parameters stored on either level can
        /// decide equality.
        /// </summary>
        protected override object GetValue(Element item)
        {
            var value = item.GetParameterValue(_parameter);

            if (value != null)
            {
                return value;
            }

            var elementType = item.GetObjectTypeAsElement();

            return elementType.GetParameterValue(_parameter);
        }
    }
}
