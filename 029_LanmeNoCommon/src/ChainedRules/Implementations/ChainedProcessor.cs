/*
 * Runs ValueProvider on an item only for its side effects when Predicate matches, and discards
 * that result. It always returns whatever NextValueProvider yields, so NextValueProvider must be
 * set.
 */
using System;
using LanmeNo.Common.ChainedRules.Interfaces;
using LanmeNo.Common.ValueProviders.Interfaces;

namespace LanmeNo.Common.ChainedRules.Implementations {
    public class ChainedProcessor<T, TValue> : IChainValueProvider<T, TValue> {
        public Func<T, bool> Predicate { get; set; }
        public IValueProvider<T, TValue> ValueProvider { get; set; }
        public IValueProvider<T, TValue> NextValueProvider { get; set; }

        public TValue Provide(T item) {
            if (Predicate != null && Predicate(item)) {
                ValueProvider.Provide(item);
            }

            return NextValueProvider.Provide(item);
        }
    }
}
