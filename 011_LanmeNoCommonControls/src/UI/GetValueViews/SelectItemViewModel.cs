/*
 * Backs the dialog that asks for one item picked from a list (see SelectItemWithListView). OK
 * closes the dialog with true, Cancel with false; the caller then reads SelectedItem.
 */
using System.Collections.Generic;
using System.Windows.Input;
using LanmeNo.Common.Model;
using LanmeNo.Wpf.Extensions.Base;

namespace LanmeNo.CommonControls.UI.GetValueViews
{
    public class SelectItemViewModel<T> : ViewModelBase
    {
        private DisplayModel<T> _selectedItem;

        /// <summary>The given item is chosen at first (none when null).</summary>
        public SelectItemViewModel(List<DisplayModel<T>> items, DisplayModel<T> selected)
        {
            Items = items ?? new List<DisplayModel<T>>();
            SelectedItem = selected;
            OkCommand = new RelayCommand(_ => CloseView(true));
            CancelCommand = new RelayCommand(_ => CloseView(false));
        }

        public ICommand OkCommand { get; }
        public ICommand CancelCommand { get; }

        public List<DisplayModel<T>> Items { get; }

        public DisplayModel<T> SelectedItem
        {
            get => _selectedItem;
            set => SetProperty(ref _selectedItem, value);
        }
    }
}
