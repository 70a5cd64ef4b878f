/*
 * The model behind a combo box: the items it offers, each a DisplayModel carrying its value, and
 * the current value, which a derived view model may read from and write to its own settings (else
 * the model keeps it).
 */
using System.Collections.ObjectModel;

using LanmeNo.Common.Model;
using LanmeNo.Wpf.Extensions.Base;

namespace LanmeNo.CommonControls.UI.DisplayModel
{
    public abstract class ComboBoxVm<T> : BindableBase
    {
        private ObservableCollection<DisplayModel<T>> _availableItems = new ObservableCollection<DisplayModel<T>>();

        public ObservableCollection<DisplayModel<T>> AvailableItems
        {
            get => _availableItems;
            set => SetProperty(ref _availableItems, value);
        }

        private T _currentItem;

        public virtual T CurrentItem
        {
            get => _currentItem;
            set => SetProperty(ref _currentItem, value);
        }
    }
}
