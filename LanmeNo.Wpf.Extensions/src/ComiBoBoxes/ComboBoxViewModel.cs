/*
 * The model behind a combo box: the items it offers, each carrying the value it stands for, and
 * the item chosen (null while none is).
 */
using System.Collections.ObjectModel;
using LanmeNo.Wpf.Extensions.Base;

namespace LanmeNo.Wpf.Extensions.ComiBoBoxes
{
    public class ComboBoxViewModel<T> : BindableBase
    {
        private ComboBoxItemViewModel<T> _selectedItem;

        public ObservableCollection<ComboBoxItemViewModel<T>> Items { get; } = new ObservableCollection<ComboBoxItemViewModel<T>>();

        public ComboBoxItemViewModel<T> SelectedItem
        {
            get => _selectedItem;
            set => SetProperty(ref _selectedItem, value);
        }
    }
}
