/*
 * Hands out the one item it was given.
 */
using LanmeNo.Common.ValueProviders.Interfaces;

namespace LanmeNo.Common.ValueProviders.Implementations
{
    public class QuickProvider<T> : IProvider<T>
    {
        private readonly T _item;

        public QuickProvider(T item)
        {
            _item = item;
        }

        public T Provide() => _item;
    }
}
