/*
 * A function of one argument held weakly (see WeakDelegate): Execute returns its result while its
 * target lives, else the default value.
 */
using System;

namespace LanmeNo.Wpf.Extensions.EventsHandlers.WeakAction
{
    public class WeakFunc<T, TResult> : WeakDelegate
    {
        public WeakFunc(Func<T, TResult> func, bool keepTargetAlive = false) : base(func, keepTargetAlive)
        {
        }

        public TResult Execute(T parameter)
        {
            return TryInvoke(new object[] { parameter }, out object result) ? (TResult)result : default;
        }
    }
}
