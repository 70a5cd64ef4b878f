/*
 * What the weak actions and functions share: a delegate whose target is held by a weak reference,
 * so that a view model handing its method to a long-lived row or tab doesn't keep itself alive.
 * With keepTargetAlive the delegate is held as it is (a lambda's closure has no other owner). A
 * static method has no target and is always alive. Once the target is gone, a call does nothing.
 */
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace LanmeNo.Wpf.Extensions.EventsHandlers.WeakAction
{
    public abstract class WeakDelegate
    {
        private readonly Delegate _strong;
        private readonly WeakReference _target;
        private readonly MethodInfo _method;

        protected WeakDelegate(Delegate method, bool keepTargetAlive)
        {
            if (method == null)
                return;
            if (keepTargetAlive || method.Target == null)
            {
                _strong = method;
            }
            else
            {
                _target = new WeakReference(method.Target);
                _method = method.Method;
            }
        }

        /// <summary>Whether a call still reaches the method.</summary>
        public bool IsAlive => _strong != null || (_target != null && _target.IsAlive);

        /// <summary>Calls the method with the given arguments; false where its target is gone.</summary>
        protected bool TryInvoke(object[] args, out object result)
        {
            result = null;
            try
            {
                if (_strong != null)
                {
                    result = _strong.DynamicInvoke(args);
                    return true;
                }
                object target = _target?.Target;
                if (target == null)
                    return false;
                result = _method.Invoke(target, args);
                return true;
            }
            catch (TargetInvocationException ex) when (ex.InnerException != null)
            {
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                throw;
            }
        }
    }
}
