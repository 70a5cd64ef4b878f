/*
 * Walks a chain of providers and returns the value of the first link whose Predicate accepts the
 * item. A null Predicate just passes the item on, and reaching the chain end without a match gives
 * default(TValue). Example: for -1, link A (x > 0) passes on to link B, which has no predicate and
 * no next link, so the result is default.
 */
using System;

using LanmeNo.Common.ChainedRules.Interfaces;
using LanmeNo.Common.ValueProviders.Interfaces;

namespace LanmeNo.Common.ChainedRules.Implementations {
    public class ChainValueProvider<T, TValue> : IChainValueProvider<T, TValue> {
        public Func<T, bool> Predicate { get; set; }
        public IValueProvider<T, TValue> ValueProvider { get; set; }
        public IValueProvider<T, TValue> NextValueProvider { get; set; }

        public TValue Provide(T item) {
            if (Predicate != null && Predicate(item)) {
                return this.ValueProvider.Provide(item);
            }

            if (this.NextValueProvider != null) {
                return this.NextValueProvider.Provide(item);
            }

            return default;
        }
    }
}
