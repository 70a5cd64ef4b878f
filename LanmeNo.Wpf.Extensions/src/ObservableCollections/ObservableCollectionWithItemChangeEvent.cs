/*
 * An observable collection that also passes on the PropertyChanged events of the items it holds,
 * through ItemPropertyChanged with the item as sender.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace LanmeNo.Wpf.Extensions.ObservableCollections
{
    public class ObservableCollectionWithItemChangeEvent<T> : ObservableCollection<T>
    {
        public event PropertyChangedEventHandler ItemPropertyChanged;

        public ObservableCollectionWithItemChangeEvent()
        {
        }

        /// <summary>
        /// Items given here enter through the base constructor, which raises no CollectionChanged,
        /// so they are subscribed here instead.
        /// </summary>
        public ObservableCollectionWithItemChangeEvent(IEnumerable<T> items) : base(items)
        {
            foreach (var item in this)
                Subscribe(item);
        }

        /// <summary>
        /// Old items are let go before new ones are taken up, so a Move, which lists the same item
        /// in both, ends with exactly one handler on it.
        /// </summary>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
                foreach (T item in e.OldItems)
                    Unsubscribe(item);
            if (e.NewItems != null)
                foreach (T item in e.NewItems)
                    Subscribe(item);
            base.OnCollectionChanged(e);
        }

        /// <summary>
        /// Clear raises a Reset that lists no old items, so the items are let go here while still
        /// held, before the base empties the collection.
        /// </summary>
        protected override void ClearItems()
        {
            foreach (var item in this)
                Unsubscribe(item);
            base.ClearItems();
        }

        /// <summary>
        /// An item held twice gets one handler per copy and reports each change twice until a copy
        /// is removed.
        /// </summary>
        private void Subscribe(T item)
        {
            if (item is INotifyPropertyChanged notifying)
                notifying.PropertyChanged += OnItemPropertyChanged;
        }

        private void Unsubscribe(T item)
        {
            if (item is INotifyPropertyChanged notifying)
                notifying.PropertyChanged -= OnItemPropertyChanged;
        }

        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e) => ItemPropertyChanged?.Invoke(sender, e);
    }
}
