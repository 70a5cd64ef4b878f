/*
 * The model behind a combo box: the items it offers, each a DisplayModel carrying its value, and
 * the current value, which each derived view model reads from and writes to its own settings.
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

        public abstract T CurrentItem { get; set; }
    }
}
