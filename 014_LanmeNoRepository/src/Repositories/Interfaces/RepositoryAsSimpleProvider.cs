/*
 * Keeps one item in memory. Save replaces it and always returns true without checking the access
 * mode, Load returns the latest item, and Delete returns true but leaves the item in place.
 */
using LanmeNo.Repository.Repositories.Interfaces;

namespace LanmeNo.Repository.Repositories.Interfaces
{
    public class RepositoryAsSimpleProvider<T> : IRepository<T>
    {
        private T _item;
        private AccessType _accessMode = AccessType.Full;

        public RepositoryAsSimpleProvider(T item)
        {
            _item = item;
        }

        public void SetAccessMode(AccessType mode)
        {
            _accessMode = mode;
        }

        public AccessType GetAccessMode()
        {
            return _accessMode;
        }

        public bool Save(T item)
        {
            _item = item;
            return true;
        }

        public T Load()
        {
            return _item;
        }

        public bool Delete()
        {
            return true;
        }
    }
}
