/*
 * Adapts a delegate to IFactory<T, THeper>: Construct passes its argument straight to the function
 * given at construction. The null check there means Construct never calls a null delegate, and
 * exceptions from the delegate reach the caller.
 */
using LanmeNo.Repository.Data.Factory.Interfaces;
using System;

namespace LanmeNo.Repository.Data.Factory.Implemantations
{
    public class QuickFactory<T, THeper> : IFactory<T, THeper>
    {
        private Func<THeper, T> _factoryMethod;

        public QuickFactory(Func<THeper, T> factoryMethod)
        {
            if (factoryMethod == null) { throw new ArgumentNullException("factoryMethod"); }
            _factoryMethod = factoryMethod;
        }

        public T Construct(THeper helper)
        {
            return _factoryMethod(helper);
        }
    }
}
