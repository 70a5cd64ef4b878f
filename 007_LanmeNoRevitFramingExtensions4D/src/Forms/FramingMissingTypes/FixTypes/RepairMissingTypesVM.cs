/*
 * Exposes an observable list of missing-item entries that notifies listeners when items change.
 */
using System.Collections.ObjectModel;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.FramingMissingTypes.FixTypes
{
    public class RepairMissingTypesVM
    {
        public ObservableCollection<MissingItemVM> Items { get; set; } = new ObservableCollection<MissingItemVM>();

    }
}
