/*
 * Backs a dialog where items are checked and put in order: the checked items stand first, in the
 * order they were checked, and the others follow, ordered by the given function (kept as they are
 * without one). With moveSelectedToTop, checking or unchecking an item reorders the list at once.
 * OK closes the view with true, Cancel with false; the caller reads the checked items, in order,
 * from AvailableItems.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using LanmeNo.Wpf.Extensions.Base;
using LanmeNo.Wpf.Extensions.ObservableCollections;

namespace LanmeNo.Common.Model {
    public class SelectItemWithOrderingViewModel<T> : ViewModelBase {
        private readonly bool _moveSelectedToTop;
        private readonly Func<List<DisplayModel<T>>, List<DisplayModel<T>>> _orderUncheckedItemsFunc;
        private ObservableCollectionWithItemChangeEvent<DisplayModel<T>> _availableItems;

        public SelectItemWithOrderingViewModel(List<DisplayModel<T>> items, bool moveSelectedToTop,
            Func<List<DisplayModel<T>>, List<DisplayModel<T>>> orderUncheckedItemsFunc) {
            _moveSelectedToTop = moveSelectedToTop;
            _orderUncheckedItemsFunc = orderUncheckedItemsFunc;
            AvailableInitialItems = items ?? new List<DisplayModel<T>>();
            OkCommand = new RelayCommand(_ => CloseView(true));
            CancelCommand = new RelayCommand(_ => CloseView(false));

            AvailableItems = new ObservableCollectionWithItemChangeEvent<DisplayModel<T>>(AvailableInitialItems);
            if (_moveSelectedToTop)
                OrderTreeBySelected();
        }

        /// <summary>The items as they were given.</summary>
        public List<DisplayModel<T>> AvailableInitialItems { get; }

        public ICommand OkCommand { get; }
        public ICommand CancelCommand { get; }

        public ObservableCollectionWithItemChangeEvent<DisplayModel<T>> AvailableItems {
            get => _availableItems;
            set {
                if (_availableItems != null)
                    _availableItems.ItemPropertyChanged -= AvailableItemsOnItemPropertyChanged;
                SetProperty(ref _availableItems, value);
                if (_availableItems != null)
                    _availableItems.ItemPropertyChanged += AvailableItemsOnItemPropertyChanged;
            }
        }

        /// <summary>
        /// Moves the checked items to the top, keeping their order, and orders the rest. A function
        /// that does not give back all the unchecked items leaves them in their order.
        /// </summary>
        public void OrderTreeBySelected() {
            if (AvailableItems == null)
                return;

            var selected = AvailableItems.Where(x => x.IsSelected).ToList();
            var unselected = AvailableItems.Where(x => !x.IsSelected).ToList();
            var orderedUnselected = _orderUncheckedItemsFunc?.Invoke(unselected);
            if (orderedUnselected != null && orderedUnselected.Count == unselected.Count)
                unselected = orderedUnselected;

            var ordered = selected.Concat(unselected).ToList();
            for (int i = 0; i < ordered.Count; i++) {
                int index = AvailableItems.IndexOf(ordered[i]);
                if (index != i)
                    AvailableItems.Move(index, i);
            }
        }

        private void AvailableItemsOnItemPropertyChanged(object sender, PropertyChangedEventArgs e) {
            if (_moveSelectedToTop && e.PropertyName == nameof(DisplayModel.IsSelected))
                OrderTreeBySelected();
        }
    }
}
