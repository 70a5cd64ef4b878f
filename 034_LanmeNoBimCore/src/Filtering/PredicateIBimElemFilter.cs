/*
 * Wraps a predicate over IBimElement as a filter that can optionally negate its answer. The filter
 * holds no state, so Reset does nothing.
 */
using LanmeNo.BimCore.Models.BimElement;
using LanmeNo.Common.Filtering.Interfaces;
using System;

namespace LanmeNo.BimCore.Filtering
{
    public class PredicateIBimElemFilter : IFilter<IBimElement>
    {
        public string Name { get; set; }
        public string Guid {get;set;}
        public Predicate<IBimElement> _predicate {get;set;}
        private readonly bool _inverse;

        public PredicateIBimElemFilter(Predicate<IBimElement> predicate, bool inverse) 
        {
            _predicate = predicate;
            _inverse = inverse;
        }
        public bool Belongs(IBimElement item) 
        {
            try
            {
                // The negation applies only to a predicate that returns normally.
                return _inverse ? !_predicate(item) : _predicate(item);
            }
            catch {}
            // An exception from the predicate falls through to false whether or not inverse is
            // set, so a throwing predicate always excludes the item.
            return false;
        }

        public void Reset()
        {
        }
    }
}
