/*
 * Weak event handlers: the source of an event keeps only a weak reference to the listener that
 * handles it, so a window or view model that subscribed to a long-lived collection can still be
 * collected. Once the listener is gone, the next raise calls the given unregister action, which
 * takes the weak handler off the event.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace LanmeNo.Wpf.Extensions.EventsHandlers
{
    public static class EventHandlerUtils
    {
        /// <summary>
        /// A handler of type TDelegate ((object sender, TArgs e)) that calls the given one while its
        /// target lives; a static handler is returned as it is.
        /// </summary>
        public static TDelegate MakeWeakSpecial<TDelegate>(this TDelegate handler, Action<TDelegate> unregister) where TDelegate : Delegate
        {
            if (handler == null || handler.Target == null)
                return handler;
            Type argsType = typeof(TDelegate).GetMethod("Invoke").GetParameters()[1].ParameterType;
            object weak = Activator.CreateInstance(typeof(WeakHandler<,>).MakeGenericType(typeof(TDelegate), argsType), handler, unregister);
            MethodInfo invoke = weak.GetType().GetMethod("Invoke");
            TDelegate result = (TDelegate)Delegate.CreateDelegate(typeof(TDelegate), weak, invoke);
            weak.GetType().GetField("Self").SetValue(weak, result);
            return result;
        }

        public static PropertyChangedEventHandler MakeWeakSpecial(this PropertyChangedEventHandler handler, Action<PropertyChangedEventHandler> unregister)
        {
            return MakeWeakSpecial<PropertyChangedEventHandler>(handler, unregister);
        }

        private class WeakHandler<TDelegate, TArgs> where TDelegate : Delegate
        {
            private readonly WeakReference _target;
            private readonly MethodInfo _method;
            private Action<TDelegate> _unregister;
            public TDelegate Self;

            public WeakHandler(TDelegate handler, Action<TDelegate> unregister)
            {
                _target = new WeakReference(handler.Target);
                _method = handler.Method;
                _unregister = unregister;
            }

            public void Invoke(object sender, TArgs e)
            {
                object target = _target.Target;
                if (target != null)
                {
                    try
                    {
                        _method.Invoke(target, new object[] { sender, e });
                    }
                    catch (TargetInvocationException ex) when (ex.InnerException != null)
                    {
                        ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                    }
                    return;
                }
                var unregister = _unregister;
                _unregister = null;
                unregister?.Invoke(Self);
            }
        }
    }
}
