/*
 * A function of two arguments held weakly (see WeakDelegate): Execute returns its result while its
 * target lives, else the default value.
 */
using System;

namespace LanmeNo.Wpf.Extensions.EventsHandlers.WeakAction
{
    public class WeakFunc<T1, T2, TResult> : WeakDelegate
    {
        public WeakFunc(Func<T1, T2, TResult> func, bool keepTargetAlive = false) : base(func, keepTargetAlive)
        {
        }

        public TResult Execute(T1 parameter1, T2 parameter2)
        {
            return TryInvoke(new object[] { parameter1, parameter2 }, out object result) ? (TResult)result : default;
        }
    }
}
