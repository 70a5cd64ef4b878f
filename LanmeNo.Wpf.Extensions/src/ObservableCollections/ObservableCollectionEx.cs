/*
 * An observable collection of view-model items that passes their property changes on through its
 * public PropertyChanged event, with the item as sender: a view model listens to one collection of
 * rule parameters instead of to each row. Items added later are listened to as well, and removed
 * ones are let go. A page built from such a collection may show a symbolic preview of what it
 * configures, unless told not to.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace LanmeNo.Wpf.Extensions.ObservableCollections
{
    public class ObservableCollectionEx<T> : ObservableCollection<T>
    {
        /// <summary>Raised when a property of an item changes (sender: the item).</summary>
        public new event PropertyChangedEventHandler PropertyChanged;

        public ObservableCollectionEx()
        {
        }

        public ObservableCollectionEx(IEnumerable<T> collection) : base(collection)
        {
            foreach (var item in this)
                Subscribe(item);
        }

        private bool _isSymbolicPreviewVisible = true;

        /// <summary>Whether the page built from the collection shows its symbolic preview.</summary>
        public bool IsSymbolicPreviewVisible
        {
            get => _isSymbolicPreviewVisible;
            set
            {
                if (_isSymbolicPreviewVisible == value)
                    return;
                _isSymbolicPreviewVisible = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsSymbolicPreviewVisible)));
            }
        }

        /// <summary>Adds a listener to the item changes, as the view models set theirs (possibly a weak one).</summary>
        public void SetPropertyChangedEventHandler(PropertyChangedEventHandler handler)
        {
            PropertyChanged += handler;
        }

        /// <summary>Adds the items at the end, one after another.</summary>
        public void AddRange(IEnumerable<T> items)
        {
            if (items == null)
                return;
            foreach (var item in items)
                Add(item);
        }

        /// <summary>Tells the view to read the whole collection again (a Reset change).</summary>
        public void TriggerCollectionChangedEvent()
        {
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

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

        protected override void ClearItems()
        {
            foreach (var item in this)
                Unsubscribe(item);
            base.ClearItems();
        }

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

        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e) => PropertyChanged?.Invoke(sender, e);
    }
}
