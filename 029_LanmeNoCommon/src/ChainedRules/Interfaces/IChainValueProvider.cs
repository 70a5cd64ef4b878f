/*
 * Value provider that is also one chain link: a predicate, the provider used on a match and the
 * next link.
 */
using System;
using LanmeNo.Common.ValueProviders.Interfaces;

namespace LanmeNo.Common.ChainedRules.Interfaces {
    public interface IChainValueProvider<T, TValue> : IValueProvider<T, TValue> {
        Func<T, bool> Predicate { get; set; }
        IValueProvider<T, TValue> ValueProvider { get; set; }
        IValueProvider<T, TValue> NextValueProvider { get; set; }

    }
}
