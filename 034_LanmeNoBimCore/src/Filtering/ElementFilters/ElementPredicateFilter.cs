/*
 * Wraps a predicate over Element as a filter. The constructor rejects null, but PredicateFunc is
 * publicly settable, and Belongs treats a null predicate as matching everything.
 */
using LanmeNo.Common.Filtering.Interfaces;
using Autodesk.Revit.DB;
using System;

namespace LanmeNo.BimCore.Filtering.ElementFilters
{
    public class ElementPredicateFilter : IFilter<Element>
    {
        public string Name { get; set; }
        public string Guid { get; set; }

        public Predicate<Element> PredicateFunc { get; set; }

        public ElementPredicateFilter(Predicate<Element> predicateFunc)
        {
            if (predicateFunc == null)
                throw new ArgumentNullException("Predicate function cannot be null");

            PredicateFunc = predicateFunc;
        }

        public bool Belongs(Element item)
        {
            // Unlike the other filters here, nothing is caught, so an exception from the predicate
            // reaches the caller.
            return PredicateFunc?.Invoke(item)??true;
        }

        public void Reset()
        {
        }
    }
}
