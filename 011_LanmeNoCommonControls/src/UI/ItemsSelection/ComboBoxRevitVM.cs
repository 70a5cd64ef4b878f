/*
 * The view model of a Revit type picker: the types offered and the one chosen. Several pickers may
 * share one list of items while each keeps its own choice.
 */
using System.Collections.ObjectModel;
using System.Linq;
using LanmeNo.Wpf.Extensions.Base;

namespace LanmeNo.CommonControls.UI.ItemsSelection
{
    public class ComboBoxRevitVM : BindableBase
    {
        private ComboBoxRevitItemModel _selectedItem;

        public ComboBoxRevitVM()
        {
            Items = new ObservableCollection<ComboBoxRevitItemModel>();
        }

        /// <summary>A picker over the given items (the list is shared), with the type of that unique id chosen.</summary>
        public ComboBoxRevitVM(ObservableCollection<ComboBoxRevitItemModel> items, string selectedTypeUID)
        {
            Items = items ?? new ObservableCollection<ComboBoxRevitItemModel>();
            SetSelectedItem(selectedTypeUID);
        }

        public ObservableCollection<ComboBoxRevitItemModel> Items { get; }

        public ComboBoxRevitItemModel SelectedItem
        {
            get => _selectedItem;
            set => SetProperty(ref _selectedItem, value);
        }

        /// <summary>Chooses the type of that unique id; none when no item has it.</summary>
        public void SetSelectedItem(string typeUID)
        {
            SelectedItem = Items.FirstOrDefault(x => x.TypeUID == typeUID);
        }
    }
}
