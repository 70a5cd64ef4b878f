/*
 * A function held weakly (see WeakDelegate): Execute returns its result while its target lives,
 * else the default value.
 */
using System;

namespace LanmeNo.Wpf.Extensions.EventsHandlers.WeakAction
{
    public class WeakFunc<TResult> : WeakDelegate
    {
        public WeakFunc(Func<TResult> func, bool keepTargetAlive = false) : base(func, keepTargetAlive)
        {
        }

        public TResult Execute()
        {
            return TryInvoke(Array.Empty<object>(), out object result) ? (TResult)result : default;
        }
    }
}
