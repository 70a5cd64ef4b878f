/*
 * An action held weakly (see WeakDelegate): Execute calls it while its target lives.
 */
using System;

namespace LanmeNo.Wpf.Extensions.EventsHandlers.WeakAction
{
    public class WeakAction : WeakDelegate
    {
        public WeakAction(Action action, bool keepTargetAlive = false) : base(action, keepTargetAlive)
        {
        }

        public void Execute()
        {
            TryInvoke(Array.Empty<object>(), out _);
        }
    }
}
