/*
 * What a single-choice list (a combobox dialog) binds to: the items it offers and the id of the
 * one chosen. Written from its callers.
 */
using System.Collections.Generic;
using LanmeNo.Wpf.Extensions.Base;

namespace LanmeNo.Common.Model {
    public class SelectItemVm : BindableBase {
        private List<DisplayModel> _items = new List<DisplayModel>();
        private string _selectedId;

        public List<DisplayModel> Items {
            get => _items;
            set => SetProperty(ref _items, value);
        }

        public string SelectedId {
            get => _selectedId;
            set => SetProperty(ref _selectedId, value);
        }
    }
}
