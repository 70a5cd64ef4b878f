/*
 * The wall types a connection configuration can be chosen for, each with a tick: the wall types of
 * the project, ticked where the configuration names them. Ticking one adds it to the
 * configuration's selected types and unticking takes it out.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T.VM;
using Prism.Events;
using Tallenex.Revit.Framing4D.UI.ViewModels;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.Common.VM
{
    public class WallTypeSelectedItemsVm
    {
        private readonly WallTypeSelectedItems _model;

        public WallTypeSelectedItemsVm(WallTypeSelectedItems model, System.Collections.Generic.IEnumerable<HostObjAttributesInfoExtended> availableItems, IEventAggregator eventAggregator)
        {
            _model = model ?? new WallTypeSelectedItems();
            foreach (var item in availableItems ?? Enumerable.Empty<HostObjAttributesInfoExtended>())
            {
                var vm = new SelectedWallTypeItemVm(item, _model.Contains(item), eventAggregator);
                vm.PropertyChanged += ItemPropertyChanged;
                Items.Add(vm);
            }
        }

        public ObservableCollection<SelectedWallTypeItemVm> Items { get; } = new ObservableCollection<SelectedWallTypeItemVm>();

        private void ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(SelectedWallTypeItemVm.IsSelected) || !(sender is SelectedWallTypeItemVm vm) || vm.Item == null)
                return;
            _model.SelectedItems.RemoveAll(x => x.IsEqual(vm.Item.Guid, vm.Item.FamilyName, vm.Item.TypeName));
            if (vm.IsSelected)
                _model.SelectedItems.Add(vm.Item);
        }
    }
}
