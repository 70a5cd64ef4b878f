/*
 * Hands out what the function it was given returns for the item, calling it on every Provide.
 * Written from its caller (CutWithBeamEnds).
 */
using System;
using LanmeNo.Common.ValueProviders.Interfaces;

namespace LanmeNo.Common.ValueProviders.Implementations
{
    public class FucValueProvider<T, TValue> : IValueProvider<T, TValue>
    {
        private readonly Func<T, TValue> _func;

        public FucValueProvider(Func<T, TValue> func)
        {
            _func = func;
        }

        public TValue Provide(T item) => _func(item);
    }
}
