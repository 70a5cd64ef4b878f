/*
 * Two-list picker over displayed items: the chosen items, in their order, and the available ones
 * (the listed items not chosen, matched by Id). Add and Remove move the checked items between the
 * lists; Up and Down move the first checked chosen item one place.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using LanmeNo.Common.Model;
using LanmeNo.Wpf.Extensions.Base;
using LanmeNo.Wpf.Extensions.ObservableCollections;

namespace LanmeNo.CommonControls.UI.ItemsSelection
{
    public class ListViewItemSelectionViewModel<T> : BindableBase
    {
        private ObservableCollectionWithItemChangeEvent<DisplayModel<T>> _availableItems;
        private ObservableCollectionWithItemChangeEvent<DisplayModel<T>> _selectedItems;

        public ListViewItemSelectionViewModel(List<DisplayModel<T>> listItemsSource, List<DisplayModel<T>> selectedItemsSource, bool allwaysMultiselect = false)
        {
            SelectedItems = new ObservableCollectionWithItemChangeEvent<DisplayModel<T>>(selectedItemsSource ?? new List<DisplayModel<T>>());
            AvailableItems = new ObservableCollectionWithItemChangeEvent<DisplayModel<T>>(
                (listItemsSource ?? new List<DisplayModel<T>>()).Where(item => !SelectedItems.Any(selected => selected.Id == item.Id)));
            MultipleSelection = allwaysMultiselect;

            AddCommand = new RelayCommand(_ => Move(AvailableItems, SelectedItems));
            RemoveCommand = new RelayCommand(_ => Move(SelectedItems, AvailableItems));
            UpCommand = new RelayCommand(_ => Shift(-1));
            DownCommand = new RelayCommand(_ => Shift(1));
        }

        /// <summary>Whether several items can be checked at once.</summary>
        public bool MultipleSelection { get; set; }

        public ICommand AddCommand { get; }
        public ICommand RemoveCommand { get; }
        public ICommand UpCommand { get; }
        public ICommand DownCommand { get; }

        public ObservableCollectionWithItemChangeEvent<DisplayModel<T>> AvailableItems
        {
            get => _availableItems;
            set => SetProperty(ref _availableItems, value);
        }

        public ObservableCollectionWithItemChangeEvent<DisplayModel<T>> SelectedItems
        {
            get => _selectedItems;
            set => SetProperty(ref _selectedItems, value);
        }

        /// <summary>Checked items leave the source unchecked and go to the end of the target.</summary>
        private static void Move(ObservableCollectionWithItemChangeEvent<DisplayModel<T>> source, ObservableCollectionWithItemChangeEvent<DisplayModel<T>> target)
        {
            foreach (var item in source.Where(x => x.IsSelected).ToList())
            {
                item.IsSelected = false;
                source.Remove(item);
                target.Add(item);
            }
        }

        private void Shift(int offset)
        {
            var item = SelectedItems.FirstOrDefault(x => x.IsSelected);
            if (item == null)
                return;

            int index = SelectedItems.IndexOf(item);
            int newIndex = index + offset;
            if (newIndex >= 0 && newIndex < SelectedItems.Count)
                SelectedItems.Move(index, newIndex);
        }
    }
}
