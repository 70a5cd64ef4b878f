/*
 * An item as a list shows it: its id, the name displayed for it, the group it is listed under, the
 * ids of the groups that include it, and the flags the list binds to (selected, visible, changed).
 */
using System.Collections.Generic;
using LanmeNo.Wpf.Extensions.Base;

namespace LanmeNo.Common.Model {
    public class DisplayModel : BindableBase {
        private bool _isSelected;
        private bool _isItemVisible = true;
        private bool _valueChanged;

        public DisplayModel() { }

        public DisplayModel(string id, string name) {
            Id = id;
            Name = name;
        }

        public DisplayModel(string groupId, string id, string name) : this(id, name) {
            GroupId = groupId;
        }

        /// <summary>The item that stands for no choice: id "-1", named None.</summary>
        public static DisplayModel GetNone() => new DisplayModel("-1", "None");

        public static DisplayModel<T> Create<T>(string id, string name, T value) => new DisplayModel<T>(id, name, value);

        public string Id { get; set; }
        public string Name { get; set; }
        public string GroupId { get; set; }

        /// <summary>Ids of the groups (filters) under which the item is listed.</summary>
        public List<string> IncludedInGroupIds { get; set; } = new List<string>();

        public bool IsSelected {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }

        public bool IsItemVisible {
            get => _isItemVisible;
            set => SetProperty(ref _isItemVisible, value);
        }

        /// <summary>Set when the value behind the item was changed, so that lists showing it refresh.</summary>
        public bool ValueChanged {
            get => _valueChanged;
            set {
                _valueChanged = value;
                OnPropertyChanged();
            }
        }

        public override string ToString() {
            return Name;
        }
    }
}
