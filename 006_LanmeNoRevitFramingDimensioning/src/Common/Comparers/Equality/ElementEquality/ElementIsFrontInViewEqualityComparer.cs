/*
 * Groups wrapped elements into two classes, front in view or not, using a delegate that
 * InitIfNeeded of ElementIsFrontInViewSmartDimensionsFeature assigns.
 */
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;
using System;
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingDimensioning.Common.Comparers.Equality.ElementEquality
{
    internal class ElementIsFrontInViewEqualityComparer : IEqualityComparer<ElementOrLinkedElement>
    {
        public Func<ElementOrLinkedElement, bool> IsElementFrontInView;

        public bool Equals(ElementOrLinkedElement x, ElementOrLinkedElement y)
        {
            // With no delegate set, both sides count as false, so every pair compares equal.
            return (IsElementFrontInView?.Invoke(x) ?? false) == (IsElementFrontInView?.Invoke(y) ?? false);
        }

        public int GetHashCode(ElementOrLinkedElement el)
        {
            return IsElementFrontInView?.Invoke(el)
                .GetHashCode()
                ?? el.GetHashCode();
        }

        /// <summary>
        /// Display label for this grouping option.
        /// </summary>
        public static string GetName()
            => "Is Front in View";
    }
}
