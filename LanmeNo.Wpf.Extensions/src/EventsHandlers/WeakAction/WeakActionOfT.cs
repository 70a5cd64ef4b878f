/*
 * An action of one argument held weakly (see WeakDelegate): Execute calls it while its target lives.
 */
using System;

namespace LanmeNo.Wpf.Extensions.EventsHandlers.WeakAction
{
    public class WeakAction<T> : WeakDelegate
    {
        public WeakAction(Action<T> action, bool keepTargetAlive = false) : base(action, keepTargetAlive)
        {
        }

        public void Execute(T parameter)
        {
            TryInvoke(new object[] { parameter }, out _);
        }
    }
}
