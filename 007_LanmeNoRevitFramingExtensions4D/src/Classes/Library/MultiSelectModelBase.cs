/*
 * The view model of a multi-select dialog: the list of items to tick (with its column captions)
 * and the commands of the dialog's OK and Cancel buttons, which the caller sets.
 */
using System.Windows.Input;
using LanmeNo.Wpf.Extensions.Base;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Library
{
    public class MultiSelectModelBase<T> : BindableBase
    {
        private MultiSelectItemsWithColumnCaptions<T> _items = new MultiSelectItemsWithColumnCaptions<T>();

        public MultiSelectItemsWithColumnCaptions<T> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }

        public ICommand OkCommand { get; set; }

        public ICommand CancelCommand { get; set; }
    }
}
