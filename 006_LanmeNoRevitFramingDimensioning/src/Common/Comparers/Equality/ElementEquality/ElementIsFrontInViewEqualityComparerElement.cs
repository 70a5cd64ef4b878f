/*
 * Does the same two-way front-in-view grouping as the wrapped-element comparer, but over plain
 * Elements; its delegate is also assigned by InitIfNeeded.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingDimensioning.Common.Comparers.Equality.ElementEquality
{
    internal class ElementIsFrontInViewEqualityComparerElement : IEqualityComparer<Element>
    {
        public Func<Element, bool> IsElementFrontInView;

        public bool Equals(Element x, Element y)
        {
            return (IsElementFrontInView?.Invoke(x) ?? false) == (IsElementFrontInView?.Invoke(y) ?? false);
        }

        public int GetHashCode(Element el)
        {
            // The hash is that of the delegate's bool, so all elements land in at most two
            // buckets.
            return IsElementFrontInView?.Invoke(el)
                .GetHashCode()
                ?? el.GetHashCode();
        }

        public static string GetName()
            => "Is Front in View";
    }
}
